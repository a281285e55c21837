/*
 * Validates bound text by parsing it as a double in the given culture and checking it against the
 * limits of the ComparisonDoubleValue set as XAML content. Null passes, and text that fails to
 * parse is rejected with the conversion message appended.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf.Validation
{
    [ContentProperty("ComparisonDoubleValue")]
    public class InputDoubleValidationRule : ValidationRule
    {
        public ComparisonDoubleValue ComparisonDoubleValue { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double? rawValue = null;
            try
            {
                if (value != null)
                {
                    // A non-string value makes the cast throw, and an empty string fails to parse.
                    // Both are caught below and reported as invalid.
                    rawValue = Convert.ToDouble((string)value, cultureInfo);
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

            // MaxValue, when set, is the only bound checked. MinValue and Condition apply only
            // when MaxValue is null.
            if (ComparisonDoubleValue.MaxValue != null)
            {
                if (rawValue > ComparisonDoubleValue.MaxValue)
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl ≤ {ComparisonDoubleValue.MaxValue}"
                                                       + $" ein.");
                }
            }
            else if (ComparisonDoubleValue.MinValue != null)
            {
                if (rawValue < ComparisonDoubleValue.MinValue)
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl ≥ {ComparisonDoubleValue.MinValue} ein.");
                }

                // Condition ">" makes the lower bound exclusive: with MinValue 0, input 0 fails
                // here while 0.1 passes.
                if (rawValue == ComparisonDoubleValue.MinValue && ComparisonDoubleValue.Condition == ">")
                {
                    return new ValidationResult(false, $"Geben Sie eine Zahl > {ComparisonDoubleValue.MinValue} ein.");
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
