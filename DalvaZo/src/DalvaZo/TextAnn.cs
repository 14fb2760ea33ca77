/*
 * Turns a TextAnnotation into an AnnTextObject and adds it to the container. The object has no
 * pen, brush or margin, no rotation, top-left alignment, and fully opaque text in the annotation's
 * colour.
 */
using NetManager;
using Leadtools.Annotations;

namespace DalvaZo
{
    public class TextAnn : TextAnnotation, IAnnTool
    {
        public bool Bind(ref AnnContainer container)
        {
            AnnTextObject annText = new AnnTextObject();

            annText.Pen = null;
            annText.Text = TextString;
            annText.TextColor = System.Drawing.Color.FromArgb(255, Color);
            annText.Brush = null;

            // Font.Size is taken as pixels, whatever unit the source font uses.
            annText.Font = new AnnFont(Font.FontFamily, new AnnLength(Font.Size, AnnUnit.Pixel), Font.Style);

            annText.EdgeMargin = AnnLength.Empty;
            annText.Alignment = System.Drawing.StringAlignment.Near;
            annText.LineAlignment = System.Drawing.StringAlignment.Near;
            annText.TextRotate = AnnTextRotate.Rotate0;

            // The box starts at Ancor but takes the container's full width and height, not the
            // size of the text.
            annText.Bounds = new AnnRectangle(Ancor.X, Ancor.Y, container.Bounds.Width, container.Bounds.Height, AnnUnit.Pixel);

            container.Objects.Add(annText);
            return true;
        }
    }
}
