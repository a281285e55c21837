using System;
using System.Windows;
using System.Windows.Controls;


namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Logic for a INFO window, May break other stuff (has only one instance and then closes parent window if opened). Dont change that.
    /// </summary>
    public partial class MessageInfoBoxReadonlyText : WindowBase
    {
        private MessageInfoBoxReadonlyText()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// One shared window is reused by every Show call until it is closed.
        /// </summary>
        private static MessageInfoBoxReadonlyText instance;

        /// <summary>
        /// Method to open Info-MessageBox
        /// </summary>
        /// <param name="message">message of info</param>
        /// <param name="title">caption to show</param>
        public static void Show(string message, string title)
        {
            // Any exception while building or showing the window is caught here, so Show never
            // throws.
            try
            {
                if (instance == null)
                {
                    instance = new MessageInfoBoxReadonlyText();
                }
                // Title and message are replaced before each showing.
                instance.Titel = title;
                instance.Message = message;
                // Blocks until the window closes.
                instance.ShowDialog();
                instance = null;
            }
            catch (Exception )
            {
            }

        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // Clearing the instance makes the next Show build a new window. WPF cannot show a
            // closed Window again.
            instance?.Close();
            instance = null;
        }

        #region Bindings

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        private string _titel;
        public string Titel
        {
            get { return _titel; }
            set
            {
                _titel = value;
                OnPropertyChanged(nameof(Titel));
            }
        }
        #endregion

    }
}
