// Stand-in of the LEADTOOLS annotation objects and container, with only the members that this
// project calls. Each object gives its outline as a GDI+ path; the container draws the objects
// with their pens, brushes and fonts and hit-tests them on that outline.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Leadtools.Annotations
{
    public class AnnObjectCollection : RasterCollection<AnnObject>
    {
        private readonly AnnContainer _owner;

        internal AnnObjectCollection(AnnContainer owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, AnnObject item)
        {
            if (_owner != null)
                item.Container = _owner;
            base.InsertItem(index, item);
        }
    }

    public class AnnContainer
    {
        public AnnContainer()
        {
            Objects = new AnnObjectCollection(this);
            Transform = new Matrix();
        }

        public AnnObjectCollection Objects { get; private set; }
        public AnnRectangle Bounds { get; set; }
        public AnnUnitConverter UnitConverter { get; set; }
        public Matrix Transform { get; set; }

        public void Draw(Graphics graphics)
        {
            GraphicsState state = graphics.Save();
            graphics.MultiplyTransform(Transform);
            foreach (AnnObject obj in Objects)
            {
                if (obj.Visible)
                    obj.Draw(graphics);
            }
            graphics.Restore(state);
        }

        /// <summary>
        /// Returns the topmost visible object within buffer pixels of the point, or null.
        /// </summary>
        public AnnObject HitTest(AnnPoint point, int buffer)
        {
            PointF[] logical = { point.ToPointF() };
            using (Matrix inverse = Transform.Clone())
            {
                inverse.Invert();
                inverse.TransformPoints(logical);
            }
            for (int i = Objects.Count - 1; i >= 0; i--)
            {
                AnnObject obj = Objects[i];
                if (obj.Visible && obj.HitTest(new AnnPoint(logical[0].X, logical[0].Y), buffer) != null)
                    return obj;
            }
            return null;
        }
    }

    [Serializable]
    public abstract class AnnObject : ISerializable, ICloneable, IDisposable
    {
        private AnnPoint _rotateCenter;
        private AnnPoint _rotateGripper;
        private bool _rotatePointsSet;

        protected AnnObject(bool supportsPen, bool supportsBrush, bool supportsFont)
        {
            SupportsPen = supportsPen;
            SupportsBrush = supportsBrush;
            Visible = true;
            GripperDistance = 20;
        }

        /// <summary>
        /// The serialized data in info is ignored, so a deserialized object gets only the
        /// constructor defaults, unlike LEADTOOLS, whose objects restore their stored properties.
        /// </summary>
        protected AnnObject(SerializationInfo info, StreamingContext context) : this(true, true, false)
        {
        }

        internal AnnContainer Container { get; set; }
        public bool SupportsPen { get; private set; }
        public bool SupportsBrush { get; private set; }
        public AnnPen Pen { get; set; }
        public AnnBrush Brush { get; set; }
        public bool Visible { get; set; }
        public bool IsLocked { get; set; }
        public float GripperDistance { get; set; }

        public AnnUnitConverter UnitConverter
        {
            get { return Container == null ? null : Container.UnitConverter; }
        }

        public AnnPoint RotateCenter
        {
            get
            {
                if (!_rotatePointsSet)
                    ResetRotatePoints();
                return _rotateCenter;
            }
            set
            {
                _rotateCenter = value;
                _rotatePointsSet = true;
            }
        }

        public AnnPoint RotateGripper
        {
            get
            {
                if (!_rotatePointsSet)
                    ResetRotatePoints();
                return _rotateGripper;
            }
            set
            {
                _rotateGripper = value;
                _rotatePointsSet = true;
            }
        }

        /// <summary>
        /// The matrix from the object's coordinates to the viewer's; the caller disposes it.
        /// </summary>
        public Matrix PhysicalTransform
        {
            get { return Container == null ? new Matrix() : Container.Transform.Clone(); }
        }

        /// <summary>
        /// The pixels the object covers on the page, its pen width included.
        /// </summary>
        public Rectangle InvalidRectangle
        {
            get
            {
                using (GraphicsPath path = GetGraphicsPath(AnnGetGraphicsPathMode.Draw))
                {
                    RectangleF bounds = path.GetBounds();
                    float margin = (Pen == null ? 0 : Pen.Width.Value / 2) + 1;
                    bounds.Inflate(margin, margin);
                    return AnnUtils.GetBoundingRectangle(bounds);
                }
            }
        }

        public abstract GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode);

        /// <summary>
        /// Puts the rotate centre in the middle of the object and the gripper GripperDistance above
        /// its top.
        /// </summary>
        public virtual void ResetRotatePoints()
        {
            using (GraphicsPath path = GetGraphicsPath(AnnGetGraphicsPathMode.Draw))
            {
                RectangleF bounds = path.GetBounds();
                RotateCenter = new AnnPoint(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
                RotateGripper = new AnnPoint(RotateCenter.X, bounds.Top - GripperDistance);
            }
        }

        /// <summary>
        /// Returns "Body" when the point lies within buffer pixels of the outline, or inside a
        /// filled shape; otherwise null.
        /// </summary>
        public virtual object HitTest(AnnPoint point, int buffer)
        {
            using (GraphicsPath path = GetGraphicsPath(AnnGetGraphicsPathMode.HitTest))
            using (Pen pen = new Pen(Color.Black, (Pen == null ? 1 : Pen.Width.Value) + 2 * buffer))
            {
                PointF p = point.ToPointF();
                if (path.IsOutlineVisible(p, pen) || (SupportsBrush && Brush != null && path.IsVisible(p)))
                    return "Body";
            }
            return null;
        }

        internal virtual void Draw(Graphics graphics)
        {
            using (GraphicsPath path = GetGraphicsPath(AnnGetGraphicsPathMode.Draw))
            {
                if (SupportsBrush && Brush != null)
                {
                    using (Brush brush = Brush.Create())
                        graphics.FillPath(brush, path);
                }
                if (SupportsPen && Pen != null)
                {
                    using (Pen pen = Pen.Create())
                        graphics.DrawPath(pen, path);
                }
            }
        }

        public virtual object Clone()
        {
            AnnObject clone = Create();
            clone.Pen = Pen;
            clone.Brush = Brush;
            clone.Visible = Visible;
            clone.IsLocked = IsLocked;
            return clone;
        }

        protected virtual AnnObject Create()
        {
            return (AnnObject)MemberwiseClone();
        }

        /// <summary>
        /// Empty body: nothing is written on serialization here, whereas LEADTOOLS' objects store
        /// their properties.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public void Dispose()
        {
            Container = null;
        }
    }

    public class AnnLineObject : AnnObject
    {
        public AnnLineObject() : base(true, false, false)
        {
        }

        public AnnPoint StartPoint { get; set; }
        public AnnPoint EndPoint { get; set; }

        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(StartPoint.ToPointF(), EndPoint.ToPointF());
            return path;
        }
    }

    public class AnnPolylineObject : AnnObject
    {
        public AnnPolylineObject() : this(false)
        {
        }

        protected AnnPolylineObject(bool supportsBrush) : base(true, supportsBrush, false)
        {
            Points = new RasterCollection<AnnPoint>();
        }

        public RasterCollection<AnnPoint> Points { get; private set; }

        protected PointF[] GetPointsF()
        {
            PointF[] points = new PointF[Points.Count];
            for (int i = 0; i < points.Length; i++)
                points[i] = Points[i].ToPointF();
            return points;
        }

        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = new GraphicsPath();
            if (Points.Count > 1)
                path.AddLines(GetPointsF());
            return path;
        }
    }

    public class AnnPolygonObject : AnnPolylineObject
    {
        public AnnPolygonObject() : base(true)
        {
        }

        public FillMode FillMode { get; set; }
        public bool Closed { get; set; }

        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = base.GetGraphicsPath(mode);
            path.FillMode = FillMode;
            if (Closed && Points.Count > 2)
                path.CloseFigure();
            return path;
        }
    }

    public class AnnRectangleObject : AnnObject
    {
        public AnnRectangleObject() : base(true, true, false)
        {
        }

        public AnnRectangle Bounds { get; set; }

        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(Bounds.ToRectangleF());
            return path;
        }
    }

    public class AnnEllipseObject : AnnRectangleObject
    {
        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(Bounds.ToRectangleF());
            return path;
        }
    }

    /// <summary>
    /// Text in its bounds, with an optional border (pen) and background (brush).
    /// </summary>
    public class AnnTextObject : AnnRectangleObject
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public AnnFont Font { get; set; }
        public AnnLength EdgeMargin { get; set; }
        public StringAlignment Alignment { get; set; }
        public StringAlignment LineAlignment { get; set; }
        public AnnTextRotate TextRotate { get; set; }

        public override object HitTest(AnnPoint point, int buffer)
        {
            RectangleF bounds = Bounds.ToRectangleF();
            bounds.Inflate(buffer, buffer);
            return bounds.Contains(point.ToPointF()) ? "Body" : null;
        }

        internal override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            RectangleF bounds = Bounds.ToRectangleF();
            bounds.Inflate(-EdgeMargin.Value, -EdgeMargin.Value);
            using (Font font = Font.Create())
            using (SolidBrush brush = new SolidBrush(TextColor))
            using (StringFormat format = new StringFormat { Alignment = Alignment, LineAlignment = LineAlignment })
            {
                // TextRotate is never applied in this stub, so the text is always drawn unrotated,
                // unlike LEADTOOLS, which turns the text by that setting.
                graphics.DrawString(Text, font, brush, bounds, format);
            }
        }
    }

    public class AnnGroupObject : AnnObject
    {
        public AnnGroupObject() : base(false, false, false)
        {
            Objects = new AnnObjectCollection(null);
        }

        public AnnObjectCollection Objects { get; private set; }

        /// <summary>
        /// A temporary group only holds a selection; it is ungrouped when the selection ends.
        /// </summary>
        public bool Temporary { get; set; }
        public AnnPen FrameBackPen { get; set; }
        public AnnPen FrameForePen { get; set; }
        public AnnPen ObjectPen { get; set; }

        /// <summary>
        /// Moves the members into the container that holds the group, leaving the group empty.
        /// </summary>
        public void Ungroup()
        {
            while (Objects.Count > 0)
            {
                AnnObject obj = Objects[0];
                Objects.RemoveAt(0);
                if (Container != null)
                    Container.Objects.Add(obj);
            }
        }

        public override GraphicsPath GetGraphicsPath(AnnGetGraphicsPathMode mode)
        {
            GraphicsPath path = new GraphicsPath();
            foreach (AnnObject obj in Objects)
            {
                using (GraphicsPath member = obj.GetGraphicsPath(mode))
                    path.AddPath(member, false);
            }
            return path;
        }

        public override object HitTest(AnnPoint point, int buffer)
        {
            foreach (AnnObject obj in Objects)
            {
                if (obj.Visible && obj.HitTest(point, buffer) != null)
                    return "Body";
            }
            return null;
        }

        internal override void Draw(Graphics graphics)
        {
            foreach (AnnObject obj in Objects)
            {
                if (obj.Visible)
                    obj.Draw(graphics);
            }
        }
    }
}
