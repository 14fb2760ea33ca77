/*
 * Builds a numbered marker as one group annotation. The group holds a filled seven-vertex polygon
 * anchored at Ancor and a text label showing Num, placed below and to the right of the shape.
 * Adding both parts through a single AnnGroupObject puts them into the container as one object.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
   /// <summary>
   /// Summary description for MarkerAnno.
   /// </summary>
   public class MarkerAnno : MarkerAnnotation, IAnnTool
   {

      public bool Bind(ref AnnContainer container)
      {
         AnnPolygonObject markerObj = new AnnPolygonObject();
         int x = this.Ancor.X;
         int y = this.Ancor.Y;
         // Every vertex is offset from the anchor in pixels, with the anchor itself as the first
         // vertex. Example: Ancor (100,50) puts the second vertex at (116,56).
         markerObj.Points.Add(new AnnPoint(x, y, AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint(16 + x, 6 + y, AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint(11 + x, (float)(8.5 + y), AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint(16 + x, (float)(12.5 + y), AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint((float)(12.5 + x), 16 + y, AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint((float)(7.5 + x), 11 + y, AnnUnit.Pixel));
         markerObj.Points.Add(new AnnPoint(5 + x, 16 + y, AnnUnit.Pixel));
         // The outline is fully opaque and the fill uses alpha 155, so the image shows through the
         // fill.
         markerObj.Pen = new AnnPen(System.Drawing.Color.FromArgb(255, Color), new AnnLength(1f, AnnUnit.Pixel));
         markerObj.Brush = new AnnSolidBrush(System.Drawing.Color.FromArgb(155, Color));
         markerObj.FillMode = FillMode.Alternate;
         markerObj.Closed = true;

         AnnTextObject markerText = new AnnTextObject();
         markerText.Pen = null;
         markerText.Text = this.Num.ToString();
         markerText.TextColor = System.Drawing.Color.FromArgb(255, Color);
         markerText.Brush = null;
         markerText.Font = new AnnFont(this.Font.FontFamily, new AnnLength(this.Font.Size, AnnUnit.Pixel), this.Font.Style);
         markerText.EdgeMargin = AnnLength.Empty;
         markerText.Alignment = StringAlignment.Near;
         markerText.LineAlignment = StringAlignment.Near;
         markerText.TextRotate = AnnTextRotate.None;
         // The label box starts at x+13.5, y+15 and is 25 by 50 pixels, just right of the lowest
         // vertices at y+16.
         markerText.Bounds = new AnnRectangle((float)(x + 13.5), y + 15, 25, 50, AnnUnit.Pixel);

         AnnGroupObject markerGroup = new AnnGroupObject();
         markerGroup.Objects.Add(markerObj);
         markerGroup.Objects.Add(markerText);

         container.Objects.Add(markerGroup);
         return true;
      }
   }
}
