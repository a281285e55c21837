/*
 * A user control that shows an image and samples the pixel colour under the mouse pointer. On
 * mouse move, the pointer position is scaled from element to pixel coordinates, the pixel is read
 * according to the bitmap's format, and the result is stored in PositionColor. A left double-click
 * raises ImageDoubleClick with that brush. DataContext is the control itself, so its XAML binds to
 * ImageSource and PositionColor directly.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telvibex.Common.Wpf
{
    /// <summary>
    /// Interaction logic for ColorSelectOfImage.xaml
    /// </summary>
    public partial class ColorSelectOfImage : UserControl, INotifyPropertyChanged
    {
        #region Fields ====================================================

        private ImageSource _imageSource;

        #endregion Fields ====================================================

        #region Properties ====================================================

        /// <summary>
        /// A plain property that raises PropertyChanged, so bindings in the control's XAML pick up
        /// a new image.
        /// </summary>
        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        /// <summary>
        /// Null until the first mouse move over the image, because the dependency property defaults
        /// to null.
        /// </summary>
        public Brush PositionColor
        {
            get { return (Brush)GetValue(PositionColorProperty); }
            set { SetValue(PositionColorProperty, value); }
        }

        /// <summary>
        /// Raises no change notification, so it must be set before bindings read it.
        /// </summary>
        public bool ShowCurrentColorRectangle { get; set; } = false;

        #endregion Properties ====================================================

        #region Dependency Properties ====================================================

        public static readonly DependencyProperty PositionColorProperty = DependencyProperty.Register(nameof(PositionColor), typeof(Brush), typeof(ColorSelectOfImage), new PropertyMetadata(null));

        #endregion Dependency Properties ====================================================

        #region Events Implementations ====================================================

        /// <summary>
        /// Passes the current PositionColor, which is null if the pointer has not yet moved over
        /// the image.
        /// </summary>
        public event ImageDoubleClickDelegate ImageDoubleClick;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Events Implementations ====================================================

        #region Delegates ====================================================

        public delegate void ImageDoubleClickDelegate(Brush brush);

        #endregion Delegates ====================================================

        #region Constructors ====================================================

        public ColorSelectOfImage()
        {
            InitializeComponent();
            // Bindings in the control's XAML resolve against the control itself.
            DataContext = this;
        }

        #endregion Constructors ====================================================

        #region Private Methods ====================================================

        #region MouseEvents ---------------------------------------------------

        private void ColorSelectOfImage_OnMouseDown(object? sender, MouseButtonEventArgs e)
        {
        }

        private void ColorSelectOfImage_OnMouseMove(object? sender, MouseEventArgs e)
        {
            // Sampling pauses while the left button is held, so a double-click reports the colour
            // the pointer rested on before the press.
            if (e.LeftButton == MouseButtonState.Pressed)
                return;

            var point = e.GetPosition(Image);
            var color = PickColor(point.X, point.Y);
            PositionColor = new SolidColorBrush(color);
        }

        private void Image_OnMouseDown(object? sender, MouseButtonEventArgs e)
        {
            // Only a left double-click raises the event; single clicks and other buttons do
            // nothing.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                ImageDoubleClick?.Invoke(PositionColor);
            }
        }

        #endregion MouseEvents ---------------------------------------------------

        private Color PickColor(double x, double y)
        {
            if (ImageSource is BitmapSource src)
            {
                // Converts from displayed size to bitmap pixels. Example: a 200-pixel-wide bitmap
                // shown 100 wide with the pointer at 50 gives x = 100. The value is then clamped
                // to 0..PixelWidth−1, and the same is done for y.
                x = x * src.PixelWidth / Image.ActualWidth;
                if ((int)x > (src.PixelWidth - 1))
                    x = src.PixelWidth - 1;
                else if (x < 0)
                    x = 0;

                y = y * src.PixelHeight / Image.ActualHeight;
                if ((int)y > (src.PixelHeight - 1))
                    y = src.PixelHeight - 1;
                else if (y < 0)
                    y = 0;
                if (src.Format == PixelFormats.Indexed4)
                {
                    byte[] bytes = new byte[1];
                    int stride = (src.PixelWidth * src.Format.BitsPerPixel + 3) / 4;
                    src.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), bytes, stride, 0);

                    // The palette index is taken from the upper four bits of the copied byte.
                    return src.Palette.Colors[bytes[0] >> 4];
                }
                else if (src.Format == PixelFormats.Indexed8)
                {
                    byte[] bytes = new byte[1];
                    int stride = (src.PixelWidth * src.Format.BitsPerPixel + 7) / 8;
                    src.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), bytes, stride, 0);

                    // For Indexed8 the single byte is the palette index itself.
                    return src.Palette.Colors[bytes[0]];
                }
                else
                {
                    // Converted to Bgra32 first, so the four bytes are B, G, R, A for any
                    // source format.
                    BitmapSource bgra = src.Format == PixelFormats.Bgra32 ? src : new FormatConvertedBitmap(src, PixelFormats.Bgra32, null, 0);
                    byte[] bytes = new byte[4];
                    // For Bgra32 this is 4 bytes per pixel, for example 400 bytes for a
                    // 100-pixel-wide bitmap.
                    int stride = (bgra.PixelWidth * bgra.Format.BitsPerPixel + 7) / 8;
                    bgra.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), bytes, stride, 0);

                    return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
                }
            }

            // When the source is not a BitmapSource, the result is the default Color, with all
            // four channels zero (transparent black).
            return new Color();
        }

        private void SetPositionColor(MouseButtonEventArgs e)
        {
            var point = e.GetPosition(Image);
            var color = PickColor(point.X, point.Y);
            PositionColor = new SolidColorBrush(color);
        }

        #endregion Private Methods ====================================================
    }
}
