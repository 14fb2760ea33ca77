/*
 * Checks that markings from a .soa are drawn onto the image, both when a Document opens it and
 * when the Interop export writes a JPEG. MarkedImage builds the fixture (a blank PNG with a .soa
 * written by SoaFile beside it), and ViewerTests and SopTests reuse it and AssertNear.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DalvaZo;
using Xunit;

namespace Tests
{
    public class RenderTests
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller of MarkedImage;
        /// each caller passes its own name, so fixtures do not overwrite one another.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dalvazo-render")).FullName;

        /// <summary>
        /// A white image with a .soa beside it: a red line along y = 50 and a blue rectangle.
        /// </summary>
        public static string MarkedImage(string name)
        {
            string image = Path.Combine(Dir, name + ".png");
            using (var bitmap = new Bitmap(200, 150))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(image, ImageFormat.Png);
            }
            // The .soa takes the image's name with the extension changed. The first marking has
            // two point fields, and the second has one field holding four numbers.
            new SoaFile()
                .Marking("97ATA423", 255, 0, 0, 5, s => s.Field(0x7E01, SoaFile.Points(20, 50)).Field(0x7E02, SoaFile.Points(180, 50)))
                .Marking("97ATA424", 0, 0, 255, 5, s => s.Field(0x7E01, SoaFile.Points(40, 90, 160, 130)))
                .End().Save(Path.ChangeExtension(image, ".soa"));
            return image;
        }

        internal static void AssertNear(Color expected, Color actual)
        {
            // Each channel may differ by up to 59, so anti-aliased or JPEG-compressed pixels still
            // pass: (210, 30, 20) counts as red, but (190, 0, 0) does not.
            Assert.True(Math.Abs(expected.R - actual.R) < 60 && Math.Abs(expected.G - actual.G) < 60 && Math.Abs(expected.B - actual.B) < 60,
                $"expected {expected}, got {actual}");
        }

        [Fact]
        public void Open_DrawsTheMarkingsOnlyWhenAsked()
        {
            string image = MarkedImage("open");

            using (var marked = (Bitmap)new Document(MarkingsTests.Doc(image)).Open(true))
            {
                AssertNear(Color.Red, marked.GetPixel(100, 50));
                AssertNear(Color.Blue, marked.GetPixel(40, 110));
                // A point inside the rectangle stays white, so the rectangle is expected to be
                // drawn as an outline, not filled.
                AssertNear(Color.White, marked.GetPixel(100, 110));
            }
            using (var plain = (Bitmap)new Document(MarkingsTests.Doc(image)).Open(false))
                AssertNear(Color.White, plain.GetPixel(100, 50));
            // A missing image yields null rather than throwing.
            Assert.Null(new Document(MarkingsTests.Doc(Path.Combine(Dir, "missing.png"))).Open(true));
        }

        [Fact]
        public void CreateAnnotationImage_WritesAMarkedJpegIntoANewFolder()
        {
            string image = MarkedImage("export");
            // This folder name does not exist yet, so the call has to create it before writing the
            // JPEG.
            string target = Path.Combine(Dir, Guid.NewGuid().ToString("N"), "out.jpg");
            var interop = new DalvaZoVB6.Interop();

            Assert.True(interop.CreateAnnotationImage(image, target, 2, 1, 4, 1, 4));
            using (var exported = new Bitmap(target))
            {
                Assert.Equal(ImageFormat.Jpeg, exported.RawFormat);
                AssertNear(Color.Red, exported.GetPixel(100, 50));
            }
            Assert.False(interop.CreateAnnotationImage(Path.Combine(Dir, "missing.png"), target + ".jpg", 2, 1, 4, 1, 4));
        }
    }
}
