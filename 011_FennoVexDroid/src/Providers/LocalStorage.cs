/*
 * Persists app settings, server-provided limits and saved view-model state as key/value pairs
 * through an AppPreferences object built from the Android context. Each property or method maps to
 * one fixed string key; the payment-currency sums instead use a key plus the currency name. Every
 * setter writes and then calls Commit. Numbers are stored as int or float, lists and DTOs as JSON
 * strings through MvxJsonConverter, and intervals as TimeSpan text. Getters keep no cached copy
 * and read the preferences on every access. State saving keys the JSON by the view-model type, so
 * SaveState and RestoreState must use the same type argument.
 */
using Android.Content;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using MvvmCross.Platform.WeakSubscription;
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Plugins.Json;

namespace FennoVex.Droid.Providers
{
    public class LocalStorage :
        ISettingsProvider, IViewModelStateProvider, IUserDataProvider
    {
        #region FIELDS

        /// <summary>
        /// Returned by float-backed getters when no value is stored, so an unset limit reads as 0
        /// instead of failing.
        /// </summary>
        private const float DefaultValueFloat = 0;
        /// <summary>
        /// Default for ConfirmationsRecommended; several decimal getters below also pass it, where
        /// it widens to float 0 with the same effect.
        /// </summary>
        private const int DefaultValueInt = 0;

        /// <summary>
        /// One converter instance is shared by all JSON-backed properties and by the view-model
        /// state methods.
        /// </summary>
        private readonly MvxJsonConverter _jsonConverter;
        /// <summary>
        /// Every read and write goes through this object; it is created once in the constructor and
        /// never replaced.
        /// </summary>
        private AppPreferences _preferences;
        /// <summary>
        /// Prefix for view-model state keys; GetKeyName appends the lowercased type name, which
        /// keeps state entries apart from the setting keys below.
        /// </summary>
        private readonly string PrefixKeyName = "state-key-";

        /// <summary>
        /// Each key names one stored entry; renaming a string here leaves earlier saved values
        /// under the old name, so getters return their defaults until the value is written again.
        /// </summary>
        private readonly string CurrentCurrencySettingKey = "current-currency";
        private readonly string CurrentPaymentCurrencySettingKey = "current-payment-currency";
        private readonly string TransactionHistoryCurrencySettingKey = "transactions-history-current-currency";
        private readonly string PromoSiteUrlKey = "promo-site-url";
        private readonly string HelpPageUrlKey = "help-page-url";
        private readonly string SupportEmailKey = "support-email";
        private readonly string TelegramChatKey = "telegram-chat";
        private readonly string AcquirerErrorsKey = "acquire-errors";
        private readonly string AvailablePaymentCurrencyCodesKey = "available-payment-currencyCode";
        private readonly string PaymentTerminalLocationUrlKey = "payment-terminal-location-url";
        private readonly string PaymentTerminalIsEnabledKey = "payment-terminal-is-enabled";
        private readonly string PaymentTerminalMaxSumKey = "payment-terminal-max-sum";
        private readonly string ConfirmationsRecommendedKey = "confirmations-recommended-ltc";
        private readonly string RewardKey = "reward-referral";
        private readonly string MaxFXPeopleRateKey = "max-fxpeople-rate";
        private readonly string MinOutAmountKey = "min-out-amount-btc";
        private readonly string MinInAmountKey = "min-in-amount-ltc";
        private readonly string MinFiatPurchaseSumKey = "min-fiat-purchase-sum";
        private readonly string MaxFiatPurchaseSumKey = "max-fiat-purchase-sum";
        private readonly string MaxDepositSumKey = "max-deposit-sum";
        private readonly string MaxWithdrawSumKey = "max-withdraw-sum";
        private readonly string MinWithdrawSumKey = "min-withdraw-sum";
        private readonly string MinTransferSumKey = "min-transfer-sum";
        private readonly string MaxPaymentCurrencySumKey = "max-payment-currency-sum";
        private readonly string MinPaymentCurrencySumKey = "min-payment-currency-sum";
        private readonly string InfoMessageIdToOpenKey = "info-message-id-to-open-key";
        private readonly string InfoMessagesDataUpdateIntervalKey = "info-messages-data-update-interval";
        private readonly string InfoMessagesCollectionUpdateIntervalKey = "info-messages-collection-update-interval";
        private readonly string VerificationSmsCodeKey = "verifications-sms-code";
        private readonly string LiveChatEnabledKey = "supportChatEnabled";
        private readonly string ServersAdressesKey = "server-adresses";
        private readonly string PhoneNumberKey = "phone-number";
        private readonly string ExchangeAvailableKey = "exchange-available";
        
        /// <summary>
        /// Key for MinOrderBuySum; like the other sums, that value is stored as a float.
        /// </summary>
        private readonly string MinOrderBuySumKey = "min-order-sum";
        #endregion

        #region CTOR
        /// <summary>
        /// Needs an Android Context because the preferences object is built from it; the JSON
        /// converter needs nothing.
        /// </summary>
        public LocalStorage(Context context)
        {
            _preferences = new AppPreferences(context);
            _jsonConverter = new MvxJsonConverter();
        }

        #endregion

        #region API
        /// <summary>
        /// Each currency gets its own entry because the enum is concatenated by name, so
        /// Currency.RUB is stored under "max-payment-currency-sumRUB". The decimal is narrowed to
        /// float, so only about seven significant digits survive a round trip.
        /// </summary>
        public void SetMaxPaymentCurrencySum(Currency currency, decimal value)
        {
            _preferences.PutFloat(MaxPaymentCurrencySumKey + currency, (float)value);
            _preferences.Commit();
        }

        /// <summary>
        /// Reads the entry written by SetMaxPaymentCurrencySum for the same currency; a currency
        /// that was never set reads as 0.
        /// </summary>
        public decimal GetMaxPaymentCurrencySum(Currency currency)
        {
            return (decimal)_preferences.GetFloat(MaxPaymentCurrencySumKey + currency, DefaultValueFloat);
        }

        /// <summary>
        /// Uses the same per-currency key scheme as the maximum under its own prefix, e.g.
        /// "min-payment-currency-sumRUB".
        /// </summary>
        public void SetMinPaymentCurrencySum(Currency currency, decimal value)
        {
            _preferences.PutFloat(MinPaymentCurrencySumKey + currency, (float)value);
            _preferences.Commit();
        }

        /// <summary>
        /// Returns 0 when no minimum was stored for this currency, so an unset limit looks the same
        /// as a stored zero.
        /// </summary>
        public decimal GetMinPaymentCurrencySum(Currency currency)
        {
            return (decimal)_preferences.GetFloat(MinPaymentCurrencySumKey + currency, DefaultValueFloat);
        }

        /// <summary>
        /// The whole list is stored as one JSON string, so each set replaces every entry and each
        /// get deserializes a fresh list; changes made to a returned list are not saved until the
        /// list is assigned back.
        /// </summary>
        public List<AcquirerErrorCustomText> AcquirerErrors
        {
            get
            {
                return _jsonConverter.DeserializeObject<List<AcquirerErrorCustomText>>(_preferences.GetString(AcquirerErrorsKey, string.Empty));
            }
            set
            {
                _preferences.PutString(AcquirerErrorsKey, _jsonConverter.SerializeObject(value));
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Stored the same way as AcquirerErrors: one JSON array of strings under a single key,
        /// rewritten on every set.
        /// </summary>
        public List<string> AvailablePaymentCurrencyCodes
        {
            get
            {
                return _jsonConverter.DeserializeObject<List<string>>(_preferences.GetString(AvailablePaymentCurrencyCodesKey, string.Empty));
            }
            set
            {
                _preferences.PutString(AvailablePaymentCurrencyCodesKey, _jsonConverter.SerializeObject(value));
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Stored as the enum's integer value rather than its name, so renumbering Currency members
        /// changes which currency an old stored value means.
        /// </summary>
        public Currency CurrentCryptoCurrency
        {
            get
            {
                // BTC is both the default when nothing is stored and the fallback below when the
                // stored number is not a Currency member; for example, a stored 99 that matches no
                // member reads as BTC.
                var keyValue = _preferences.GetInt(CurrentCurrencySettingKey, (int)Currency.BTC);

                if (!Enum.IsDefined(typeof(Currency), keyValue))
                    keyValue = (int)Currency.BTC; //default

                // Enum.Parse on the number's text turns the checked integer back into the enum
                // value; the IsDefined check above is what keeps unknown numbers out.
                return (Currency)Enum.Parse(typeof(Currency), keyValue.ToString());
            }
            set
            {
                _preferences.PutInt(CurrentCurrencySettingKey, (int)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Sets and gets current fiat currency.
        /// <para>
        /// Sets and gets current fiat currency.
        /// </para>
        /// </summary>
        public Currency CurrentPaymentCurrency
        {
            get
            {
                // Falls back to RUB when nothing is stored or the stored number is no longer a
                // Currency member.
                var keyValue = _preferences.GetInt(CurrentPaymentCurrencySettingKey, (int)Currency.RUB);

                if (!Enum.IsDefined(typeof(Currency), keyValue))
                    keyValue = (int)Currency.RUB; //default

                return (Currency)Enum.Parse(typeof(Currency), keyValue.ToString());
            }

            set
            {
                _preferences.PutInt(CurrentPaymentCurrencySettingKey, (int)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Sets and gets current crypto currency for transaction history screen
        /// </summary>
        public Currency TransactionHistoryCryptoCurrency
        {
            get
            {
                // Kept apart from CurrentCryptoCurrency so the history screen can show another
                // currency; falls back to BTC like it.
                var keyValue = _preferences.GetInt(TransactionHistoryCurrencySettingKey, (int)Currency.BTC);

                if (!Enum.IsDefined(typeof(Currency), keyValue))
                    keyValue = (int)Currency.BTC; //default

                return (Currency)Enum.Parse(typeof(Currency), keyValue.ToString());
            }

            set
            {
                _preferences.PutInt(TransactionHistoryCurrencySettingKey, (int)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Promo site url
        /// </summary>
        public string PromoSiteUrl
        {
            // Returns an empty string rather than null when no URL has been stored.
            get { return _preferences.GetString(PromoSiteUrlKey, string.Empty); }
            set
            {
                _preferences.PutString(PromoSiteUrlKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Help page url
        /// </summary>
        public string HelpPageUrl
        {
            get { return _preferences.GetString(HelpPageUrlKey, string.Empty); }
            set
            {
                _preferences.PutString(HelpPageUrlKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Support email adress
        /// </summary>
        public string SupportEmail
        {
            get { return _preferences.GetString(SupportEmailKey, string.Empty); }
            set
            {
                _preferences.PutString(SupportEmailKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Like the other string settings, this value defaults to an empty string when unset.
        /// </summary>
        public string PaymentTerminalLocationUrl
        {
            get { return _preferences.GetString(PaymentTerminalLocationUrlKey, string.Empty); }
            set
            {
                _preferences.PutString(PaymentTerminalLocationUrlKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Unset means disabled, because the getter falls back to false.
        /// </summary>
        public bool PaymentTerminalIsEnabled
        {
            get { return _preferences.GetBoolean(PaymentTerminalIsEnabledKey, false); }
            set
            {
                _preferences.PutBoolean(PaymentTerminalIsEnabledKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Float-backed like the other limits; reads 0 until a value has been stored.
        /// </summary>
        public decimal PaymentTerminalMaxSum
        {
            get { return (decimal)_preferences.GetFloat(PaymentTerminalMaxSumKey, DefaultValueFloat); }
            set
            {
                _preferences.PutFloat(PaymentTerminalMaxSumKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Telegram chat adress
        /// </summary>
        public string TelegramChat
        {
            get { return _preferences.GetString(TelegramChatKey, string.Empty); }
            set
            {
                _preferences.PutString(TelegramChatKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Read back through a float-to-decimal conversion, so the result is rounded to about seven
        /// significant digits, the same as every float-backed amount here.
        /// </summary>
        public decimal MinOutAmount
        {
            get { return (decimal)_preferences.GetFloat(MinOutAmountKey, DefaultValueFloat); }
            set
            {
                _preferences.PutFloat(MinOutAmountKey, (float)value);
                _preferences.Commit();
            }
        }

        public decimal MinInAmount
        {
            get { return (decimal)_preferences.GetFloat(MinInAmountKey, DefaultValueFloat); }
            set
            {
                _preferences.PutFloat(MinInAmountKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Defaults to 0 when no reward has been stored.
        /// </summary>
        public decimal ReferralReward
        {
            get { return (decimal)_preferences.GetFloat(RewardKey, DefaultValueFloat); }
            set
            {
                _preferences.PutFloat(RewardKey, (float)value);
                _preferences.Commit();
            }
        }

        public decimal MaxFXPeopleRate
        {
            get { return (decimal)_preferences.GetFloat(MaxFXPeopleRateKey, DefaultValueFloat); }
            set
            {
                _preferences.PutFloat(MaxFXPeopleRateKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Stored with PutInt rather than as a float, so the count comes back exactly; 0 when
        /// unset.
        /// </summary>
        public int ConfirmationsRecommended
        {
            get { return _preferences.GetInt(ConfirmationsRecommendedKey, DefaultValueInt); }
            set
            {
                _preferences.PutInt(ConfirmationsRecommendedKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// From here on the decimal getters pass DefaultValueInt to GetFloat; the int 0 converts to
        /// float 0, so an unset value still reads as 0.
        /// </summary>
        public decimal MaxFiatPurchaseSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MaxFiatPurchaseSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MaxFiatPurchaseSumKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Written independently of MaxFiatPurchaseSum; nothing in this class compares the two
        /// limits.
        /// </summary>
        public decimal MinFiatPurchaseSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MinFiatPurchaseSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MinFiatPurchaseSumKey, (float)value);
                _preferences.Commit();
            }
        }

        public decimal MaxDepositSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MaxDepositSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MaxDepositSumKey, (float)value);
                _preferences.Commit();
            }
        }

        public decimal MaxWithdrawSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MaxWithdrawSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MaxWithdrawSumKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Independent of MaxWithdrawSum; each withdraw limit has its own key and default of 0.
        /// </summary>
        public decimal MinWithdrawSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MinWithdrawSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MinWithdrawSumKey, (float)value);
                _preferences.Commit();
            }
        }

        public decimal MinTransferSum
        {
            get
            {
                return (decimal)_preferences.GetFloat(MinTransferSumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MinTransferSumKey, (float)value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Gets id of info message to open
        /// </summary>
        public string InfoMessageIdToOpen
        {
            // Empty string when no message id has been stored.
            get
            {
                return _preferences.GetString(InfoMessageIdToOpenKey, string.Empty);
            }
            set
            {
                _preferences.PutString(InfoMessageIdToOpenKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Gets and sets interval for info messages data uodating
        /// </summary>
        public TimeSpan InfoMessagesDataUpdateInterval
        {
            // Falls back to one minute ("00:01:00") when unset; TimeSpan.Parse throws a
            // FormatException if the stored text is not a valid TimeSpan.
            get
            {
                var defaultValue = "00:01:00";
                return TimeSpan.Parse(_preferences.GetString(InfoMessagesDataUpdateIntervalKey, defaultValue));
            }
            set
            {
                // TimeSpan.ToString() writes the constant format that TimeSpan.Parse reads back;
                // for example, 90 seconds is stored as "00:01:30".
                _preferences.PutString(InfoMessagesDataUpdateIntervalKey, value.ToString());
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Gets and sets interval for info message collection updating
        /// </summary>
        public TimeSpan InfoMessagesCollectionUpdateInterval
        {
            // Same storage and one-minute default as InfoMessagesDataUpdateInterval, but under a
            // separate key, so the two intervals can differ.
            get
            {
                var defaultValue = "00:01:00";
                return TimeSpan.Parse(_preferences.GetString(InfoMessagesCollectionUpdateIntervalKey, defaultValue));
            }
            set
            {
                _preferences.PutString(InfoMessagesCollectionUpdateIntervalKey, value.ToString());
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Unset means the live chat is reported as off.
        /// </summary>
        public bool LiveChatEnabled
        {
            get
            {
                return _preferences.GetBoolean(LiveChatEnabledKey, false);
            }
            set
            {
                _preferences.PutBoolean(LiveChatEnabledKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Gets and sets verification SMS code
        /// </summary>
        public string VerificationSmsCode
        {
            // Empty string when no code has been stored.
            get
            {
                return _preferences.GetString(VerificationSmsCodeKey, string.Empty);
            }
            set
            {
                _preferences.PutString(VerificationSmsCodeKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Метод сохраняет состояние модели представления (ViewModel State) 
        /// переданной в качестве обобщённого аргумента.
        /// <para>
        /// Метод призван решить проблемму сохранения состояние, при отображении приложения в фоне,
        /// и требующий корректного восстановления состояния при последующем запуске приложения
        /// </para>
        /// </summary>
        /// <typeparam name="T">Экземпляр модели представления (ViewModel)</typeparam>
        /// <param name="obj">Именно этот объект будет сохранён</param>
        public void SaveState<T>(T obj)
        {
            // The key depends only on T, not on obj, so saving two instances of the same type
            // keeps only the later one.
            string keyName = GetKeyName<T>();
            string jsonObject = _jsonConverter.SerializeObject(obj);
            _preferences.PutString(keyName, jsonObject);
            _preferences.Commit();
        }

        /// <summary>
        /// Этот метод позволяет извлечь и восстановить состояние модели представления (ViewModel  State)
        /// из персистентного механизма сохранения.
        /// <para>
        /// В качестве персистентного хранилища вы можете выбрать как хранение в памяти, так и запись
        /// на диск (HDD, SSD и другие наследующие виды хранения данных). Детализация модели хранения,
        /// как и сам формат, не описывается в представленном методе.
        /// 
        /// Для извлечения сохранённого состния в качестве обобщённого аргумента указывается тип
        /// модели представления, соответствующей ранее сохранённому объекту
        /// </para>
        /// </summary>
        public T RestoreState<T>()
        {
            // Must be called with the same type argument used in SaveState; a base or interface
            // type yields a different key and finds nothing stored.
            string keyName = GetKeyName<T>();
            string restoredState = _preferences.GetString(keyName, string.Empty);

            return _jsonConverter.DeserializeObject<T>(restoredState);
        }

        /// <summary>
        /// Builds the state key from the simple type name, e.g. LoginViewModel gives
        /// "state-key-loginviewmodel". The namespace is not part of the key, so two types with the
        /// same name share one entry.
        /// </summary>
        private string GetKeyName<M>()
        {
            string prepareTypeName = typeof(M).Name;

            return PrefixKeyName + prepareTypeName.ToLower();
        }

        /// <summary>
        /// Адреса серверов
        /// </summary>
        public ServerAdressesDto ServersAdresses
        {
            // Like the list properties, the DTO is round-tripped through JSON, so edits to a
            // returned instance are not persisted until it is assigned back.
            get
            {
                return _jsonConverter.DeserializeObject<ServerAdressesDto>(_preferences.GetString(ServersAdressesKey, string.Empty));
            }
            set
            {
                _preferences.PutString(ServersAdressesKey, _jsonConverter.SerializeObject(value));
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Empty string when no phone number has been stored.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _preferences.GetString(PhoneNumberKey, string.Empty);
            }
            set
            {
                _preferences.PutString(PhoneNumberKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Unset means the exchange is reported as unavailable.
        /// </summary>
        public bool ExchangeAvailable
        {
            get
            {
                return _preferences.GetBoolean(ExchangeAvailableKey, false);
            }
            set
            {
                _preferences.PutBoolean(ExchangeAvailableKey, value);
                _preferences.Commit();
            }
        }

        /// <summary>
        /// Минимальная сумма покупки через обменник
        /// </summary>
        public decimal MinOrderBuySum
        {
            // Stored as a float like the other sums; reads 0 when unset.
            get
            {
                return (decimal)_preferences.GetFloat(MinOrderBuySumKey, DefaultValueInt);
            }
            set
            {
                _preferences.PutFloat(MinOrderBuySumKey, (float)value);
                _preferences.Commit();
            }
        }

        #endregion
    }
}
