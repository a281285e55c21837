/*
 * Supplies an image in XAML. For an English UI language it prefers a variant with "_en" before the
 * file extension; otherwise it loads ImageUri unchanged.
 */
using System;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf;

public class ImageLanguageExtension : MarkupExtension
{
    public string ImageUri { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        object image;
        if (Telvibex.Common.Language.Get.Language.IetfLanguageTag.StartsWith("en"))
        {
            try
            {
                var ind = ImageUri.LastIndexOf('.');
                // For "Images/logo.png" this loads "Images/logo_en.png". If that throws, the plain
                // uri is used, which also covers an ImageUri without a dot, where Insert gets -1.
                image = Images.GetBitmapImageFromResources(ImageUri.Insert(ind, "_en"));
            }
            catch (Exception)
            {
                image = Images.GetBitmapImageFromResources(ImageUri);
            }
        }
        else
        {
           return Images.GetBitmapImageFromResources(ImageUri);
        }

        return image;
    }
}
