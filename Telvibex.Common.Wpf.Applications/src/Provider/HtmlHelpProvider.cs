using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Telvibex.Common.Wpf.Applications.Provider
{
    /// <summary>
    /// Like ApplicationHelpProvider this class does nothing
    /// except provide the F1 key to bring up help, if an
    /// element is a suitable value for ShowDialog
    /// </summary>
    public class HtmlHelpProvider
    {
        /// <summary>
        /// Key to register as a dependency property to
        /// attach into the dependency property system
        /// </summary>
        public static readonly System.Windows.DependencyProperty HelpIdProperty;

        /// <summary>
        /// Singleton instance of the help provider
        /// </summary>
        private static HtmlHelpProvider instance;

        /// <summary>
        /// System dependency properties must be registered
        /// </summary>
        static HtmlHelpProvider()
        {
            // Binding on FrameworkElement makes F1 work on any element; CanExecute enables it only
            // where a HelpId is attached.
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(
                    ApplicationCommands.Help,
                    Executed,
                    CanExecute));


            // A HelpId of type int? lets elements without an id read null.
            HelpIdProperty =
                DependencyProperty.RegisterAttached(
                  "HelpId",
                  typeof(int?),
                  typeof(HtmlHelpProvider));
        }


        #region Properties

        public static HtmlHelpProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HtmlHelpProvider();
                }
                return instance;
            }
        }

        /// <summary>
        /// The path to the helpfile, e.g. help.chm or help.hxs
        /// </summary>
        public string HelpFilePath { get; set; }

        #endregion

        /// <summary>
        /// Provides access to value of dependency property
        /// </summary>
        /// <param name="obj">Object containing property</param>
        public static int? GetHelpId(DependencyObject obj)
        {
            return (int?)obj.GetValue(HelpIdProperty);
        }

        /// <summary>
        /// Provides setting of dependency property
        /// </summary>
        /// <param name="obj">Object to set property on</param>
        /// <param name="value">Value of HelpId property</param>
        public static void SetHelpId(DependencyObject obj, int? value)
        {
            obj.SetValue(HelpIdProperty, value);
        }

        /// <summary>
        /// Causes the help file to be shown
        /// </summary>
        public void ShowHelp(string helpFilePath = null)
        {
            // Without an explicit path the configured HelpFilePath is used; a missing file shows
            // nothing.
            if (string.IsNullOrWhiteSpace(helpFilePath))
            {
                helpFilePath = HelpFilePath;
            }


            if (string.IsNullOrEmpty(helpFilePath) || !File.Exists(helpFilePath))
            {
                return;
            }


            System.Windows.Forms.Help.ShowHelp(null, helpFilePath);
        }

        /// <summary>
        /// Causes the help file to be shown
        /// </summary>
        public void ShowHelp(string helpId, string helpFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(helpFilePath))
                {
                    helpFilePath = HelpFilePath;
                }


                // File.Exists returns false for null or empty paths, so the later path check never
                // triggers.
                if (!File.Exists(helpFilePath))
                {
                    return;
                }


                // Without a topic id the help file opens at its default page.
                if (string.IsNullOrEmpty(helpFilePath) || string.IsNullOrEmpty(helpId))
                {
                    ShowHelp(helpFilePath);
                    return;
                }


                // Topic ids are passed as text, so the int form is converted before reaching here.
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath, System.Windows.Forms.HelpNavigator.TopicId, helpId);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Causes the help file to be shown
        /// </summary>
        public void ShowHelp(int? helpId, string helpFilePath = null)
        {
            // A null id opens the help file without a topic.
            ShowHelp(helpId.HasValue ? helpId.ToString() : null, helpFilePath);
        }

        /// <summary>
        /// Allows determination to be made about whether
        /// to enable the help feature
        /// </summary>
        /// <param name="sender">Object CanExecute applies to</param>
        /// <param name="e">Arguments describing event</param>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Leaving CanExecute false lets the command route on to parent elements that may carry
            // a HelpId.
            if (GetHelpId(sender as FrameworkElement) != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Shows the help topic of the element that requested help
        /// </summary>
        /// <param name="sender">Object Executed upon</param>
        /// <param name="e">Description of event</param>
        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var id = GetHelpId(sender as FrameworkElement);
            // Uses the singleton's HelpFilePath, which must be set beforehand for F1 to show
            // anything.
            Instance.ShowHelp(id);
        }
    }
}
