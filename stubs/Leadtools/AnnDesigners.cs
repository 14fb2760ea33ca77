// Stand-in of the LEADTOOLS annotation designers and control points, with only the members that
// this project calls. They are plain: they keep what they are given, start and end, give their
// control point locations and hit-test a control point; they move nothing on the mouse.
using System.Drawing;
using System.Windows.Forms;

namespace Leadtools.Annotations
{
    public abstract class AnnDesigner
    {
        public Control Owner { get; set; }
        public AnnContainer Container { get; set; }

        public virtual bool MouseDown(MouseEventArgs e)
        {
            return false;
        }

        public virtual bool MouseMove(MouseEventArgs e)
        {
            return false;
        }

        public virtual bool MouseUp(MouseEventArgs e)
        {
            return false;
        }
    }

    public class AnnDrawDesigner : AnnDesigner
    {
    }

    public class AnnEditDesigner : AnnDesigner
    {
        private RasterCollection<AnnControlPoint> _controlPoints;

        public AnnObject EditObject { get; set; }
        public bool HasStarted { get; private set; }
        public bool ClipCursor { get; set; }
        public int HitTestBuffer { get; set; }
        public int ControlPointsHitTestBuffer { get; set; }
        public Keys RotateModifierKey { get; set; }
        public bool MaintainAspectRatio { get; set; }
        public object HitTestObject { get; set; }
        public bool UseRotateControlPoints { get; set; }
        public AnnControlPoint RotateCenterControlPoint { get; set; }
        public AnnControlPoint RotateGripperControlPoint { get; set; }
        public AnnPen RotateLinePen { get; set; }

        /// <summary>
        /// One slot for each control point, ControlPointCount in all.
        /// </summary>
        public RasterCollection<AnnControlPoint> ControlPoints
        {
            get
            {
                if (_controlPoints == null)
                {
                    _controlPoints = new RasterCollection<AnnControlPoint>();
                    for (int i = 0; i < ControlPointCount; i++)
                        _controlPoints.Add(null);
                }
                return _controlPoints;
            }
        }

        public virtual int ControlPointCount
        {
            get { return 4; }
        }

        public AnnPoint RotateCenterControlPointLocation
        {
            get { return EditObject.RotateCenter; }
        }

        public AnnPoint RotateGripperControlPointLocation
        {
            get { return EditObject.RotateGripper; }
        }

        /// <summary>
        /// The edited object's area with room for the control points around it.
        /// </summary>
        public Rectangle EditObjectInvalidRectangle
        {
            get
            {
                Rectangle rect = EditObject.InvalidRectangle;
                rect.Inflate(ControlPointsHitTestBuffer + 5, ControlPointsHitTestBuffer + 5);
                return rect;
            }
        }

        public void Start()
        {
            HasStarted = true;
            if (Owner != null)
                Owner.Invalidate();
        }

        public void End()
        {
            HasStarted = false;
            if (Owner != null)
                Owner.Invalidate();
        }

        /// <summary>
        /// The corners of the edited object's area, clockwise from the top left.
        /// </summary>
        public virtual AnnPoint[] GetControlPointsLocation()
        {
            Rectangle r = EditObject.InvalidRectangle;
            return new[] { new AnnPoint(r.Left, r.Top), new AnnPoint(r.Right, r.Top),
                           new AnnPoint(r.Right, r.Bottom), new AnnPoint(r.Left, r.Bottom) };
        }

        protected virtual void MoveControlPoint(int controlPointIndex, AnnPoint pt)
        {
        }
    }

    public class AnnNewGroupEditDesigner : AnnEditDesigner
    {
    }

    public class AnnPolylineEditDesigner : AnnEditDesigner
    {
    }

    public class AnnRectangleEditDesigner : AnnEditDesigner
    {
    }

    public class AnnLineEditDesigner : AnnEditDesigner
    {
    }

    public class AnnControlPoint
    {
        public AnnSize Size { get; set; }
        public AnnPen Pen { get; set; }
        public AnnBrush Brush { get; set; }

        /// <summary>
        /// True when testPoint lies in the control point's square at location, grown by buffer.
        /// </summary>
        public bool HitTest(AnnPoint testPoint, AnnPoint location, AnnUnitConverter converter, int buffer)
        {
            RectangleF square = new RectangleF(location.X - Size.Width / 2, location.Y - Size.Height / 2, Size.Width, Size.Height);
            square.Inflate(buffer, buffer);
            return square.Contains(testPoint.ToPointF());
        }
    }

    public class AnnRectangleControlPoint : AnnControlPoint
    {
    }

    public class AnnEllipseControlPoint : AnnRectangleControlPoint
    {
    }

    public class AnnDottedEllipseControlPoint : AnnRectangleControlPoint
    {
    }
}
