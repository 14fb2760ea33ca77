/*
 * Turns the image file named by a cDoc into a System.Drawing image, optionally with its
 * annotations painted on. The constructor unlocks LEADTOOLS and starts the codecs, and the
 * finalizer shuts them down. Open loads the file, re-encodes it as a 24-bit JPEG in the Temp
 * folder, and reads that JPEG back as a GDI+ image. When asked, it then lets SoAnnManager bind the
 * document's annotations into a container that is drawn onto the image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace DalvaZo
{
    public class Document
    {
 
        private cDoc mvar_Doc;
        public Document(cDoc Doc)
        {
            Leadtools.Unlock.UnlockSupport.Unlock(false); 
            Leadtools.Codecs.RasterCodecs.Startup();
            mvar_Doc = Doc;

        }
        ~Document()
        {
            Leadtools.Codecs.RasterCodecs.Shutdown();
        }

        public System.Drawing.Image Open(bool WithAnn)
        {
            try
            {
                SoAnnManager soAnnManager = new SoAnnManager();
                Leadtools.Codecs.RasterCodecs _codecs = new Leadtools.Codecs.RasterCodecs();
                Leadtools.RasterImage img = _codecs.Load(mvar_Doc.ABSLocation);
                string path = System.Environment.GetEnvironmentVariable("Temp");
                _codecs.Save(img, path + @"\tempImg", Leadtools.RasterImageFormat.Jpeg, 24);
                // The bytes are read into a MemoryStream so the returned image is not tied to the
                // temp file on disk.
                System.Drawing.Image result = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path + @"\tempImg")));
                img.Dispose();
                if (WithAnn)
                {
                    Leadtools.Annotations.AnnContainer imageContainer = new Leadtools.Annotations.AnnContainer();
                    // The container bounds equal the decoded image in pixels, so annotation pixel
                    // coordinates land directly on the bitmap.
                    imageContainer.Bounds = new Leadtools.Annotations.AnnRectangle(0, 0,
                        result.Width, result.Height, Leadtools.Annotations.AnnUnit.Pixel);
                    using (Graphics graphics = Graphics.FromImage(result))
                    {
                        imageContainer.UnitConverter = new Leadtools.Annotations.AnnUnitConverter(graphics.DpiX, graphics.DpiY);

                        soAnnManager.Bind(ref imageContainer, mvar_Doc);
                        imageContainer.Draw(graphics);
                    }
                }
                return result;
                
            }
            catch (System.Exception)
            {
                // Any failure while loading, converting or drawing gives null instead of an
                // exception, so callers must check for null.
                return null;
            }        
        }
    }
}
