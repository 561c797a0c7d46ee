/*
 * Names the validator type for a property, can be applied several times to one property, and
 * carries an argument, a view-model flag and a priority.
 */
using System;

namespace FennoVex.Core.MvvmCore
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public sealed class ValidatorAttribute : Attribute
	{
		public Type ValidatorType { get; set; }

		public object Argument { get; set; }

		public bool NeedsViewModel { get; set; }

		public int Priority { get; set; }

		/// <summary>
		/// The parameter names differ from the properties: localizedError fills Argument, delayed
		/// fills NeedsViewModel and ordering fills Priority.
		/// </summary>
		public ValidatorAttribute(Type validatorType, object localizedError = null, bool delayed = false, int ordering = 0)
		{
			Priority = ordering;
			ValidatorType = validatorType;
			Argument = localizedError;
			NeedsViewModel = delayed;
		}
	}
}
