/*
 * Generates a fee locally for the token-authenticated generic GET instead of contacting a server.
 * It builds a random decimal, scales it down by a thousand, wraps it in a FeeDto and converts that
 * object to the type the caller asked for. A fresh Random is created on every call, so each
 * request yields a new value.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Rest
{
    public class MockRestService : IMockRestService
    {
        public event EventHandler<RestMessageEventArgs> RestMessageEvent;

        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct, string authToken)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct, string authToken)
        {
            throw new NotImplementedException();
        }

        public async Task<T> GetRequestAsync<T>(string url, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public async Task<T> GetRequestAsync<T>(string url, CancellationToken ct, string authToken)
        {
            Random rdm = new Random();
            // The whole part comes from Next(5), which gives 0 to 4, and the fraction from
            // Next(99)/100m, which gives 0.00 to 0.98, so the fee lies between 0.00 and 4.98;
            // draws of 3 and 45 give 3.45.
            decimal currentFee = rdm.Next(5) + rdm.Next(99) / 100m;
            Type t = typeof(T);
            // Dividing by 1000 shifts three places, so 3.45 becomes 0.00345. Convert.ChangeType
            // returns the FeeDto unchanged when T is FeeDto; for any other T the object itself
            // must support the conversion or the cast fails.
            return (T)Convert.ChangeType(new FeeDto() { Fee = currentFee / 1000 }, t);
        }

        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct, string authToken)
        {
            throw new NotImplementedException();
        }

        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct, string authToken)
        {
            throw new NotImplementedException();
        }

        public Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct, string authToken, string locale)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct, string authToken)
        {
            throw new NotImplementedException();
        }
    }
}
