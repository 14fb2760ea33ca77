/*
 * Lets an editor show and drag the three points of an AnnNumPointerObject.
 * GetControlPointsLocation returns the points in the order first, second, third. MoveControlPoint
 * uses the same index to choose which point to replace, so the two methods must keep that order.
 * ControlPointCount reports three.
 */
using Leadtools;
using Leadtools.Annotations;

namespace DalvaZo
{
    public class AnnNumPointerEditDesigner : AnnEditDesigner
    {
        public override AnnPoint[] GetControlPointsLocation()
        {
            AnnNumPointerObject annObj = EditObject as AnnNumPointerObject;

            AnnPoint[] pts = new AnnPoint[3];

            pts[0] = annObj.FirstPoint;
            pts[1] = annObj.SecondPoint;
            pts[2] = annObj.ThirdPoint;

            return pts;
        }

        protected override void MoveControlPoint(int controlPointIndex, AnnPoint pt)
        {
            AnnNumPointerObject annObj = EditObject as AnnNumPointerObject;

            // An index outside 0 to 2 matches no case and leaves the object unchanged.
            switch (controlPointIndex)
            {
                case 0:
                    // The dragged point is converted through the container's unit converter into
                    // the unit the stored point already uses, so the object keeps its unit.
                    annObj.FirstPoint = pt.ConvertTo(Container.UnitConverter, annObj.FirstPoint.Unit);
                    break;

                case 1:
                    annObj.SecondPoint = pt.ConvertTo(Container.UnitConverter, annObj.SecondPoint.Unit);
                    break;
                case 2:
                    annObj.ThirdPoint = pt.ConvertTo(Container.UnitConverter, annObj.ThirdPoint.Unit);
                    break;

            }
        }

        public override int ControlPointCount
        {
            get
            {
                return 3;
            }
        }

    }
}
