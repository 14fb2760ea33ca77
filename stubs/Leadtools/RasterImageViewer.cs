// Stand-in of the LEADTOOLS WinForms image viewer: a control that shows its image at (0,0),
// unscaled, then raises PostImagePaint, and raises TransformChanged when its transform changes.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Leadtools.WinForms
{
    public class RasterImageViewer : Control
    {
        private RasterImage _image;
        private Matrix _transform = new Matrix();

        public event PaintEventHandler PostImagePaint;
        public event EventHandler TransformChanged;

        public RasterImageViewer()
        {
            DoubleBuffered = true;
        }

        public RasterImage Image
        {
            get { return _image; }
            set
            {
                _image = value;
                Invalidate();
            }
        }

        public Size ImageSize
        {
            get { return _image == null ? Size.Empty : _image.Bitmap.Size; }
        }

        public Matrix Transform
        {
            get { return _transform; }
            set
            {
                _transform = value;
                TransformChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image == null)
                return;
            GraphicsState state = e.Graphics.Save();
            e.Graphics.MultiplyTransform(_transform);
            e.Graphics.DrawImage(_image.Bitmap, 0, 0, _image.Bitmap.Width, _image.Bitmap.Height);
            e.Graphics.Restore(state);
            PostImagePaint?.Invoke(this, e);
        }
    }
}
