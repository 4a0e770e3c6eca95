/*
 * One collapsible section of a MyMenu: a flat header button that toggles Maximized on click, and a
 * body panel whose Controls hold the section's contents. Changes to Visible or Maximized are laid
 * out through the owning menu's update, and that menu is set by MyMenu.Add.
 */
using System;
using System.Windows.Forms;

namespace Selrivik {
    public class MyMenuElement {
        public Button TopButton = new Button();
        public Panel BottomPanel = new Panel();
        public bool Maximized;
        public event EventHandler OnClick;
        /// <summary>
        /// Null until MyMenu.Add, so toggling or hiding before then changes the controls but lays
        /// nothing out.
        /// </summary>
        internal MyMenu menu;
        private bool visible = true;

        public MyMenuElement() {
            TopButton.FlatStyle = FlatStyle.Flat;
            TopButton.FlatAppearance.BorderSize = 0;
            TopButton.Click += new EventHandler(TopButton_Click);
        }

        public Control.ControlCollection Controls {
            get { return BottomPanel.Controls; }
        }

        public string Text {
            get { return TopButton.Text; }
            set { TopButton.Text = value; }
        }

        /// <summary>
        /// Setting Width gives the header and the body the same width.
        /// </summary>
        public int Width {
            get { return TopButton.Width; }
            set {
                TopButton.Width = value;
                BottomPanel.Width = value;
            }
        }

        // Whole height when maximized, button included.
        public int Height { get; set; }

        public int ButtonHeight {
            get { return TopButton.Height; }
            set { TopButton.Height = value; }
        }

        public bool Visible {
            get { return visible; }
            set {
                // Setting DontUpdate on the menu lets several elements change visibility with a
                // single update afterwards.
                visible = value;
                TopButton.Visible = value;
                BottomPanel.Visible = value && Maximized;
                if (menu != null && !menu.DontUpdate) {
                    menu.update();
                }
            }
        }

        private void TopButton_Click(object sender, EventArgs e) {
            // Layout is refreshed before OnClick is raised, so handlers see the new sizes.
            Maximized = !Maximized;
            if (menu != null) {
                menu.update();
            }
            if (OnClick != null) {
                OnClick(this, e);
            }
        }
    }
}
