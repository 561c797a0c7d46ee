/*
 * Model for a country with a name, phone code and flag; equality compares Name only.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class Country
	{
		public string Name { get; set; }

		public string PhoneCode { get; set; }

        public string Flag { get; set; }


		public override bool Equals(object obj) 
		{
			if (!(obj is Country country))
				return false;

			return this.Name==country.Name;
		}
	}
}
