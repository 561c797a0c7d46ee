/*
 * An EditText that keeps the caret at the end of its text by moving any selection that reaches
 * neither end back to the end.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace FennoVex.Droid
{
	public class CustomEditText : EditText
	{
		public CustomEditText(Context context) : base(context)
		{
		}

		public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public CustomEditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		protected override void OnSelectionChanged(int selStart, int selEnd)
		{
			var length = Length();

			// With five characters, a selection of 3..5 touches the end and is kept, while 1..3
			// collapses to position 5.
			if (selStart != length && selEnd != length)
			{
				SetSelection(length);
			} 
		}
	}
}
