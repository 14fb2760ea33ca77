/*
 * Drives SoAnnManager on a real RasterImageViewer by sending mouse events through Control's
 * protected handlers. It then checks selection, deletion and the CanSelectAll and CanDelete flags,
 * and which ContextMenuAnn items stay visible. BindViewer reuses RenderTests.MarkedImage, so the
 * viewer starts with the two markings from the .soa.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalvaZo;
using Leadtools.Annotations;
using Leadtools.Codecs;
using Leadtools.WinForms;
using Xunit;

namespace Tests
{
    public class ViewerTests
    {
        /// <summary>
        /// A viewer showing a marked image (a red line along y = 50 and a blue rectangle), with
        /// SoAnnManager bound to it and to the image's .soa.
        /// </summary>
        private static SoAnnManager BindViewer(out RasterImageViewer viewer)
        {
            string image = RenderTests.MarkedImage("viewer");
            viewer = new RasterImageViewer { Image = new RasterCodecs().Load(image), Size = new System.Drawing.Size(200, 150) };
            var manager = new SoAnnManager();
            manager.Bind(ref viewer, Path.ChangeExtension(image, ".soa"));
            return manager;
        }

        private static void Click(RasterImageViewer viewer, int x, int y, string mouseEvent = "OnMouseDown")
        {
            // The mouse handlers are protected on Control, so reflection calls them with a
            // left-button event at the given point.
            typeof(Control).GetMethod(mouseEvent, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void SelectAllThenDelete_RemovesEveryMarking()
        {
            SoAnnManager manager = BindViewer(out RasterImageViewer viewer);
            Assert.Equal(2, manager._container.Objects.Count);
            // A band around both markings puts them in a temporary group; a third one lies beside it.
            var third = (AnnObject)manager._container.Objects[0].Clone();
            Click(viewer, 5, 5);
            Click(viewer, 195, 145, "OnMouseMove");
            Click(viewer, 195, 145, "OnMouseUp");
            manager._container.Objects.Add(third);

            manager.SelectAll();
            // Select All gathers the temporary group and the lone clone into one group of three,
            // which Delete then removes.
            Assert.Equal(3, ((AnnGroupObject)manager._container.Objects.Single()).Objects.Count);
            manager.Delete();

            Assert.Empty(manager._container.Objects);
        }

        [Fact]
        public void Delete_NeedsAnUnlockedSelectionAndKeepsLockedGroupMembers()
        {
            SoAnnManager manager = BindViewer(out RasterImageViewer viewer);
            Assert.True(manager.CanSelectAll);
            Assert.False(manager.CanDelete);
            AnnObject line = manager._container.Objects.OfType<AnnLineObject>().Single();
            line.IsLocked = true;

            // A click on the locked line leaves nothing deletable, while a click on the
            // rectangle's left edge does.
            Click(viewer, 100, 50);
            Assert.False(manager.CanDelete);
            Click(viewer, 40, 110);
            Assert.True(manager.CanDelete);

            manager.SelectAll();
            manager.Delete();
            // Only the locked line survives, and on its own it does not make Select All available.
            Assert.Equal(new[] { line }, manager._container.Objects);
            Assert.False(manager.CanSelectAll);
        }

        [Fact]
        public void GetContextMenu_HidesWhatTheDefaultMenuCannotDo()
        {
            // Joins the text of the visible items with |, so hidden items drop out of the compared
            // string.
            Func<Menu, string> shown = menu => string.Join("|", menu.MenuItems.Cast<MenuItem>().Where(i => i.Visible).Select(i => i.Text));

            Assert.Equal("&Delete|Select &All|&Reset Rotate Points|-|&Properties...", shown(ContextMenuAnn.GetContextMenu(null, false, false)));
            // With the first flag true, Delete, Reset Rotate Points and Properties are hidden; the
            // second flag then decides whether Select All and the separator remain.
            Assert.Equal("Select &All|-|Default Properties...", shown(ContextMenuAnn.GetContextMenu(null, true, true)));
            Assert.Equal("Default Properties...", shown(ContextMenuAnn.GetContextMenu(null, true, false)));
        }
    }
}
