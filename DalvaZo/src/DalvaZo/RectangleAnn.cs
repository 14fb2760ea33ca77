/*
 * Turns a RectangleAnnotation's two-point selection into an unfilled AnnRectangleObject and adds
 * it to the container.
 */
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
    public class RectangleAnn : RectangleAnnotation,  IAnnTool
    {                     
        public bool Bind(ref AnnContainer container)
        {
            AnnRectangleObject annRect = new AnnRectangleObject();
            // FromArgb with 255 forces full opacity whatever the alpha in Color, and PenWidth is
            // read as pixels.
            annRect.Pen = new AnnPen(System.Drawing.Color.FromArgb(255, Color), new AnnLength(PenWidth, AnnUnit.Pixel));
            annRect.Brush = null;
            System.Drawing.Point outer0 = SelectionArea[0];
            System.Drawing.Point outer1 = SelectionArea[1];

            // Width and height are the second point minus the first, so (10, 20) and (50, 80) give
            // 40 by 60 pixels.
            annRect.Bounds = new AnnRectangle(outer0.X, outer0.Y, outer1.X - outer0.X, outer1.Y - outer0.Y, AnnUnit.Pixel);

            container.Objects.Add(annRect);
            return true;
        }
    }
}
