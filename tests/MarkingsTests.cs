/*
 * Checks how markings in SOA files become annotation tools, how those tools survive a SodStream
 * round trip, and how SoAnnManager.Bind turns them into container objects with measurement labels
 * and ellipse bounds. The helpers build on each other. EveryKind builds the shared sample file.
 * Read saves a SoaFile under a fresh name and asserts that ImageAnn.ReadInAnnotations succeeds on
 * it. Describe flattens a tool into one string so that two tools compare as text. Bind writes the
 * file to the path the cDoc gives for its annotations before binding, and Labels pulls the text
 * objects back out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DalvaZo;
using Leadtools.Annotations;
using NetManager;
using Xunit;

namespace Tests
{
    public class MarkingsTests
    {
        /// <summary>
        /// Created once, on first use of the class, in the system temp folder; test files are
        /// written here and never deleted, so named files are overwritten on the next run.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dalvazo-tests")).FullName;

        /// <summary>
        /// One marking of every kind that ImageAnn maps, a pointing line between them, and a
        /// document block in front.
        /// </summary>
        public static SoaFile EveryKind()
        {
            // After each marking code, the four numbers are red, green, blue and pen width: 255,
            // 0, 0, 3 comes back as colour FFFF0000 and pen width 3. 97ATA428 is the one marking
            // expected not to appear among the tools, which is why 11 markings yield 10 tools.
            return new SoaFile()
                .BlockBegin(0x101, 0x100).Field(0x7E01, "doc").BlockEnd()
                .Marking("97ATA420", 255, 0, 0, 3, s => s.Field(0x7E01, 2u).Field(0x7E02, SoaFile.Points(10, 10, 60, 20)))
                .Marking("97ATA421", 255, 255, 0, 9, s => s.Field(0x7E01, 2u).Field(0x7E02, SoaFile.Points(10, 40, 90, 40)))
                .Marking("97ATA422", 0, 0, 255, 1, s => s.Field(0x7E01, SoaFile.Points(300, 20)).Field(0x7E02, "Hello"))
                .Marking("97ATA428", 0, 0, 0, 1, s => s.Field(0x7E01, SoaFile.Points(1, 1)))
                .Marking("97ATA423", 0, 128, 0, 2, s => s.Field(0x7E01, SoaFile.Points(20, 100)).Field(0x7E02, SoaFile.Points(120, 100)))
                .Marking("97ATA424", 0, 0, 255, 2, s => s.Field(0x7E01, SoaFile.Points(150, 60, 250, 120)))
                .Marking("97ATA425", 0, 160, 0, 2, s => s.Field(0x7E01, 2u).Field(0x7E02, SoaFile.Points(20, 150)).Field(0x7E03, SoaFile.Points(60, 40)))
                .Marking("97ATA426", 200, 0, 200, 2, s => s.Field(0x7E01, 3u).Field(0x7E02, SoaFile.Points(150, 150, 250, 150, 200, 190)))
                .Marking("97ATA427", 255, 128, 0, 1, s => s.Field(0x7E01, SoaFile.Points(280, 150)).Field(0x7E02, 7u))
                .Marking("97ATA429", 0, 0, 0, 1, s => s.Field(0x7E01, SoaFile.Points(20, 200)).Field(0x7E02, SoaFile.Points(100, 260)))
                .Marking("97ATA430", 0, 0, 0, 1, s => s.Field(0x7E01, 5u).Field(0x7E02, SoaFile.Points(150, 200, 250, 200, 250, 260, 150, 260, 150, 200)))
                .End();
        }

        /// <summary>
        /// By default the scale is 4 pixels per mm on both axes at magnification 2.
        /// </summary>
        public static cDoc Doc(string image, double pxpermm = 4, double pypermm = 4, double mag = 2)
        {
            return new cDoc { ABSLocation = image, pxpermm = pxpermm, pypermm = pypermm, mag_power = mag };
        }

        /// <summary>
        /// Each call writes a new GUID-named file, so tests never share a file. The default
        /// document only names an image path; no image is created.
        /// </summary>
        private static List<AnnotationTool> Read(SoaFile file, cDoc doc = null)
        {
            var list = new List<AnnotationTool>();
            string path = file.Save(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".soa"));
            Assert.True(new ImageAnn { Doc = doc ?? Doc("x.png") }.ReadInAnnotations(list, path));
            return list;
        }

        /// <summary>
        /// Every field that the tools read, in one line, to compare two tools.
        /// </summary>
        private static string Describe(AnnotationTool tool)
        {
            // Any tool type not listed here throws, so a new tool class must be added before the
            // tests can describe it.
            string own;
            switch (tool)
            {
                case OvalAnnotation o: own = $"{o.Mode} {o.Ancor} {o.EndPt}"; break;
                case LineAnnotation l: own = $"{l.Ancor} {l.EndPt}"; break;
                case MarkerAnnotation m: own = $"{m.Ancor} {m.Num}"; break;
                case TextAnnotation t: own = $"{t.Ancor} {t.TextString}"; break;
                case PolygonAnnotation p: own = $"{p.NumPoints} " + string.Join(";", p.Points); break;
                case RectangleAnnotation r: own = string.Join(";", r.SelectionArea); break;
                default: throw new ArgumentException(tool.GetType().Name);
            }
            return $"{tool.GetType().Name} {tool.Color.ToArgb():X} {tool.PenWidth} {tool.GlobalId} {tool.UserId} {tool.Font.Name} {own}";
        }

        [Fact]
        public void ReadInAnnotations_ReadsEveryMappedKindAndDropsThePointingLine()
        {
            List<AnnotationTool> tools = Read(EveryKind());

            // The expected order is file order with 97ATA428 left out.
            Assert.Equal(new[] { "PenAnn", "HighlighterAnn", "TextAnn", "LineAnn", "RectangleAnn", "OvalAnn", "PolygonAnn",
                                 "MarkerAnno", "MeasuringLineAnn", "MeasuringPolygonAnn" },
                         tools.Select(t => t.GetType().Name));
            // The 2 after the font is the 0x7E01 count, followed by the two points from 0x7E02;
            // the id is the marking code plus "-id", and the user is DATA.
            Assert.Equal("PenAnn FFFF0000 3 97ATA420-id DATA DejaVu Sans 2 {X=10,Y=10};{X=60,Y=20}", Describe(tools[0]));
            Assert.Equal("TextAnn FF0000FF 1 97ATA422-id DATA DejaVu Sans {X=300,Y=20} Hello", Describe(tools[2]));
            // For the oval, the 2 is its mode, taken from field 0x7E01.
            Assert.Equal("OvalAnn FF00A000 2 97ATA425-id DATA DejaVu Sans 2 {X=20,Y=150} {X=60,Y=40}", Describe(tools[5]));
            Assert.Equal("MarkerAnno FFFF8000 1 97ATA427-id DATA DejaVu Sans {X=280,Y=150} 7", Describe(tools[7]));
        }

        [Fact]
        public void ReadInAnnotations_GivesFalseForATruncatedFile()
        {
            // Cutting the bytes in half leaves the last blocks open.
            byte[] whole = EveryKind().ToArray();
            string path = Path.Combine(Dir, "truncated.soa");
            File.WriteAllBytes(path, whole.Take(whole.Length / 2).ToArray());

            Assert.False(new ImageAnn { Doc = Doc("x.png") }.ReadInAnnotations(new List<AnnotationTool>(), path));
            // A missing file must also give false, even when no Doc is set.
            Assert.False(new ImageAnn().ReadInAnnotations(new List<AnnotationTool>(), Path.Combine(Dir, "missing.soa")));
        }

        [Fact]
        public void AppendToStream_IsReadBackBySetFromStream()
        {
            // Only types with a public parameterless constructor are round-tripped, since
            // Activator.CreateInstance(Type) needs one; the other tools are skipped without
            // failing.
            foreach (AnnotationTool tool in Read(EveryKind()).Where(t => t.GetType().GetConstructor(Type.EmptyTypes) != null))
            {
                var sog = new SodStream.SodStream();
                ((IAnnotationTool)tool).AppendToStream(sog);
                var copy = (AnnotationTool)Activator.CreateInstance(tool.GetType());
                ((IAnnotationTool)copy).SetFromStream(sog);

                Assert.Equal(Describe(tool), Describe(copy));
            }
        }

        [Fact]
        public void Reader_SkipsUnknownFieldsAndOtherBlocksAndStopsEachMarkingAtItsBlockEnd()
        {
            // The nested 0x300 and 0x101 blocks carry a 0x20B field naming 97ATA423 and must not
            // produce a tool. Fields 0x203 and 0x7E09 inside the line must be passed over. The
            // stray 0x7E02 after the last marking lies outside any marking, so the oval must keep
            // its own anchor of 5,6.
            SoaFile file = new SoaFile()
                .BlockBegin(1, 0x300).BlockBegin(0x101, 0x100).Field(0x20B, "97ATA423").BlockEnd().BlockEnd()
                .Marking("97ATA423", 255, 0, 0, 1, s => s.Field(0x203, "ignored").Field(0x7E01, SoaFile.Points(1, 2))
                                                         .Field(0x7E09, "unknown").Field(0x7E02, SoaFile.Points(3, 4)))
                .Marking("97ATA425", 0, 0, 255, 1, s => s.Field(0x7E01, 1u).Field(0x7E02, SoaFile.Points(5, 6)).Field(0x7E03, SoaFile.Points(7, 8)))
                .Field(0x7E02, SoaFile.Points(99, 99))
                .End();

            List<AnnotationTool> tools = Read(file);

            Assert.Equal(2, tools.Count);
            Assert.Equal("LineAnn FFFF0000 1 97ATA423-id DATA DejaVu Sans {X=1,Y=2} {X=3,Y=4}", Describe(tools[0]));
            Assert.Equal("OvalAnn FF0000FF 1 97ATA425-id DATA DejaVu Sans 1 {X=5,Y=6} {X=7,Y=8}", Describe(tools[1]));
        }

        private static AnnContainer Bind(SoaFile file, cDoc doc)
        {
            // The path comes from the cDoc's ABSAnnLocation, so each test's image name decides
            // which annotation file it binds.
            file.Save(doc.ABSAnnLocation);
            var container = new AnnContainer { Bounds = new AnnRectangle(0, 0, 400, 300, AnnUnit.Pixel) };
            new SoAnnManager().Bind(ref container, doc);
            return container;
        }

        /// <summary>
        /// Returns text objects in container order, which is the order of their markings in the
        /// file.
        /// </summary>
        private static string[] Labels(AnnContainer container) =>
            container.Objects.OfType<AnnTextObject>().Select(t => t.Text).ToArray();

        [Fact]
        public void Bind_LabelsMeasuringLineInMmAndMeasuringPolygonInSqMm()
        {
            SoaFile file = new SoaFile()
                .Marking("97ATA429", 0, 0, 0, 1, s => s.Field(0x7E01, SoaFile.Points(20, 200)).Field(0x7E02, SoaFile.Points(100, 260)))
                .Marking("97ATA430", 0, 0, 0, 1, s => s.Field(0x7E01, 5u).Field(0x7E02, SoaFile.Points(100, 100, 300, 100, 300, 300, 100, 300, 100, 100)))
                .End();

            // Line from 20,200 to 100,260: dx 80, dy 60, giving 100 px; 100 / 4 px per mm /
            // magnification 2 = 12.5 mm. Square of 200 x 200 px = 40000 px²; divided by 4 x 4 and
            // by 2 x 2, that gives 625 sq mm.
            Assert.Equal(new[] { "12.5 mm", "625 sq mm" }, Labels(Bind(file, Doc(Path.Combine(Dir, "scale.png")))));
            // With 0 pixels per mm on the x axis, both labels are expected to read 0 rather than
            // fail.
            Assert.Equal(new[] { "0 mm", "0 sq mm" }, Labels(Bind(file, Doc(Path.Combine(Dir, "noscale.png"), 0, 4, 2))));
        }

        [Fact]
        public void Bind_MeasuringPolygonAreaOfAConcaveShapeCountsEachSpan()
        {
            // A U shape: a 200 x 200 square less a 100 x 100 notch cut from the middle of its top.
            SoaFile file = new SoaFile()
                .Marking("97ATA430", 0, 0, 0, 1, s => s.Field(0x7E01, 9u).Field(0x7E02, SoaFile.Points(
                    0, 0, 50, 0, 50, 100, 150, 100, 150, 0, 200, 0, 200, 200, 0, 200, 0, 0)))
                .End();

            // 200 x 200 = 40000, minus the notch from x 50 to 150 and y 0 to 100 (10000), leaves
            // 30000; at 1 px per mm and magnification 1 that is 30000 sq mm.
            Assert.Equal(new[] { "30000 sq mm" }, Labels(Bind(file, Doc(Path.Combine(Dir, "concave.png"), 1, 1, 1))));
        }

        [Theory]
        [InlineData(0u, 0, 0, 6, 8, -2, -1, 10, 10)]
        [InlineData(1u, 0, 0, 6, 8, -5, -5, 16, 18)]
        [InlineData(2u, 10, 20, 30, 40, 10, 20, 30, 40)]
        public void OvalAnn_BoundsFollowTheMode(uint mode, int ax, int ay, int ex, int ey, int x, int y, int w, int h)
        {
            SoaFile file = new SoaFile()
                .Marking("97ATA425", 0, 0, 0, 1, s => s.Field(0x7E01, mode).Field(0x7E02, SoaFile.Points(ax, ay)).Field(0x7E03, SoaFile.Points(ex, ey)))
                .End();

            // Single() also checks that binding an oval adds no label object.
            var ellipse = (AnnEllipseObject)Bind(file, Doc(Path.Combine(Dir, "oval" + mode + ".png"))).Objects.Single();

            // Mode 0 treats anchor and end as the ends of a diameter: the midpoint is 3,4 and the
            // distance is 10, giving -2,-1,10,10. Mode 2 reads the anchor as location and the end
            // as size.
            Assert.Equal(new AnnRectangle(x, y, w, h, AnnUnit.Pixel), ellipse.Bounds);
        }
    }
}
