/*
 * TextInputLayout that shows or hides its error text from IsValid, Message and a dirty flag.
 * Setting IsValid, Message or ValidationData calls UpdateMessage. SetUpInput attaches focus and
 * first-text-change handlers to the EditText. Errors appear only once the field is dirty, that is,
 * after its first text change or loss of focus. UpdateMessageCustomAction, when set, replaces the
 * default display logic.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using MvvmCross.Platform;

namespace FennoVex.Droid
{
	public class ValidatableTextInputLayout : TextInputLayout
	{
		bool _isValid;
		/// <summary>
		/// Set by the first text change and never cleared; it lets a regained focus re-show the
		/// error when ShowErrorOnTextChanged is on.
		/// </summary>
		bool _isTextChanged { get; set; }
		string _message;
		object _validationData { get; set; }
		EditText _editText;

		public bool UpdateInFocus { get; set; }
		public bool ShowErrorOnTextChanged { get; set; }
		public bool IsDirtyField { get; set; }
		public bool HaveValidColor { get; set; }

		public Color ValidColor { get; set; }
		public Color DefaultColor { get; set; }

		public Action<EditText> UpdateMessageCustomAction { get; set; }

		/// <summary>
		/// Clean fields never show an error. Dirty, invalid fields with a message show it in
		/// DefaultColor. Otherwise the error is hidden, and the text takes ValidColor if
		/// HaveValidColor is set.
		/// </summary>
		void UpdateMessageByDefault()
		{
			if (!IsDirtyField)
			{
				ErrorEnabled = false;
				return;
			}

			if (!IsValid && !string.IsNullOrEmpty(Message))
			{
				ErrorEnabled = true;
				_editText.SetTextColor(DefaultColor);
				Error = Message;
			}
			else
			{
				ErrorEnabled = false;
				if (HaveValidColor)
				{
					_editText.SetTextColor(ValidColor);
				}
			}
		}

		public ValidatableTextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			ViewSetup();
		}

		public ValidatableTextInputLayout(Context context) : base(context)
		{
			ViewSetup();
		}

		public ValidatableTextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			ViewSetup();
		}

		public ValidatableTextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
			defStyleAttr)
		{
			ViewSetup();
		}

		/// <summary>
		/// Must run before validation state is set on a dirty field, because the default update
		/// writes to _editText.
		/// </summary>
		public void SetUpInput(EditText editText, bool updateInFocus = false, bool showErrorOnTextChanged = false)
		{
			_editText = editText;
			
			_editText.FocusChange += (sender, e) =>
			{
				if (e.HasFocus == true)
				{
					if(ShowErrorOnTextChanged && _isTextChanged && !string.IsNullOrEmpty(Message))
					{
						ErrorEnabled = true;
					}
					else if (!UpdateInFocus)
					{
						ErrorEnabled = false;
					}
				}
				else
				{
					// Losing focus marks the field dirty, so leaving it untouched still triggers
					// validation.
					IsDirtyField = true;
					UpdateMessage();
				}
			};

			_editText.TextChanged += OnTextChanged;

			// These assignments overwrite any values set on the properties before SetUpInput.
			UpdateInFocus = updateInFocus;
			ShowErrorOnTextChanged = showErrorOnTextChanged;
		}

		public void UpdateMessage()
		{
			// While the user is typing and neither flag is on, the error stays hidden and the text
			// colour is reset.
			if (_editText != null && _editText.IsFocused && !UpdateInFocus && !ShowErrorOnTextChanged)
			{
				_editText.SetTextColor(DefaultColor);
				ErrorEnabled = false;
				return;
			}

			if (UpdateMessageCustomAction != null)
			{
				UpdateMessageCustomAction(_editText);
				return;
			}

			UpdateMessageByDefault();
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			IsDirtyField = true;
			_isTextChanged = true;

			if (ShowErrorOnTextChanged && !string.IsNullOrEmpty(Message))
			{
				ErrorEnabled = true;
			}

			// Unsubscribes after the first change, so only the first edit sets the dirty flags.
			_editText.TextChanged -= OnTextChanged;
		}
		
		void ViewSetup()
		{
			DefaultColor = new Color(ContextCompat.GetColor(Context, Resource.Color.main_blue));
			ErrorEnabled = false;
			// The Message setter calls UpdateMessage before any EditText exists; it only disables
			// the error, because IsDirtyField is still false.
			Message = "";
			IsDirtyField = false;
		}

		public bool IsValid
		{
			get
			{
				return _isValid;
			}

			set
			{
				_isValid = value;
				UpdateMessage();
			}
		}

		public string Message
		{
			get
			{
				return _message;
			}

			set
			{
				_message = value;
				UpdateMessage();
			}
		}

		public object ValidationData
		{
			get
			{
				return _validationData;
			}

			set
			{
				_validationData = value;
				UpdateMessage();
			}
		}
	}
}
