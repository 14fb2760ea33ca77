/*
 * Turns a measuring line into two container objects: a line from Ancor to EndPt and a text label
 * giving its length in millimetres. The length comes from the resolution and magnification of the
 * AnnDocument passed to the constructor.
 */
using System;
using System.Drawing;
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
   /// <summary>
   /// Summary description for MeasuringLineAnn.
   /// </summary>
   public class MeasuringLineAnn : MeasuringLineAnnotation, IAnnTool
   {
      /// <summary>
      /// Source of the pixels-per-mm values and the magnification used to compute the length label.
      /// </summary>
      private AnnDocument aDoc;
      public MeasuringLineAnn(AnnDocument aDoc): base()
      {
         this.aDoc = aDoc;
      }

      public bool Bind(ref AnnContainer container)
      {
         AnnLineObject lineObj = new AnnLineObject();
         lineObj.Pen = new AnnPen(System.Drawing.Color.FromArgb(255, Color), new AnnLength(1f, AnnUnit.Pixel));
         lineObj.StartPoint = new AnnPoint(this.Ancor);
         lineObj.EndPoint = new AnnPoint(this.EndPt);

         double mmdist = CalculateMMDistance(aDoc, this.Ancor, this.EndPt);
         AnnTextObject lenghtText = new AnnTextObject();
         lenghtText.Pen = null;
         // The text shows at most three decimals. Example: 12.3456 becomes "12.346 mm", and 0
         // becomes "0 mm".
         lenghtText.Text = mmdist.ToString("###0.###") + " mm";
         lenghtText.TextColor = System.Drawing.Color.FromArgb(255, Color);
         lenghtText.Brush = null;
         lenghtText.Font = new AnnFont(this.Font.FontFamily, new AnnLength(this.Font.Size, AnnUnit.Pixel), this.Font.Style);
         lenghtText.EdgeMargin = AnnLength.Empty;
         lenghtText.Alignment = StringAlignment.Near;
         lenghtText.LineAlignment = StringAlignment.Near;
         lenghtText.TextRotate = AnnTextRotate.None;
         // The label box starts 7 pixels right of and below EndPt and takes the container's full
         // width and height.
         lenghtText.Bounds = new AnnRectangle(this.EndPt.X + 7, this.EndPt.Y + 7, container.Bounds.Width, container.Bounds.Height, AnnUnit.Pixel);

         container.Objects.Add(lineObj);
         container.Objects.Add(lenghtText);
         return true;
      }

      /// <summary>
      /// Multiplies each axis's pixels per mm by Mag_power, converts the x and y offsets to mm and
      /// returns their Euclidean length. Example: p1 (0,0), p2 (30,40), 5 pixels per mm on both
      /// axes and Mag_power 2 give 10 pixels per mm, offsets of -3 and -4 mm, and a result of 5 mm.
      /// </summary>
      private double CalculateMMDistance(AnnDocument annDoc, System.Drawing.Point p1, System.Drawing.Point p2)
      {
         double PixelsXPerMM = annDoc.PixelsXPerMM * annDoc.Mag_power;
         double PixelsYPerMM = annDoc.PixelsYPerMM * annDoc.Mag_power;
         // A zero scale on either axis would divide by zero, so the distance is reported as 0.
         if (PixelsXPerMM == 0 || PixelsYPerMM == 0)
         {
            return 0;
         }
         double _x = (p1.X - p2.X) / PixelsXPerMM;
         double _y = (p1.Y - p2.Y) / PixelsYPerMM;

         double result = _x * _x + _y * _y;
         if (result < 0)
         {
            result = 0;
         }
         return Math.Sqrt(result);
      }
   }
}
