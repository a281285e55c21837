/*
 * Notes view whose text box is scrolled to the end each time the dependent properties provider
 * raises its notes event; the notes text itself is exposed as the Notes dependency property.
 */
using System;
using System.Collections.Generic;
using Telvibex.Common.Provider;
using Telvibex.PrismServices;
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class HinweiseView : UserControl
    {
        #region Constructors

        public HinweiseView()
        {
            InitializeComponent();
            // If the provider cannot be resolved, the failure is swallowed and the view works
            // without auto-scrolling; the notes list that the event passes is not read.
            try
            {
                var dependendPropertiesProvider = PrismServiceManager.Instance.Resolve<IDependendPropertiesProvider>();
                dependendPropertiesProvider.OnHinweise += (System.Collections.Generic.List<string> notes) =>
                {
                    NotesTextBox.ScrollToEnd();
                };
            }
            catch (Exception)
            {
            }
        }

        #endregion Constructors

        #region Dependency properties

        public static readonly DependencyProperty NotesProperty =
            DependencyProperty.Register("Notes", typeof(string), typeof(HinweiseView));

        #endregion Dependency properties

        #region Public  properties

        public string Notes
        {
            get => (string)GetValue(NotesProperty);
            set => SetValue(NotesProperty, value);
        }

        #endregion Public  properties

    }
}
