/*
 * Renders a WPF element to PNG bytes at a chosen scale. The element is painted through a
 * VisualBrush into a DrawingVisual under a scale transform, that drawing is rendered into a
 * bitmap, and the bitmap is encoded as PNG in memory.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Interop;


namespace ValmeMex.Model
{
    /// <summary>
    /// 可以將物件轉換成圖片
    /// </summary>
    public static class Screenshot
    {
        /// <summary>
        /// 將物件轉換成Png格式的圖片
        /// </summary>
        /// <param name="source">物件</param>
        /// <param name="quality">圖片品質（未使用）</param>
        /// <param name="scale">比例</param>
        /// <returns>Png格式的圖片</returns>
        public static byte[] GetPngImage(this UIElement source, double scale, int quality)
        {
            double actualHeight = source.RenderSize.Height;
            double actualWidth = source.RenderSize.Width;
            // RenderSize is the laid-out size, so an element that has not been measured and
            // arranged yet has zero size and yields null.
            double renderHeight = actualHeight * scale;
            double renderWidth = actualWidth * scale;

            if (renderHeight > 0 && renderWidth > 0)
            {
                // At 96 DPI one pixel equals one device-independent unit; fractional sizes are
                // truncated, so 200 by 100 at scale 1.5 gives 300 by 150, and 100.7 becomes 100.
                RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)(renderWidth), (int)(renderHeight), 96, 96, PixelFormats.Default);
                VisualBrush sourceBrush = new VisualBrush(source);
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // The rectangle is drawn at the element's unscaled size and the pushed
                    // transform enlarges it to fill the scaled bitmap.
                    drawingContext.PushTransform(new ScaleTransform(scale, scale));
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new Point(0, 0), new Point(actualWidth, actualHeight)));
                }
                renderTarget.Render(drawingVisual);
                var pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(renderTarget));

                using (var ms = new MemoryStream())
                {
                    pngEncoder.Save(ms);
                    return ms.ToArray();
                }
            }
            // Null is returned when either scaled dimension is zero or negative, which includes a
            // scale of zero or less.
            return null;
        }
    }
}
