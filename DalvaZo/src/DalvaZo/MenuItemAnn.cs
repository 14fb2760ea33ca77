/*
 * A Windows Forms menu item that also carries a ContextMenuAnn.Action value, which the Action
 * property reads and writes.
 */
using System;
using System.Windows.Forms;

namespace DalvaZo
{
    public class MenuItemAnn : MenuItem
    {
        private ContextMenuAnn.Action _action;

        public MenuItemAnn()
        {
            // Without an action argument, the item starts as Action.None.
            _action = ContextMenuAnn.Action.None;
        }

        public MenuItemAnn(string str, EventHandler eh, ContextMenuAnn.Action action)
            : base(str, eh)
        {
            _action = action;
        }

        public ContextMenuAnn.Action Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }
    }
}
