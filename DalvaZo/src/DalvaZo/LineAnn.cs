/*
 * Turns a stored line annotation into a Leadtools line object: Bind copies its color, pen width
 * and two end points, then adds it to the container.
 */
using System.Drawing;
using System.Windows.Forms;
using Leadtools;
using Leadtools.Annotations;
using SodStream;

namespace DalvaZo
{
	public class LineAnn : NetManager.LineAnnotation, IAnnTool
    {
		#region IAnnTool Members

		public bool Bind(ref AnnContainer container)
		{
            AnnLineObject ann_line_object = new AnnLineObject();

            // Alpha is forced to 255, so the pen is always opaque.
            ann_line_object.Pen = new AnnPen(Color.FromArgb(255, Color), new AnnLength(PenWidth, AnnUnit.Pixel));
            
			ann_line_object.StartPoint = new AnnPoint(Ancor);
            ann_line_object.EndPoint = new AnnPoint(EndPt);

            container.Objects.Add(ann_line_object);
            return true;
		}
		#endregion
	}
}
