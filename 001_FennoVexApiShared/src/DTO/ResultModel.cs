/*
 * A generic wrapper that puts any payload under one Result property.
 */
namespace FennoVex.ApiShared.DTO
{
	public class ResultModel<T>
	{
		public T Result { get; set; }
	}
}
