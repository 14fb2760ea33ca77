// Example of the DalvaZo library: shows the image named on the command line in a viewer, with
// the markings of the .soa file beside it bound for editing by SoAnnManager.
//   usage: DalvaZoViewer.exe <image>
using System;
using System.Windows.Forms;
using DalvaZo;
using Leadtools.Codecs;
using Leadtools.WinForms;

namespace DalvaZoViewer
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var form = new Form { Text = "DalvaZo - " + args[0], ClientSize = new System.Drawing.Size(640, 480) };
            var viewer = new RasterImageViewer { Dock = DockStyle.Fill };
            form.Controls.Add(viewer);
            RasterCodecs.Startup();
            viewer.Image = new RasterCodecs().Load(args[0]);
            new SoAnnManager().Bind(ref viewer, new cDoc { ABSLocation = args[0] }.ABSAnnLocation);
            Application.Run(form);
        }
    }
}
