/*
 * A picture control that tracks the colour under the mouse pointer. The inner Image binds to
 * ImageSource through the control's own DataContext. Each mouse move without the left button held
 * maps the pointer from display to pixel coordinates in PickColor and stores the result as a
 * SolidColorBrush in PositionColor. A left double-click on the image raises ImageDoubleClick with
 * that last stored brush, so holding the left button keeps the colour that the click will report.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telvibex.MVVM.Command;

namespace Telvibex.Common.Wpf;

/// <summary>
/// Interaktionslogik für ColorSelectOfImage.xaml
/// </summary>
public partial class ColorSelectOfImage : UserControl, INotifyPropertyChanged
{
    public delegate void ImageDoubleClickDelegate(Brush brush);

    /// <summary>
    /// Raised from Image_OnMouseDown. Handlers receive PositionColor as the last mouse move set it;
    /// the colour is not read again at the click point.
    /// </summary>
    public event ImageDoubleClickDelegate ImageDoubleClick;

    private ImageSource _imageSource;

    /// <summary>
    /// A dependency property so callers can bind to the picked colour. It stays null until the
    /// first mouse move.
    /// </summary>
    public static readonly DependencyProperty PositionColorProperty = DependencyProperty.Register(nameof(PositionColor), typeof(Brush), typeof(ColorSelectOfImage), new PropertyMetadata(default(Brush)));

    public ColorSelectOfImage()
    {
        InitializeComponent();
        // Makes the XAML binding {Binding ImageSource} resolve against this control. As a result,
        // the control no longer inherits a DataContext from its parent.
        DataContext = this;
       
    }

    public ImageSource ImageSource
    {
        get { return _imageSource; }
        set
        {
            _imageSource = value;
            // Raising PropertyChanged is what makes the bound inner Image show the new source.
            OnPropertyChanged(nameof(ImageSource));
        }
    }

    public Brush PositionColor
    {
        get { return (Brush)GetValue(PositionColorProperty); }
        set { SetValue(PositionColorProperty, value); }
    }

    public bool ShowCurrentColorRectangle { get; set; }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void ColorSelectOfImage_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
    }

    private void ColorSelectOfImage_OnMouseMove(object sender, MouseEventArgs e)
    {
        // While the left button is held, the colour is left unchanged. This keeps the value that a
        // double-click will report.
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            return;
        }

        var position = e.GetPosition(Image);

        var color = PickColor(position.X, position.Y);
        PositionColor = new SolidColorBrush(color);
    }

    private void Image_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
        {
            ImageDoubleClick?.Invoke(PositionColor);
        }
    }

    private Color PickColor(double x, double y)
    {
        // Only a BitmapSource exposes pixels. For any other ImageSource, or for null, the result
        // is a colour with all channels zero.
        var bmpSource = ImageSource as BitmapSource;

        if (bmpSource == null)
        {
            return new Color();
        }

        // Scales from displayed size to pixels: an 800-pixel-wide bitmap shown 400 units wide
        // turns x = 100 into 200. Results beyond the edges are then clamped to 0..PixelWidth-1,
        // and y is handled the same way.
        x *= bmpSource.PixelWidth / Image.ActualWidth;
      

        if ((int)x > bmpSource.PixelWidth - 1)
        {
            x = bmpSource.PixelWidth - 1;
        }
        else if (x < 0)
        {
            x = 0;
        }

        y *= bmpSource.PixelHeight / Image.ActualHeight;

        if ((int)y > bmpSource.PixelHeight - 1)
        {
            y = bmpSource.PixelHeight - 1;
        }
        else if (y < 0)
        {
            y = 0;
        }

        if (bmpSource.Format == PixelFormats.Indexed4)
        {
            var myPixels4 = new byte[1];
            int stride = (bmpSource.PixelWidth * bmpSource.Format.BitsPerPixel + 3) / 4;
            bmpSource.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), myPixels4, stride, 0);

            // The upper four bits of the copied byte serve as the palette index.
            return bmpSource.Palette.Colors[myPixels4[0] >> 4];
        }

        if (bmpSource.Format == PixelFormats.Indexed8)
        {
            var myPixels4 = new byte[1];
            int stride = (bmpSource.PixelWidth * bmpSource.Format.BitsPerPixel + 7) / 8;
            bmpSource.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), myPixels4, stride, 0);

            // In Indexed8 the whole copied byte is the palette index.
            return bmpSource.Palette.Colors[myPixels4[0]];
        }

        // Converted to Bgra32 first: 4 bytes per pixel -> b,g,r,a
        BitmapSource bgraSource = bmpSource.Format == PixelFormats.Bgra32 ? bmpSource : new FormatConvertedBitmap(bmpSource, PixelFormats.Bgra32, null, 0);
        var colorArray = new byte[4];
        int stride2 = (bgraSource.PixelWidth * bgraSource.Format.BitsPerPixel + 7) / 8;
        bgraSource.CopyPixels(new Int32Rect((int)x, (int)y, 1, 1), colorArray, stride2, 0);

        var color = Color.FromArgb(colorArray[3], colorArray[2], colorArray[1], colorArray[0]);

        return color;
    }

    private void SetPositionColor(MouseButtonEventArgs e)
    {
        var position = e.GetPosition(Image);

        var color = PickColor(position.X, position.Y);
        PositionColor = new SolidColorBrush(color);
    }

}
