// Test-only stand-in for WPF's PresentationCore, which Mono does not have: with it, the plug-in's
// classes that only hold or pass WPF images and brushes load under Mono, so the tests reach their
// JSON building. It draws and decodes nothing; the tests never put one of these on a screen.
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }

    public abstract class Brush
    {
    }

    public struct Color
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color();
        }
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
    }

    public class BitmapImage : BitmapSource
    {
    }
}
