/*
 * Validates bound text by parsing it as an int in the given culture and checking it against the
 * ComparisonIntValue set as XAML content. Null passes, and the bound logic matches
 * InputDoubleValidationRule.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf.Validation
{
    [ContentProperty("ComparisonIntValue")]
    public class InputIntValidationRule : ValidationRule
    {
        public ComparisonIntValue ComparisonIntValue { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int? rawValue = null;
            try
            {
                if (value != null)
                {
                    // Text with a decimal part, or a number outside the Int32 range, throws here
                    // and is reported as invalid below.
                    rawValue = Convert.ToInt32((string)value, cultureInfo);
                }
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "ungültiges Zeichen oder " + e.Message);
            }

            if (!rawValue.HasValue)
            {
                return ValidationResult.ValidResult;
            }

            // When MaxValue is set, the lower bound and Condition are not consulted.
            if (ComparisonIntValue.MaxValue != null)
            {
                if (rawValue > ComparisonIntValue.MaxValue)
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl ≤ {ComparisonIntValue.MaxValue}"
                                                       + $" ein.");
                }
            }
            else if (ComparisonIntValue.MinValue != null)
            {
                if (rawValue < ComparisonIntValue.MinValue)
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl ≥ {ComparisonIntValue.MinValue} ein.");
                }

                // With Condition ">" and MinValue 5, input 5 fails and input 6 passes.
                if (rawValue == ComparisonIntValue.MinValue && ComparisonIntValue.Condition == ">")
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl > {ComparisonIntValue.MinValue} ein.");
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
