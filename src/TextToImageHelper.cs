using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Alleza.Silverlight.VideoCapture
{
    /// <summary>
    /// Renders a styled TextBlock into a new bitmap of exactly width x height pixels, the text at
    /// (x, y).
    /// </summary>
    public static class TextToImageHelper
    {
        /// <summary>
        /// For the scroller: UpdateScroller indexes the bitmap as row * width + x.
        /// </summary>
        public static WriteableBitmap SetupRenderedTextBitmap(TextBlock textBlock, int width, int height, int x, int y, bool italic, bool bold, bool underline, int fontSize, string fontName)
        {
            if (italic) textBlock.FontStyle = FontStyles.Italic;
            else textBlock.FontStyle = FontStyles.Normal;

            if (bold) textBlock.FontWeight = FontWeights.Bold;
            else textBlock.FontWeight = FontWeights.Normal;

            if (underline) textBlock.TextDecorations = TextDecorations.Underline;
            else textBlock.TextDecorations = null;

            textBlock.FontSize = fontSize;
            textBlock.FontFamily = new FontFamily(fontName);

            WriteableBitmap bitmap = new WriteableBitmap(width, height);
            bitmap.Render(textBlock, new TranslateTransform() { X = x, Y = y });
            bitmap.Invalidate();
            return bitmap;
        }

        /// <summary>
        /// For the caption (SetText).
        /// </summary>
        public static WriteableBitmap SetupRenderedTextBitmap2(TextBlock textBlock, int width, int height, int x, int y, bool italic, bool bold, bool underline, int fontSize, string fontName)
        {
            return SetupRenderedTextBitmap(textBlock, width, height, x, y, italic, bold, underline, fontSize, fontName);
        }
    }
}
