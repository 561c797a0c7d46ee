namespace FennoVex.Core.BLL.Abstraction.Models
{
    /// <summary>
    /// Values are implicit and positional, so inserting, removing or reordering a member shifts
    /// every later number and breaks any stored or transmitted integer.
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// USD through LTC take 0 to 3 implicitly, which is why the next block is pinned to start
        /// at 4.
        /// </summary>
        USD,    // US Dollar
        RUB,    // Russian Ruble
        BTC,    // Bitcoin
        LTC,    // Litecoin

        /// <summary>
        /// Pinned to 4 so the list below continues right after the first four members; lowering it
        /// would give two names the same value.
        /// </summary>
        AED = 4, // UAE Dirham
        AFN, // Afghani
        ALL, // Lek
        AMD, // Armenian Dram
        ANG, // Netherlands Antillian Guilder
        AOA, // Kwanza
        ARS, // Argentine Peso
        AUD, // Australian Dollar
        AWG, // Aruban Guilder
        AZN, // Azerbaijanian Manat
        BAM, // Convertible Mark
        BBD, // Barbados Dollar
        BDT, // Taka
        BGN, // Bulgarian Lev
        BHD, // Bahraini Dinar
        BIF, // Burundi Franc
        BMD, // Bermudan Dollar
        BND, // Brunei Dollar
        BOB, // Boliviano
        BOV, // Mvdol
        BRL, // Brazilian Real
        BSD, // Bahamian Dollar
        BTN, // Ngultrum
        BWP, // Pula
        BYN, // Belarusian Ruble
        BZD, // Belize Dollar
        CAD, // Canadian Dollar
        CDF, // Franc Congolais
        CHE, // WIR Euro
        CHF, // Swiss Franc
        CHW, // WIR Franc
        CLF, // Unidades de fomento
        CLP, // Chilean Peso
        /// <summary>
        /// From here on each member is one above the previous, so EUR, for example, depends on
        /// every member listed before it.
        /// </summary>
        CNY, // CNY Chinese Yuan
        COP, // Colombian Peso
        COU, // Unidad de Valor Real
        CRC, // Costa Rican Colon
        CUC, // Peso Convertible
        CUP, // Cuban Peso
        CVE, // Cabo Verde Escudo
        CZK, // Czech Koruna
        DJF, // Djibouti Franc
        DKK, // Danish Krone
        DOP, // Dominican Peso
        DZD, // Algerian Dinar
        EGP, // Egyptian Pound
        ERN, // Nakfa
        ETB, // Ethiopian Birr
        EUR, // Euro
        FJD, // Fiji Dollar
        FKP, // Falkland Islands Pound
        GBP, // Pound Sterling
        GEL, // Lari
        GHS, // Ghana Cedi
        GIP, // Gibraltar Pound
        GMD, // Dalasi
        GNF, // Guinea Franc
        GTQ, // Quetzal
        GYD, // Guyana Dollar
        HKD, // Hong Kong Dollar
        HNL, // Lempira
        HRK, // Croatian Kuna
        HTG, // Gourde
        HUF, // Forint
        IDR, // Rupiah
        ILS, // New Israeli Sheqel
        INR, // Indian Rupee
        IQD, // Iraqi Dinar
        IRR, // Iranian Rial
        ISK, // Iceland Krona
        JMD, // Jamaican Dollar
        JOD, // Jordanian Dinar
        JPY, // Japanese Yen
        KES, // Kenyan Shilling
        KGS, // Som
        KHR, // Riel
        KMF, // Comoro Franc
        KPW, // North Korean Won
        KRW, // South Korean Won
        KWD, // Kuwaiti Dinar
        KYD, // Cayman Islands Dollar
        KZT, // Tenge
        LAK, // Kip
        LBP, // Lebanese Pound
        LKR, // Sri Lanka Rupee
        LRD, // Liberian Dollar
        LSL, // Loti
        LYD, // Libyan Dinar
        MAD, // Moroccan Dirham
        MDL, // Moldovan Leu
        MGA, // Malagasy Ariary
        MKD, // Denar
        MMK, // Kyat
        MNT, // Tugrik
        MOP, // Pataca
        MRU, // Ouguiya
        MUR, // Mauritius Rupee
        MVR, // Rufiyaa
        MWK, // Malawi Kwacha
        MXN, // Mexican Peso
        MXV, // Mexican Unidad de Inversion (UDI)
        MYR, // Malaysian Ringgit
        MZN, // Mozambique Metical
        NAD, // Namibia Dollar
        NGN, // Naira
        NIO, // Cordoba Oro
        NOK, // Norwegian Krone
        NPR, // Nepalese Rupee
        NZD, // New Zealand Dollar
        OMR, // Rial Omani
        PAB, // Balboa
        PEN, // Sol
        PGK, // Kina
        PHP, // Philippine Peso
        PKR, // Pakistan Rupee
        PLN, // Zloty
        PYG, // Guarani
        QAR, // Qatari Rial
        RON, // Romanian Leu
        RSD, // Serbian Dinar
        RWF, // Rwanda Fran
        SAR, // Saudi Riyal
        SBD, // Solomon Islands Dollar
        SCR, // Seychelles Rupee
        SDG, // Sudanese Pound
        SEK, // Swedish Krona
        SGD, // Singapore Dollar
        SHP, // Saint Helena Pound
        SLL, // Leone
        SOS, // Somali Shilling
        SRD, // Surinam Dollar
        SSP, // South Sudanese Pound
        STN, // Dobra
        SVC, // El Salvador Colon
        SYP, // Syrian Pound
        SZL, // Lilangeni
        THB, // Baht
        TJS, // Somoni
        TMT, // Turkmenistan New Manat
        TND, // Tunisian Dinar
        TOP, // Pa’anga
        TRY, // Turkish Lira
        TTD, // Trinidad and Tobago Dollar
        TWD, // New Taiwan Dollar
        TZS, // Tanzanian Shilling
        UAH, // Hryvnia
        UGX, // Uganda Shilling
        USN, // US Dollar (Next day)
        UYI, // Uruguay Peso en Unidades Indexadas (UI)
        UYU, // Peso Uruguayo
        UYW, // Unidad Previsional
        UZS, // Uzbekistan Sum
        VES, // Bolívar Soberano
        VND, // Dong
        VUV, // Vatu
        WST, // Tala
        XAF, // CFA Franc BEAC
        XAG, // Silver
        XAU, // Gold
        XBA, // Bond Markets Unit European Composite Unit (EURCO)
        XBB, // Bond Markets Unit European Monetary Unit (E.M.U.-6)
        XBC, // Bond Markets Unit European Unit of Account 9 (E.U.A.-9)
        XBD, // Bond Markets Unit European Unit of Account 17 (E.U.A.-17)
        XCD, // East Caribbean Dollar
        XDR, // SDR (Special Drawing Right)
        XOF, // CFA Franc BCEAO
        XPD, // Palladium
        XPF, // CFP Franc
        XPT, // Platinum
        XSU, // Sucre
        /// <summary>
        /// A reserved test code is still a real member and can be returned by integer or string
        /// lookup.
        /// </summary>
        XTS, // Codes specifically reserved for testing purposes
        XUA, // ADB Unit of Account
        /// <summary>
        /// No-currency code; as an ordinary member it still gets the next sequential value.
        /// </summary>
        XXX, // The codes assigned for transactions where no currency is involved
        YER, // Yemeni Rial
        ZAR, // Rand
        ZMW, // Zambian Kwacha
        ZWL, // Zimbabwe Dollar

        /// <summary>
        /// No currency: the rate label shows none.
        /// </summary>
        Empty,

        // Coins the currency buttons name; pinned after Empty so no earlier value moves.
        Tether = Empty + 1,
        FennoVex = Empty + 2,
        Ethereum = Empty + 3,
    }
}
