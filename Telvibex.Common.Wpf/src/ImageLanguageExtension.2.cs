/*
 * A XAML markup extension that loads an image resource through Images.GetBitmapImageFromResources.
 * When the current IETF language tag starts with "en", it first tries a variant with "_en"
 * inserted before the last '.', for example "icons/save.png" becomes "icons/save_en.png".
 */
using Telvibex.Common.Language.Get;
using System;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf;

public class ImageLanguageExtension : MarkupExtension
{
    #region Properties ====================================================

    public string ImageUri { get; set; }

    #endregion Properties ====================================================

    #region Implemented/overridden Methods ====================================================

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (Telvibex.Common.Language.Get.Language.IetfLanguageTag.StartsWith("en"))
        {
            try
            {
                var idx = ImageUri.LastIndexOf('.');

                return Images.GetBitmapImageFromResources(ImageUri.Insert(idx, "_en"));
            }
            catch (Exception)
            {
                return Images.GetBitmapImageFromResources(ImageUri);
            }
        }

        return Images.GetBitmapImageFromResources(ImageUri);
    }

    #endregion Implemented/overridden Methods ====================================================
}
