// Stand-in of the LEADTOOLS annotation value types (units, lengths, points, rectangles, pens,
// brushes, fonts) and helpers, with only the members that this project calls. Every length is
// kept in pixels, the one unit the project uses.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Leadtools.Annotations
{
    public enum AnnUnit
    {
        Pixel
    }

    public enum AnnUserMode
    {
        Design,
        Run
    }

    public enum AnnTextRotate
    {
        None,
        Rotate0
    }

    public enum AnnGetGraphicsPathMode
    {
        Draw,
        HitTest
    }

    /// <summary>
    /// Every length is in pixels, so the converter has nothing to convert.
    /// </summary>
    public class AnnUnitConverter
    {
        public AnnUnitConverter(float dpiX, float dpiY)
        {
        }
    }

    [Serializable]
    public struct AnnLength
    {
        public static readonly AnnLength Empty = new AnnLength(0, AnnUnit.Pixel);

        public AnnLength(float value, AnnUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public float Value { get; private set; }
        public AnnUnit Unit { get; private set; }
    }

    [Serializable]
    public struct AnnPoint
    {
        public static readonly AnnPoint Empty = new AnnPoint();

        public AnnPoint(float x, float y) : this(x, y, AnnUnit.Pixel)
        {
        }

        public AnnPoint(float x, float y, AnnUnit unit)
        {
            X = x;
            Y = y;
            Unit = unit;
        }

        public AnnPoint(Point point) : this(point.X, point.Y)
        {
        }

        public float X { get; private set; }
        public float Y { get; private set; }
        public AnnUnit Unit { get; private set; }

        /// <summary>
        /// Returns the same X and Y with only the unit relabelled, ignoring the converter; in
        /// LEADTOOLS, converting also changes the coordinates to the new unit.
        /// </summary>
        public AnnPoint ConvertTo(AnnUnitConverter converter, AnnUnit unit)
        {
            return new AnnPoint(X, Y, unit);
        }

        public PointF ToPointF()
        {
            return new PointF(X, Y);
        }
    }

    [Serializable]
    public struct AnnSize
    {
        public AnnSize(float width, float height, AnnUnit unit)
        {
            Width = width;
            Height = height;
            Unit = unit;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }
        public AnnUnit Unit { get; private set; }
    }

    [Serializable]
    public struct AnnRectangle
    {
        public AnnRectangle(float x, float y, float width, float height, AnnUnit unit)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Unit = unit;
        }

        public float X { get; private set; }
        public float Y { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public AnnUnit Unit { get; private set; }

        public AnnPoint Location
        {
            get { return new AnnPoint(X, Y, Unit); }
        }

        public AnnSize Size
        {
            get { return new AnnSize(Width, Height, Unit); }
        }

        /// <summary>
        /// As in AnnPoint.ConvertTo, the position and size are copied unchanged and only the unit
        /// label changes, whereas LEADTOOLS rescales them.
        /// </summary>
        public AnnRectangle ConvertTo(AnnUnitConverter converter, AnnUnit unit)
        {
            return new AnnRectangle(X, Y, Width, Height, unit);
        }

        /// <summary>
        /// A negative width or height is turned round, so the rectangle covers the same area.
        /// </summary>
        public RectangleF ToRectangleF()
        {
            return RectangleF.FromLTRB(Math.Min(X, X + Width), Math.Min(Y, Y + Height),
                Math.Max(X, X + Width), Math.Max(Y, Y + Height));
        }
    }

    public class AnnPen
    {
        public AnnPen(Color color, AnnLength width)
        {
            Color = color;
            Width = width;
            DashStyle = DashStyle.Solid;
        }

        public Color Color { get; private set; }
        public AnnLength Width { get; private set; }
        public DashStyle DashStyle { get; set; }

        internal Pen Create()
        {
            return new Pen(Color, Width.Value) { DashStyle = DashStyle };
        }
    }

    public abstract class AnnBrush
    {
        internal abstract Brush Create();
    }

    public class AnnSolidBrush : AnnBrush
    {
        public AnnSolidBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }

        internal override Brush Create()
        {
            return new SolidBrush(Color);
        }
    }

    public class AnnHatchBrush : AnnBrush
    {
        public AnnHatchBrush(HatchStyle hatchStyle, Color foreColor, Color backColor)
        {
            HatchStyle = hatchStyle;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public HatchStyle HatchStyle { get; private set; }
        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }

        internal override Brush Create()
        {
            return new HatchBrush(HatchStyle, ForeColor, BackColor);
        }
    }

    public class AnnFont
    {
        public AnnFont(FontFamily fontFamily, AnnLength size, FontStyle style)
        {
            FontFamily = fontFamily;
            Size = size;
            Style = style;
        }

        public FontFamily FontFamily { get; private set; }
        public AnnLength Size { get; private set; }
        public FontStyle Style { get; private set; }

        internal Font Create()
        {
            return new Font(FontFamily, Size.Value, Style, GraphicsUnit.Pixel);
        }
    }

    public static class AnnUtils
    {
        /// <summary>
        /// Turns a rectangle with a negative width or height round so both are positive.
        /// </summary>
        public static Rectangle FixRectangle(Rectangle rect)
        {
            return Rectangle.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
                Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
        }

        public static Rectangle GetBoundingRectangle(RectangleF rect)
        {
            return Rectangle.FromLTRB((int)Math.Floor(rect.Left), (int)Math.Floor(rect.Top),
                (int)Math.Ceiling(rect.Right), (int)Math.Ceiling(rect.Bottom));
        }
    }

    public class AnnTransformer
    {
        private readonly Matrix _matrix;

        /// <summary>
        /// The converter is ignored, so PointToPhysical applies only the matrix; LEADTOOLS also
        /// uses the converter to turn annotation units into pixels first.
        /// </summary>
        public AnnTransformer(AnnUnitConverter converter, Matrix matrix)
        {
            _matrix = matrix;
        }

        public AnnPoint PointToPhysical(AnnPoint point)
        {
            return PointToPhysical(new[] { point })[0];
        }

        public AnnPoint[] PointToPhysical(AnnPoint[] points)
        {
            PointF[] physical = Array.ConvertAll(points, p => p.ToPointF());
            _matrix.TransformPoints(physical);
            return Array.ConvertAll(physical, p => new AnnPoint(p.X, p.Y));
        }
    }
}
