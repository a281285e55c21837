/*
 * Lets XAML bind an HTML fragment to a WebBrowser through the attached Html property. Each change
 * builds a full page, the fixed head plus the fragment as the body, and loads it with
 * NavigateToString.
 */
namespace Telvibex.Common.Wpf.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public static class BrowserBehavior
    {
        /// <summary>
        /// Shared page head: it declares UTF-8, sets the page title, and styles the body and tables
        /// in 11px Arial on a light background with thin gray cell borders.
        /// </summary>
        public const string HtmlHead = "  <head>" +
            "    <meta http-equiv='Content-Type' content='text/html;charset=UTF-8' />" +
            "    <title>Telvibex-Software</title>" +
            "    <style type=\"text/css\">" +
            "      body {font-family: Arial, Helvetica, Sans-Serif; font-size: 11px; background-color: #fbfbfb}" +
            "      table {font-family: Arial, Helvetica, Sans-Serif; font-size: 11px}" +
            "      td {border-top: 0.5px solid gray; border-right: 0.5px solid gray; padding: 3px}" +
            "    </style>" +
            "  </head>";

        /// <summary>
        /// Registered without a default, so the value starts as null, and OnHtmlChanged is the only
        /// place the browser content is set.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached(
            "Html",
            typeof(string),
            typeof(BrowserBehavior),
            new FrameworkPropertyMetadata(OnHtmlChanged));

        [System.Windows.AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }


        /// <summary>
        /// A null new value, or a target that is not a WebBrowser, leaves the current page
        /// unchanged. An empty string still loads a page with an empty body, which clears earlier
        /// content. The fragment is inserted as markup without escaping, so "&lt;b&gt;5&lt;/b&gt;"
        /// shows a bold 5.
        /// </summary>
        public static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is WebBrowser webBrowser && e.NewValue != null)
                {
                    string text = e.NewValue as string;

                    if (!string.IsNullOrEmpty(text))
                    {
                        string head = BrowserBehavior.HtmlHead;

                        string htmlText = @"<html>" +
                            head +
                            @"  <body>";

                        htmlText += text;

                        htmlText += @"  </body></html>";

                        webBrowser.NavigateToString(htmlText);
                    }
                    else
                    {
                        string head = BrowserBehavior.HtmlHead;

                        string htmlText = @"<html>" +
                                head +
                                @"  <body>";

                        htmlText += @"  </body></html>";

                        webBrowser.NavigateToString(htmlText);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
