/*
 * Formats one medium resistance entry: the medium name in the view's language, plus a text and
 * 16x16 icon for the resistance type. Only Resistance and NotResistance map to a text and an icon;
 * other types give null for both.
 */
using System.Windows;
using System.Windows.Media;
using Telvibex.Common.Wpf.Applications.Properties;
using Telvibex.Datamodel.Campus;
using Telvibex.MVVM;

namespace Telvibex.Common.Wpf.Applications.ViewModels.CampusData
{
    public class MediumResistanceItemViewModel : BaseViewmodel
    {
        public string MediumName
        {
            get
            {
                // A Language starting with "de" in any case selects the German name; any other
                // selects the English one. A missing resistance or medium gives null.
                return Language.ToLower().StartsWith("de") ? MediumResistance?.Medium?.Medium : MediumResistance?.Medium?.MediumEn;
            }
        }

        public CampusMediumResistance MediumResistance { get; set; }

        public string ResistanceInfo
        {
            get
            {
                // MediumResistance must be set before this is read, since it is not checked for
                // null here.
                return MediumResistance.TypeOfResistance == CampusMediumResistance.ETypeOfResistance.Resistance ? Resources.Bestaendig
                    : MediumResistance.TypeOfResistance == CampusMediumResistance.ETypeOfResistance.NotResistance ? Resources.NichtBestaendig
                    : null;
            }
        }

        public ImageSource ResistanceSymbol
        {
            get
            {
                return MediumResistance.TypeOfResistance == CampusMediumResistance.ETypeOfResistance.Resistance ? Images.GetBitmapImageFromResources("/Telvibex.Common.Wpf.Applications;component/Resources/emoticon_smile16x16.png")
                    : MediumResistance.TypeOfResistance == CampusMediumResistance.ETypeOfResistance.NotResistance ? Images.GetBitmapImageFromResources("/Telvibex.Common.Wpf.Applications;component/Resources/sign_forbidden16x16.png")
                    : null;
            }
        }
    }
}
