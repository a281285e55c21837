/*
 * Shows a button that opens a popup with a selection list; picking an entry raises ItemSelected
 * with the entry's text and closes the popup. The label in PART_TextBlock comes from the Inlines
 * collection, which holds the control's XAML content, or from Text as a single Run when Inlines is
 * empty. UpdateTextOrInlines rebuilds that label after construction, on every Inlines change and
 * on every Text change. ComboBoxWidth is a plain property that notifies through
 * INotifyPropertyChanged rather than being a dependency property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction-Logik für ButtonPopupComboBox.xaml
    /// </summary>
    [ContentProperty(nameof(Inlines))]
    public partial class ButtonPopupComboBox : UserControl, INotifyPropertyChanged
    {
        public ButtonPopupComboBox()
        {
            InitializeComponent();
            // Subscribing here means inlines added later from XAML content also rebuild the label.
            Inlines.CollectionChanged += Inlines_CollectionChanged;
            // Runs after InitializeComponent so PART_TextBlock exists and the first label is
            // built.
            UpdateTextOrInlines();
        }


        public ObservableCollection<Inline> Inlines { get; } = new ObservableCollection<Inline>();
     
        //Dependency Properties can access obtain and send within the xaml using {Binding Property, Mode=OneWay} 
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(List<string>), typeof(ButtonPopupComboBox),
              new PropertyMetadata(default(List<string>)));

        /// <summary>
        /// OnTextChanged keeps the label in step with every change of Text.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ButtonPopupComboBox),
              new PropertyMetadata(string.Empty, OnTextChanged));
     
        public event EventHandler<string> ItemSelected;

        private double _comboBoxWidth;
        /// <summary>
        /// mit Binding auf die Defaultwidth des Comboboxes kann man
        /// die breite des Comboboxes am Button schon mal vorgeben
        /// </summary>
        public double ComboBoxWidth
        {
            get { return _comboBoxWidth; }
            set { SetField(ref _comboBoxWidth, value); }
        }

        public List<string> Items
        {
            get => (List<string>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Equal values return false and raise no PropertyChanged, so setting the same width
            // twice notifies only once.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

        #region Privat method

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ButtonPopupComboBox)d).UpdateTextOrInlines();
        }

        #endregion

        #region eventHandler
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            PopupDbData.IsOpen = true;
        }

        private void Inlines_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateTextOrInlines();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reports only the first newly selected entry, as a string, and then closes the popup.
            if (e.AddedItems.Count == 0) return;
            ItemSelected?.Invoke(this, e.AddedItems[0].ToString());
            PopupDbData.IsOpen = false;
        }

        private void UpdateTextOrInlines()
        {
            // PART_TextBlock is assigned by InitializeComponent; a Text change that arrives
            // earlier is skipped, and the constructor's own call covers it.
            if (PART_TextBlock == null) return;
            PART_TextBlock.Inlines.Clear();

            // Inlines take priority: Text is used only when the collection is empty, and a null
            // Text shows an empty Run.
            if (Inlines.Count > 0)
            {

                foreach (var inline in Inlines)
                {
                    PART_TextBlock.Inlines.Add(inline);
                }
                return;
            }

            PART_TextBlock.Inlines.Add(new Run(Text ?? string.Empty));
        }

        #endregion
    }
}
