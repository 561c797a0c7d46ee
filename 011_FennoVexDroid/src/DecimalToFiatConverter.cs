/*
 * Converts between a nullable decimal view-model value and its text, using
 * NumericToStringConverter for both directions and adding money-style digit grouping only when the
 * bound EditText is not focused.
 */
using System;
using Android.Widget;
using FennoVex.Core.AL.Abstraction;
using MvvmCross.Platform.Converters;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid
{
	public class DecimalToFiatConverter : MvxValueConverter<decimal?, string>
	{
		protected override string Convert(decimal? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value.HasValue)
			{
				var decimalString = NumericToStringConverter.DecimalToString(value.Value);

				// The binding parameter is expected to be the EditText being bound; any other
				// parameter, or none, leaves the ungrouped string unchanged.
				var editText = parameter as EditText;

				// Grouping is skipped while the field has focus, so text the user is typing stays
				// in the plain form that StringToDecimal reads back.
				if (editText != null && !editText.HasFocus)
				{
					decimalString = decimalString.SplitMoneySumIntoGroups();
				}

				return decimalString;
			}

			return string.Empty;
		}

		protected override decimal? ConvertBack(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Null or empty text maps back to null rather than zero.
			return string.IsNullOrEmpty(value) ? null : (decimal?)NumericToStringConverter.StringToDecimal(value);
		}
	}
}
