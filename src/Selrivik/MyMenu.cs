/*
 * Builds a vertical menu of collapsible sections. Each element adds a header button and a body
 * panel to this panel, and update stacks them from the top. Elements call update when toggled or
 * shown, and update raises OnUpdate after resizing the menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selrivik {
    public class MyMenu : Panel {
        public List<MyMenuElement> menuItems = new List<MyMenuElement>();
        public bool DontUpdate;
        public event EventHandler OnUpdate;

        /// <summary>
        /// The menu places itself in the given parent at construction.
        /// </summary>
        public MyMenu(Panel parent) {
            parent.Controls.Add(this);
        }

        /// <summary>
        /// Add does not lay anything out; call Initialize or update after adding elements.
        /// </summary>
        public void Add(MyMenuElement element) {
            element.menu = this;
            menuItems.Add(element);
            Controls.Add(element.TopButton);
            Controls.Add(element.BottomPanel);
        }

        public void Initialize() {
            update();
        }

        // Stacks the visible elements top to bottom and sizes the menu to fit them.
        public void update() {
            int y = 0, width = 0;
            foreach (MyMenuElement el in menuItems) {
                // Width is the widest of all elements, hidden ones included, since it is taken
                // before the visibility check.
                width = Math.Max(width, el.Width);
                el.TopButton.Visible = el.Visible;
                el.BottomPanel.Visible = el.Visible && el.Maximized;
                if (!el.Visible) {
                    continue;
                }
                el.TopButton.Location = new Point(0, y);
                y += el.ButtonHeight;
                // The body gets the element's Height minus its button: Height 120 with
                // ButtonHeight 30 gives a 90-pixel body, and a Height below the button's gives 0.
                el.BottomPanel.Height = Math.Max(0, el.Height - el.ButtonHeight);
                if (el.Maximized) {
                    el.BottomPanel.Location = new Point(0, y);
                    y += el.BottomPanel.Height;
                }
            }
            Size = new Size(width, y);
            if (OnUpdate != null) {
                OnUpdate(this, EventArgs.Empty);
            }
        }
    }
}
