/*
 * Requires non-empty text at least a set length long. The inherited emptiness check runs first, so
 * empty input reports "MandatoryField" instead of the "InvalidAddress" length failure.
 */
namespace FennoVex.Core.MvvmCore
{
	public class MinimalLengthValidator : EmptyStringValidator
	{
		private int _length;

		public MinimalLengthValidator(int length) : base(length)
		{
			_length = length;
		}

		public MinimalLengthValidator(int length, Services.ISupportGlobalSource textSource)
			: base(length, textSource)
		{
			_length = length;
		}

		/// <summary>
		/// This overload reads the length from the argument.
		/// </summary>
		public MinimalLengthValidator(object arg, Services.ISupportGlobalSource textSource, BaseViewModel vm)
			: base(arg, textSource, vm)
		{
			_length = System.Convert.ToInt32(arg);
		}

		public override ValidationResult Validate(string obj)
		{
			ValidationResult emptinessResult = base.Validate(obj);

			if (!emptinessResult.Success)
			{
				return emptinessResult;
			}

			// With a limit of 3, "ab" fails and "abc" passes; a limit of 0 or 1 adds nothing
			// beyond the emptiness check.
			if (obj.Length < _length)
			{
				return new ValidationResult { Success = false, Message = _textSource.GetText("InvalidAddress") };
			}

			return new ValidationResult { Success = true };
		}
	}
}
