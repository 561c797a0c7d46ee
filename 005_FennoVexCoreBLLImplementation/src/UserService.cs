using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;

using System.Threading.Tasks;
using System.Collections.Generic;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction.Dto;
using System;
using System.Linq;
using FennoVex.Core.Common;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;

using FennoVex.Core.SAL.Abstraction.Sevices;
using System.Threading;

using FennoVex.Core.AL.Abstraction.Dto;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
using System.Net;
using FennoVex.Core.BLL.Implementation.Mappers;



#if DEBUG
#endif

namespace FennoVex.Core.BLL.Implementation
{
    public class UserService : BaseService, IUserService
	{
		private IRestService _restService;
		private ITokenService _tokenService;
        private readonly ISecureStorageWrapper _securedStorageWrapper;
        private readonly IUserCryptoWalletRemoteService _userCryptoWalletService;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
        private readonly ITokenParser _tokenParser;
        private readonly IUserDataProvider _userDataProvider;

        public UserService(IMvxMessenger mvxMessenger, IUserCryptoWalletRemoteService userCryptoWalletService, IRestService restService, ITokenService tokenService
            , IMapper<CurrencyCode, Currency?> salCurrencyMapper, IPushNotificationService pushNotificationService, ITokenParser tokenParser, ISecureStorageWrapper secureStorageWrapper, IUserDataProvider userDataProvider, IBuildConfiguration buildConfiguration) : base(mvxMessenger, buildConfiguration)
        {
            _restService = restService ?? throw new System.ArgumentNullException(nameof(restService));
            _tokenService = tokenService ?? throw new System.ArgumentNullException(nameof(tokenService));
            _userCryptoWalletService = userCryptoWalletService ?? throw new System.ArgumentNullException(nameof(userCryptoWalletService));
            _securedStorageWrapper = secureStorageWrapper ?? throw new System.ArgumentNullException(nameof(secureStorageWrapper));
            _pushNotificationService = pushNotificationService ?? throw new System.ArgumentNullException(nameof(pushNotificationService));
            _tokenParser = tokenParser ?? throw new System.ArgumentNullException(nameof(tokenParser));
            _salCurrencyMapper = salCurrencyMapper ?? throw new System.ArgumentNullException(nameof(salCurrencyMapper));
            _userDataProvider = userDataProvider ?? throw new ArgumentNullException(nameof(userDataProvider));
            _tokenService.TokenRefreshed += OnTokenRefreshedAsync;
        }

        public Creditcard GetCreditcard(long number)
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage != null)
                return storage.FirstOrDefault(s => s.Number == number);
            return null;
        }

        public async Task SendPushNotificationToken(String token)
        {
            await _pushNotificationService.SendTokenAsync(token);
        }

        public void SavePushNitificationToken(String token)
        {
            _securedStorageWrapper.Set<String>("pushNotificationKey", token);
        }

        public String GetPushNitificationToken()
        {
            return _securedStorageWrapper.Get<String>("pushNotificationKey");
        }

        public async Task<List<TransactionInfo>> GetTransactionsHistory(int skip, int take)
        {
            var url = string.Format("{0}?skip={1}&take={2}", Utils.MakeUrl("v1/account", "TransactionHistory"), skip, take);
            return await _restService.GetRequestAsync<List<TransactionInfo>>(url, default(CancellationToken), _tokenService.Token);
        }

        public void SaveCreditcard(Creditcard card)
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage == null)
                storage = new List<Creditcard>() { card };
            int i = storage.IndexOf(card);
            if (i == -1)
            {
                storage.Add(card);
            }
            else
            {
                storage[i] = card;
            }

            _securedStorageWrapper.Set<List<Creditcard>>("creditcards", storage);
        }

        public void RemoveAllCreditcards()
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage != null)
            {
               
                if (storage.Any())
                {
                    storage = new List<Creditcard>();
                    _securedStorageWrapper.Set<List<Creditcard>>("creditcards", storage);
                }
              
            }
        }

        public async Task ClearUserData()
        {
            RemoveAllCreditcards();
            _tokenParser.UserData = null;
            _userDataProvider.PhoneNumber = null;
            RememberedWithdrawNumber = 0;
            await RemovePushNotificationToken();
        }

        public void RemoveLastUsedCreditcard()
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage != null)
            {
                if (storage.Any())
                {
                    storage.RemoveAt(storage.Count - 1);
                    _securedStorageWrapper.Set<List<Creditcard>>("creditcards", storage);
                }
            }
        }

        public string CurrentUser
        {
            get
            {
                return _securedStorageWrapper.Get<string>("LVM_RememberEmail");
            }
            set
            {
                _securedStorageWrapper.Set<string>("LVM_RememberEmail", value);
            }
        }

        public string RememberedCredentials
        {
            get
            {
                return _securedStorageWrapper.Get<string>("LVM_RememberedEmail");
            }
            set
            {
                _securedStorageWrapper.Set<string>("LVM_RememberedEmail", value);
            }
        }

        public long RememberedWithdrawNumber
        {
            get
            {
                return _securedStorageWrapper.Get<long>("LVM_RememberedWithdrawNumber");
            }
            set
            {
                _securedStorageWrapper.Set<long>("LVM_RememberedWithdrawNumber", value);
            }
        }


        public Creditcard GetLastUsedCreditcard()
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage != null)
                return storage.LastOrDefault();
            return null;
        }

        public void RemoveCreditcard(Creditcard card)
        {
            var storage = _securedStorageWrapper.Get<List<Creditcard>>("creditcards");
            if (storage != null)
            {
              int index = storage.IndexOf(card);
              if (index != -1)
              {    
                    storage.RemoveAt(index);
                    _securedStorageWrapper.Set<List<Creditcard>>("creditcards", storage);
              }
            }
        }

        public async Task SendMessageToSupport(string message, string email, byte[][] files)
        {
            var msg = WebUtility.UrlEncode(message);
            var replyTo = WebUtility.UrlEncode(email);
            var url = Utils.MakeUrl("v1/user", "helpme") + "?msg=" + msg + "&replyTo=" + replyTo;

            await _restService.PostRequestAsync(url, files, default(CancellationToken), _tokenService.Token);
        }

        public async Task<AttachmentLimits> GetAttachmentLimits()
        {
            var url = Utils.MakeUrl("v1/user", "helpme") ?? "";
            return await _restService.GetRequestAsync<AttachmentLimits>(url, default(CancellationToken), _tokenService.Token);
        }

        private async Task RemovePushNotificationToken()
        {
            await _pushNotificationService.RemoveTokenAsync();
        }

        private async void OnTokenRefreshedAsync(object sender, string token)
        {
            await _tokenParser.ParseAsync(token);
            _userDataProvider.PhoneNumber = _tokenParser.UserData?.PhoneNumber;
        }

        public string GetPhoneNumber()
        {
            return _userDataProvider.PhoneNumber;
        }

        public void SetPhoneNumber(string phoneNumber)
        {
            _userDataProvider.PhoneNumber = phoneNumber;
        }

        public async Task<CryptoWallet> GetCryptoWalletAsync(Currency currentCurrency, CancellationToken ct)
        {
            var walletDto = await _userCryptoWalletService
                .GetCryptoWalletAsync(_salCurrencyMapper.ToEntity(currentCurrency), ct);

            return new CryptoWallet
            {
                Address = walletDto.Address,
                Qr = walletDto.Qr
            };
        }
    }
}
