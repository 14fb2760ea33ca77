/*
 * Converts a freehand pen stroke's points into a polyline annotation using its PenWidth in pixels.
 * Its Bind differs from HighlighterAnn's only in using a fully opaque pen color.
 */
using System.Drawing;
using Leadtools.Annotations;
using NetManager;

namespace DalvaZo
{
   /// <summary>
   /// Summary description for PenAnn.
   /// </summary>
   public class PenAnn : PenAnnotation, IAnnTool
   {
      public bool Bind(ref AnnContainer container)
      {
         AnnPolylineObject lineObj = new AnnPolylineObject();

         foreach (System.Drawing.Point point in Points)
         {
            lineObj.Points.Add(new AnnPoint(point));
         }

         lineObj.Pen = new AnnPen(System.Drawing.Color.FromArgb(255, Color), new AnnLength(this.PenWidth, AnnUnit.Pixel));

         container.Objects.Add(lineObj);

         return true;
      }
   }
}
