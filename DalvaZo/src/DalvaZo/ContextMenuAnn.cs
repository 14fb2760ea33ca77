/*
 * Builds the annotation right-click menu. Five MenuItemAnn entries share one click handler, and
 * each carries an Action value so the handler can tell them apart. In defaults mode the per-object
 * commands are hidden and Properties becomes Default Properties.
 */
using System;

using NetManager;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Leadtools.Annotations;



namespace DalvaZo
{
    public class ContextMenuAnn
    {
        public static ContextMenu GetContextMenu(EventHandler eh, bool defaults, bool canSelectAll)
        {
            MenuItemAnn[] items =
            {
                new MenuItemAnn("&Delete", eh, Action.Delete),
                new MenuItemAnn("Select &All", eh, Action.SelectAll),
                new MenuItemAnn("&Reset Rotate Points", eh, Action.ResetRotatePoints),
                new MenuItemAnn("-", eh, Action.None),
                new MenuItemAnn("&Properties...", eh, Action.Properties)
            };
            // The hiding below picks items by array index, so reordering the array above would
            // hide the wrong entries.
            if (defaults)
            {
                items[0].Visible = false; // Delete
                // When select-all is not allowed, the separator is hidden too, which leaves
                // Default Properties as the only visible entry.
                if (!canSelectAll)
                {
                    items[1].Visible = false; // Select All
                    items[3].Visible = false; // seperator
                }
                items[2].Visible = false; // Reset Rotate Points
                items[4].Text = @"Default Properties...";
            }
            return new ContextMenu(items);
        }

        public enum Action
        {
            None,
            Delete,
            ResetRotatePoints,
            SelectAll,
            Properties,
        }
    }
}
