using System;

namespace Telvibex.Common
{
	/// <summary>
	/// Checks a nullable int or double against limits chosen by an operator string. A null value
	/// always counts as valid, and any operator and type pair not handled below throws
	/// NotImplementedException.
	/// </summary>
	public abstract class Validations
	{
		public static bool IsValueValid<TValue>(TValue value, string verglOperator, TValue limitMinValue, TValue limitMaxValue)
		{
			if (value == null)
			{
				return true;
			}

			if (verglOperator == ">")
			{
				if (typeof(TValue) == typeof(int?))
				{
					return (int) (object) value > (int) (object) limitMinValue;
				}
			}
			else if (verglOperator == ">&...")
			{
				if (typeof(TValue) == typeof(int?))
				{
					return (int) (object) value > (int) (object) limitMinValue && (int) (object) value <= (int) (object) limitMaxValue;
				}
				else if (typeof(TValue) == typeof(double?))
				{
					return (double) (object) value > (double) (object) limitMinValue && (double) (object) value <= (double) (object) limitMaxValue;
				}
			}
			else if (verglOperator == "...")
			{
				// Inclusive on both ends and handled only for double?.
				if (typeof(TValue) == typeof(double?))
				{
					return (double) (object) value >= (double) (object) limitMinValue && (double) (object) value <= (double) (object) limitMaxValue;
				}
			}
			else if (verglOperator == "<=")
			{
				if (typeof(TValue) == typeof(int?))
				{
					return (int) (object) value <= (int) (object) limitMaxValue;
				}
			}

			throw new NotImplementedException();
		}
	}
}
