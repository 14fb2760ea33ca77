// Stand-in of the LEADTOOLS imaging SDK (raster kernel and codecs), with only the members that
// this project calls. Images are System.Drawing bitmaps: Load reads what GDI+ (libgdiplus) reads
// and Save writes a JPEG. Unlock accepts no key and KernelExpired is always true; nothing here
// looks at either.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Leadtools
{
    public enum RasterImageFormat
    {
        Jpeg
    }

    public enum RasterSupportType
    {
        Annotations, AnnotationsCore, AnnotationsInkObject, RasterEncoding, JP2RasterCodec, Pdf12Codec,
        Pdf12Raster, Pdf12, PdfAnnotations4, RasterDng, RasterEncodingHtml, RasterDocumentWriter,
        RasterDocumentWriterHtml, RasterDocumentWriterPptx, RasterEncodingRtf, RasterDocumentWriterXlsx,
        RasterPdfDirectAccess, RasterDocumentWriterXps, Tiff, RasterDocumentRenderer, OcrEngine,
        OcrUltimate, PdfAnnotations9, RasterSvg, OcrEngineLanguage, RasterXps, RasterEmf, RasterEmfBuild,
        AnnotationsImageViewerObjects, RasterJbig2, PrintCore, AnnotationsInkObjectRecognition, PdfDocument
    }

    public static class RasterSupport
    {
        /// <summary>
        /// The stand-in holds no keys: every key is refused and nothing is unlocked.
        /// </summary>
        public static void Unlock(RasterSupportType type, string key)
        {
        }

        public static bool KernelExpired
        {
            get { return true; }
        }
    }

    public class RasterImage : IDisposable
    {
        internal Bitmap Bitmap { get; private set; }

        internal RasterImage(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public void Dispose()
        {
            Bitmap.Dispose();
        }
    }

    public class RasterCollection<T> : Collection<T>
    {
    }

    /// <summary>
    /// Maps logical coordinates to physical (client) ones through a matrix.
    /// </summary>
    public class Transformer
    {
        private readonly Matrix _matrix;

        public Transformer(Matrix matrix)
        {
            _matrix = matrix;
        }

        public RectangleF RectangleToPhysical(RectangleF rect)
        {
            PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Bottom) };
            _matrix.TransformPoints(corners);
            return RectangleF.FromLTRB(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y),
                Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
        }
    }
}

namespace Leadtools.Codecs
{
    public class RasterCodecs
    {
        public static void Startup()
        {
        }

        public static void Shutdown()
        {
        }

        public RasterImage Load(string fileName)
        {
            using (Bitmap file = new Bitmap(fileName))
            {
                return new RasterImage(new Bitmap(file));
            }
        }

        public void Save(RasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel)
        {
            image.Bitmap.Save(fileName, ImageFormat.Jpeg);
        }
    }
}
