/*
 * Abstract base for string validators that keeps the argument as a message key and normalizes
 * input before it is checked. The object overload forwards obj.ToString() to the string overload.
 */
using System;

namespace FennoVex.Core.MvvmCore
{
	public abstract class CurrencyValidator : Validator<string>
	{
		protected string _messagekey;

		public CurrencyValidator(object arg)
			: base(arg)
		{
			_messagekey = (string)arg;
		}

		public CurrencyValidator(object arg, Services.ISupportGlobalSource textSource)
			: base(arg, textSource)
		{
			_messagekey = (string)arg;
		}

		public CurrencyValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
			_messagekey = (string)arg;
		}

		public override ValidationResult Validate(object obj)
		{
			return Validate(obj.ToString());
		}

		/// <summary>
		/// Removes spaces, turns commas into dots and drops one trailing dot, so "1 234," becomes
		/// "1234", and an empty string comes back empty.
		/// </summary>
		protected string GetValidateString(string sourceString)
		{
			string stringToValidate = sourceString.Replace(" ", String.Empty).Replace(',', '.');

			int lastIndex = stringToValidate.Length - 1;

			if (lastIndex < 0)
			{
				return stringToValidate;
			}

			if (stringToValidate[lastIndex] == '.')
			{
				return stringToValidate.Remove(lastIndex);
			}
			else
			{
				return stringToValidate;
			}
		}
	}
}
