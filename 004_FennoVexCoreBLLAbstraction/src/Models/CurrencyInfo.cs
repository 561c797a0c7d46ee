namespace FennoVex.Core.BLL.Abstraction.Models
{
	/// <summary>
	/// Equality is by CurrencyType alone; GetHashCode is overridden to match.
	/// </summary>
	public class CurrencyInfo
	{
		public string LetterCode { get; set; }

		public string NumericCode { get; set; }

		public string Symbol { get; set; }

		public Currency CurrencyType { get; set; }

		public override bool Equals(object obj) 
		{
			if(obj==null)
				return false;

			// A non-null argument of another type is not equal.
			CurrencyInfo other = obj as CurrencyInfo;
			if(other==null)
				return false;

			return this.CurrencyType == other.CurrencyType;
		}

		public override int GetHashCode()
		{
			return this.CurrencyType.GetHashCode();
		}
	}
}
