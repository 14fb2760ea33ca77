/*
 * Converts an oval tool record into an unfilled ellipse annotation whose bounding box is derived
 * from Ancor and EndPt in the way chosen by Mode.
 */
using System;
using System.Drawing;
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
   /// <summary>
   /// Summary description for OvalAnn.
   /// </summary>
   public class OvalAnn : OvalAnnotation, IAnnTool
   {
		public bool Bind(ref AnnContainer container)
		{
         int nAncorX = 0;
         int nAncorY = 0;
         int nWidth = 0;
         int nHeight = 0;
 
         int ancorX = this.Ancor.X;
         int ancorY = this.Ancor.Y;
         int endX = this.EndPt.X;
         int endY = this.EndPt.Y;

         double radius;
         double x;
         double y;
         // Any Mode other than 0, 1 or 2 leaves all four values at 0, giving an empty box at the
         // origin.
         switch (this.Mode)
         {
         // The two points are the ends of a diameter, giving a circle centered on their midpoint.
         // Example: Ancor (0,0) and EndPt (6,8) give radius 5, midpoint (3,4) and the box (-2,-1,
         // 10, 10).
         case 0:
            x = endX - ancorX;
            y = endY - ancorY;
            radius = Math.Sqrt(x * x + y * y) / 2;

            double midX = (endX + ancorX) / 2.0;
            double midY = (endY + ancorY) / 2.0;

            nAncorX = (int)(midX - radius);
            nAncorY = (int)(midY - radius);
            nWidth = (int)(midX + radius) - nAncorX;
            nHeight = (int)(midY + radius) - nAncorY;
            break;
         // The radius is half the point distance, and the box runs from Ancor minus the radius to
         // EndPt plus the radius. Example: (0,0) and (6,8) give the box (-5,-5, 16, 18).
         case 1:
            x = ancorX - endX;
            y = ancorY - endY;
            radius = Math.Sqrt(x * x + y * y) / 2;

            nAncorX = ancorX - (int)radius;
            nAncorY = ancorY - (int)radius;
            nWidth = endX + (int)radius - nAncorX;
            nHeight = endY + (int)radius - nAncorY;
            break;
         // EndPt is used directly as the width and height, not as a corner.
         case 2:
            nAncorX = this.Ancor.X;
            nAncorY = this.Ancor.Y;
            nWidth = this.EndPt.X;
            nHeight = this.EndPt.Y;
            break;
         }

         AnnEllipseObject ellipse = new AnnEllipseObject();
         ellipse.Pen = new AnnPen(System.Drawing.Color.FromArgb(255, Color), new AnnLength(this.PenWidth, AnnUnit.Pixel));
         ellipse.Brush = null;
         ellipse.Bounds = new AnnRectangle(nAncorX, nAncorY, nWidth, nHeight, AnnUnit.Pixel);

         container.Objects.Add(ellipse);
         return true;
		}
   }
}
