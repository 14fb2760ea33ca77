/*
 * Gives an editor the handles for an ellipse annotation. There are two of them, at the top-left
 * and bottom-right corners of its bounds, and the count it reports is two to match.
 */
using Leadtools;
using Leadtools.Annotations;

namespace DalvaZo
{
    class AnnEllipseEditDesigner : AnnEditDesigner
    {
        public override AnnPoint[] GetControlPointsLocation()
        {
            AnnEllipseObject annObj = EditObject as AnnEllipseObject;

            AnnPoint[] pts = new AnnPoint[2];

            pts[0] = annObj.Bounds.Location;
            // The far corner adds the bounds' width and height to their location, so bounds at
            // (10, 20) sized 30 by 40 give (40, 60).
            pts[1] = new AnnPoint(annObj.Bounds.Location.X + annObj.Bounds.Size.Width,
                                  annObj.Bounds.Location.Y + annObj.Bounds.Size.Height);

            return pts;
        }

        protected override void MoveControlPoint(int controlPointIndex, AnnPoint pt)
        {
        }

        /// <summary>
        /// One control point for each corner that GetControlPointsLocation gives.
        /// </summary>
        public override int ControlPointCount
        {
            get
            {
                return 2;
            }
        }

    }
}
