/*
 * Shows a calculated suggestion with a button that copies CalculatedValue into TakeoverValue, from
 * where a binding can carry it on. FormatVorschlagValue is computed on each read from
 * CalculatedValue and StringFormat, so the CalculatedValue change callback raises PropertyChanged
 * for it to refresh its bindings. StringFormat and HinweisText are plain properties that raise no
 * notification when changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction-Logik für ButtonTakeover.xaml
    /// </summary>
    public partial class ButtonTakeover : UserControl, INotifyPropertyChanged
    {
        public ButtonTakeover()
        {
            InitializeComponent();

            MyButton.Click += (sender, args) =>
            {
                // Copies the suggestion as it is, so a null suggestion also clears TakeoverValue.
                TakeoverValue = CalculatedValue;
            };
        }

        //Dependency Properties can access obtain and send within the xaml using {Binding Property, Mode=OneWay} 
        public static readonly DependencyProperty TakeoverValueProperty = DependencyProperty.Register(nameof(TakeoverValue), typeof(double?), typeof(ButtonTakeover),
            new PropertyMetadata(default(double?)));

        public static readonly DependencyProperty CalculatedValueProperty = DependencyProperty.Register(nameof(CalculatedValue), typeof(double?), typeof(ButtonTakeover),
            new PropertyMetadata(default(double?), OnValueChanged));


        public double? CalculatedValue
        {
            get => (double?)GetValue(CalculatedValueProperty);
            set => SetValue(CalculatedValueProperty, value);
        }

        public string FormatVorschlagValue
        {
            get
            {
                // Without a format, a null suggestion gives an empty string.
                if (string.IsNullOrWhiteSpace(StringFormat)) return CalculatedValue.ToString();
                // The doubled braces build a composite format; StringFormat "F2" gives "{0:F2}",
                // turning 3.14159 into "3.14".
                return string.Format($"{{0:{StringFormat}}}", CalculatedValue);
            }

        }

        public string HinweisText
        {
            get;
            set;
        }


        public string StringFormat { get; set; }

        public double? TakeoverValue
        {
            get => (double?)GetValue(TakeoverValueProperty);
            set => SetValue(TakeoverValueProperty, value);
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        #region Privat method

        /// <summary>
        /// Only FormatVorschlagValue is notified; TakeoverValue changes only when the button is
        /// clicked.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ButtonTakeover)?.OnPropertyChanged(nameof(FormatVorschlagValue));        
        }

        #endregion
    }
}
