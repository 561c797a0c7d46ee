using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace FennoVex.Droid.Stuff
{
    /// <summary>
    /// Fits a text view's text to its width: the largest size between 12 and 22 dp that fits, on
    /// one line with an end ellipsis for what still doesn't.
    /// </summary>
    public static class TextSizeFixer
    {
        private const int MinHeightDp = 12;
        private const int MaxHeightDp = 22;
        private const int DeltaDp = 5;

        /// <summary>
        /// Does nothing for a null view or one not measured yet.
        /// </summary>
        public static void SetAppropriateTextSize(Context context, TextView textView)
        {
            if (context == null || textView == null)
            {
                return;
            }

            int targetWidth = textView.Width - textView.PaddingLeft - textView.PaddingRight;
            if (targetWidth <= 0)
            {
                return;
            }

            var metrics = context.Resources.DisplayMetrics;
            float minSize = TypedValue.ApplyDimension(ComplexUnitType.Dip, MinHeightDp, metrics);
            float maxSize = TypedValue.ApplyDimension(ComplexUnitType.Dip, MaxHeightDp, metrics);
            float delta = TypedValue.ApplyDimension(ComplexUnitType.Dip, DeltaDp, metrics);

            int calculatedTextSize = FindAppropriateSize(textView.Text, (int)minSize, (int)maxSize, targetWidth, (int)delta, textView.Paint);

            textView.SetTextSize(ComplexUnitType.Px, calculatedTextSize);
            textView.SetSingleLine(true);
            textView.Ellipsize = TextUtils.TruncateAt.End;
        }

        /// <summary>
        /// Binary search for a size that leaves between 0 and delta pixels of space, as in
        /// MenuFragment.
        /// </summary>
        private static int FindAppropriateSize(string text, int minSize, int maxSize, int widthToFitIn, int delta, Android.Graphics.Paint paint)
        {
            int calculatedSize = minSize + ((maxSize - minSize) / 2);

            while (calculatedSize > minSize)
            {
                paint.TextSize = calculatedSize;
                float width = paint.MeasureText(text);
                float diff = widthToFitIn - width;

                if (diff < delta)
                {
                    if (diff > 0)
                    {
                        break;
                    }
                    maxSize = calculatedSize;
                }
                else
                {
                    minSize = calculatedSize;
                }
                calculatedSize = minSize + ((maxSize - minSize) / 2);
            }

            return calculatedSize;
        }
    }
}
