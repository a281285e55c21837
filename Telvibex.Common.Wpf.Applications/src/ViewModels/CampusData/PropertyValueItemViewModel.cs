/*
 * Represents one row of a property table. The row holds a property value, or, when PropertyValue
 * is null, a condition value. Condition rows are shown in italic dim gray with indented names, and
 * each text falls back to the condition's data.
 */
using System.Windows;
using System.Windows.Media;
using Telvibex.Datamodel.Campus;
using Telvibex.MVVM;

namespace Telvibex.Common.Wpf.Applications.ViewModels.CampusData
{
    public class PropertyValueItemViewModel : BaseViewmodel
    {

        public FontStyle FontStyle => PropertyValue == null ? FontStyles.Italic : FontStyles.Normal;

        public Brush Foreground => PropertyValue == null ? Brushes.DimGray : Brushes.Black;

        public string Name
        {
            get
            {
                // A language such as "de-DE" picks the German name. In both languages, condition
                // names get three leading spaces as indentation.
                return Language.ToLower().StartsWith("de")
                    ? PropertyValue != null ? PropertyValue.Property.Name : "   " + PropertyConditionValue.PropertyCondition?.Name
                    : PropertyValue != null ? PropertyValue.Property.NameEn : "   " + PropertyConditionValue.PropertyCondition?.NameEn;
            }
        }

        public CampusPropertyConditionValue PropertyConditionValue { get; set; }

        public CampusPropertyValue PropertyValue { get; set; }

        public string StandardTest
        {
            get
            {
                // Only the German standard of a condition row gets one leading space; the English
                // standard is shown unchanged.
                return Language.ToLower().StartsWith("de")
                    ? PropertyValue != null ? PropertyValue.Property.StandardTest : " " + PropertyConditionValue.PropertyCondition.Norm
                    : PropertyValue != null ? PropertyValue.Property.StandardTestEn : PropertyConditionValue.PropertyCondition.Norm;
            }
        }

        public string Unit => PropertyValue != null ? PropertyValue.Property.Unit : PropertyConditionValue.PropertyCondition.Unit;

        public string Value => PropertyValue != null ? PropertyValue.Value : PropertyConditionValue.Value;
    }
}
