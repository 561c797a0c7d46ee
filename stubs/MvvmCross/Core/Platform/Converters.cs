// Stands in for MvvmCross 5's MvvmCross.Platform.Converters.MvxValueConverter (compiled against only).
using System;
using System.Globalization;

namespace MvvmCross.Platform.Converters
{
    /// <summary>Base of the app's binding value converters; only compiled against here.</summary>
    public abstract class MvxValueConverter<TFrom, TTo>
    {
        /// <summary>Converts a source value for the view.</summary>
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>Converts a view value back for the source.</summary>
        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
