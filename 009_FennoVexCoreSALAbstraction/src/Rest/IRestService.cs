/*
 * Generic REST contract for GET, POST and DELETE. Typed overloads return a result of type T, while
 * untyped ones return the raw HttpResponseMessage so callers can inspect status and headers
 * themselves. Each verb has one form without an auth token and one form with it. RestMessageEvent
 * is exposed for listeners.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Rest
{
    public interface IRestService
    {
        event EventHandler<RestMessageEventArgs> RestMessageEvent;

        Task<T> GetRequestAsync<T>(string url, CancellationToken ct);
        /// <summary>
        /// Only this overload has defaults, so GetRequestAsync&lt;T&gt;(url) binds here with no
        /// token. Passing url and ct picks the overload above, because C# prefers a candidate that
        /// needs no omitted optional arguments.
        /// </summary>
        Task<T> GetRequestAsync<T>(string url, CancellationToken ct = default, string authToken = null);

        /// <summary>
        /// data is an untyped object; how it is written into the request body is left to the
        /// implementation.
        /// </summary>
        Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct);
        Task<T> PostRequestAsync<T>(string url, object data, CancellationToken ct, string authToken);

        Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct);
        Task<T> DeleteRequestAsync<T>(string url, CancellationToken ct, string authToken);

        /// <summary>
        /// These non-generic forms are chosen when no type argument is given, since T cannot be
        /// inferred from the arguments.
        /// </summary>
        Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct);
        Task<HttpResponseMessage> GetRequestAsync(string url, CancellationToken ct, string authToken);

        Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct);
        Task<HttpResponseMessage> DeleteRequestAsync(string url, CancellationToken ct, string authToken);

        Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct);
        Task<HttpResponseMessage> PostRequestAsync(string url, object data, CancellationToken ct, string authToken);
    }
}
