/*
 * Converts a highlighter stroke's points into a polyline annotation whose pen uses the stroke's
 * color at alpha 100 of 255 and its PenWidth in pixels, so it draws semi-transparent.
 */
using System.Drawing;
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
   public class HighlighterAnn : HighlighterAnnotation, IAnnTool
   {
      public bool Bind(ref AnnContainer container)
      {
         AnnPolylineObject lineObj = new AnnPolylineObject();

         foreach (System.Drawing.Point point in Points)
         {
            lineObj.Points.Add(new AnnPoint(point));
         }

         lineObj.Pen = new AnnPen(System.Drawing.Color.FromArgb(100, Color), new AnnLength(this.PenWidth, AnnUnit.Pixel));

         container.Objects.Add(lineObj);

         return true;
      }
   }
}
