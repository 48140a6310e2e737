namespace CustomReport.Converter
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using PdfSharp.Drawing;

    /// <summary>
    /// The XGraphics overloads over System.Drawing types that the old GDI+ build of PDFsharp had
    /// and the current one lacks. Images go to PDFsharp as PNG.
    /// </summary>
    internal static class XGraphicsExtensions
    {
        public static void DrawRectangle(this XGraphics graphics, XBrush brush, Rectangle rect)
        {
            graphics.DrawRectangle(brush, new XRect(rect.X, rect.Y, rect.Width, rect.Height));
        }

        public static void DrawImage(this XGraphics graphics, Image image, Rectangle rect)
        {
            graphics.DrawImage(ToXImage(image), new XRect(rect.X, rect.Y, rect.Width, rect.Height));
        }

        public static void DrawImage(this XGraphics graphics, Image image, double x, double y)
        {
            graphics.DrawImage(ToXImage(image), x, y);
        }

        public static void DrawLine(this XGraphics graphics, XPen pen, Point start, Point end)
        {
            graphics.DrawLine(pen, start.X, start.Y, end.X, end.Y);
        }

        private static XImage ToXImage(Image image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return XImage.FromStream(stream);
        }
    }
}
