using System;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Represents a converter class that converts a Boolean value of true or false to a given type.
    /// </summary>
    /// <remarks>
    /// The type that the value converts to is a nullable bool, allowing for values of true, false, or null. Setting TrueValue to true, and FalseValue to false will result in a standard boolean converter. Additionally, creating a converter that sets NullValue to null will allow for a converter that returns true-false-null currently found only in C#.
    /// </remarks>
    public class BoolToGenericConverter<TBoolType> : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Gets or sets a nullable bool for a true value.
        /// </summary>
        /// <value>
        /// Returns a nullable bool.
        /// </value>
        public TBoolType? TrueValue { get; set; }

        /// <summary>
        /// Gets or sets a nullable bool for a false value.
        /// </summary>
        /// <value>
        /// Returns a nullable bool.
        /// </value>
        public TBoolType? FalseValue { get; set; }

        /// <summary>
        /// Gets or sets a nullable bool for a null value.
        /// </summary>
        /// <value>
        /// Returns a nullable bool.
        /// </value>
        public TBoolType? NullValue { get; set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Converts a nullable bool to a nullable type.
        /// </summary>
        /// <param name="value">The nullable bool value to convert.</param>
        /// <param name="targetType">The nullable type to convert the nullable bool value to.</param>
        /// <param name="parameter">The parameter to use during the convert operation.</param>
        /// <param name="culture">The culture information to use during the convert operation.</param>
        /// <returns>
        /// A nullable bool value, to new type provided as input (usually converting to a bool?).
        /// </returns>
        public object? Convert(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            // False is the default, so any non-null value that is not true ends up with
            // FalseValue.
            var theValue = FalseValue;

            // Null input is told apart from false so that a tri-state binding can have its own
            // null result.
            if (value == null)
            {
                // Assign value for a null parameter...
                theValue = NullValue;
            }
            else if ((bool)value)
            {
                // Assign value for a true parameter...
                theValue = TrueValue;
            }

            return theValue;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value"></param>The value to convert.
        /// <param name="targetType">The type of the nullable object.</param>
        /// <param name="parameter">The parameter to use during the convert operation.</param>
        /// <param name="culture">The culture information to use during the convert operation.</param>
        /// <returns>
        /// A new value to convert to.
        /// </returns>
        public object? ConvertBack(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            // The configured TrueValue, FalseValue and NullValue are not used here. Only boxed
            // bools come back as bools and everything else becomes null.
            object? returnValue = null;

            // Compare equals value with the nullable The type of the nullable object...
            if (true.Equals(value))
            {
                // Value is true...
                returnValue = true;
            }
            else if (false.Equals(value))
            {
                // Value is false...
                returnValue = false;
            }

            // Returns the nullable converted value...
            return returnValue;
        }

        #endregion // Methods
    }

    /// <summary>
    ///Converter. value is boolean or bool? type of > targetType (nullable type).</summary>
    public class BoolNullableToBoolConverter : BoolToGenericConverter<bool?>
    {
        /// <summary>
        /// Maps true to true and both false and null to false, so a nullable source gives a plain
        /// two-state bool.
        /// </summary>
        public BoolNullableToBoolConverter()
        {
            base.TrueValue = true;
            FalseValue = false;
            NullValue = false;
        }
    }
}
