/*
 * Builds a closed, unfilled polygon from the stored points, colour and pen width, and adds it to
 * the container the caller passes in.
 */
using NetManager;
using System.Drawing;

namespace DalvaZo
{
    /// <summary>
    /// Draws an outline-only polygon, using the stored pen width in pixels.
    /// </summary>
    public class PolygonAnn : PolygonAnnotation, IAnnTool
    {
        public bool Bind(ref Leadtools.Annotations.AnnContainer container)
        {
            Leadtools.Annotations.AnnPolygonObject polygon = new Leadtools.Annotations.AnnPolygonObject();
            foreach (System.Drawing.Point point in Points)
            {
                polygon.Points.Add(new Leadtools.Annotations.AnnPoint(point));
            }
            // Alpha is forced to 255, so the outline is always opaque.
            polygon.Pen = new Leadtools.Annotations.AnnPen(Color.FromArgb(255, Color), new Leadtools.Annotations.AnnLength(PenWidth, Leadtools.Annotations.AnnUnit.Pixel));
            // A null brush leaves the inside unfilled, so only the outline is drawn.
            polygon.Brush = null;
            polygon.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            // Closed joins the last point back to the first.
            polygon.Closed = true;
            container.Objects.Add(polygon);
            return true;
        }

        
    }
}
