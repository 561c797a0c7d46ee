/*
 * Base for platform system services: the two-letter language is taken from the current UI culture
 * here, while everything else is left to each platform subclass.
 */
using System;
using System.Globalization;
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.AL.Implementation
{
	/// <summary>
	/// Base system service.
	/// </summary>
	public abstract class BaseSystemService : ISystemService
	{
		public abstract ClientPlatform Platform { get; }
        public string GetTwoLetterLocale()
        {
            // For a UI culture of en-US this returns en.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        public abstract string GetCountryCode();

		public abstract string GetDeviceId();

		public abstract string GetLocale();

        public abstract void InvokeInUIThread(Action action);
    }
}
