using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Selrivik;

namespace PrireLia.Tests
{
    // The overlay made as Program.Main makes it and its editor opened by Edit Layout, worked as a user would:
    // controls by Name, menu items, keys and the mouse through xdotool, modal dialogs answered by a timer.
    sealed class Ui : IDisposable
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly object settings = typeof(main).Assembly.GetType("PrireLia.Properties.Settings").GetProperty("Default").GetValue(null);
        static readonly string[] names = { "CurrentLayout", "RecentLayout1", "RecentLayout2", "RecentLayout3" };
        public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PrireLia.Tests")).FullName;
        /// <summary>
        /// Field initializers run before the constructor body, so these are the settings as they
        /// were before this Ui changed CurrentLayout; Dispose puts them back.
        /// </summary>
        readonly string[] saved = names.Select(Setting).ToArray();
        public readonly main Main;
        public editor Ed;

        // The overlay started on `layout` ("": none) and given `buttons` 50x50 buttons in a row at y 20.
        public Ui(int buttons = 0, string layout = "")
        {
            // Set before main is made, so the overlay starts on this layout.
            Setting("CurrentLayout", layout);
            Main = new main();
            for (int i = 0; i < buttons; i++)
            {
                Main.addToList();
                B(i).Location = new Point(20 + 80 * i, 20);
            }
            Main.Show();
            // Lets the new form handle its show and paint messages before a test acts on it.
            Pump(100);
        }

        public static string Setting(string name) => (string)settings.GetType().GetProperty(name).GetValue(settings);

        public static void Setting(string name, string value) => settings.GetType().GetProperty(name).SetValue(settings, value);

        public main.ButtonList List => Main.btnList;

        public Button B(int i) => Main.btnList.lBtn[i];

        public Panel Work => Get<Panel>("panel1");

        public MyMenu Menu => (MyMenu)Field(Ed, "Menu");

        // Which sections of the side menu show, as 0 and 1.
        public string Sections => string.Concat(Menu.menuItems.Select(m => m.Visible ? 1 : 0));

        public void Edit()
        {
            Main.cMenu.Items.Cast<ToolStripItem>().First(i => i.Text == "Edit Layout").PerformClick();
            Ed = Application.OpenForms.OfType<editor>().Single();
            Pump(150);
        }

        // A control of the editor by its Name, else one of its menu items by its field.
        public T Get<T>(string name)
        {
            Control[] c = Ed.Controls.Find(name, true);
            // Only an exact single match is taken as a control; none or several fall back to a
            // field of that name, and a name matching neither gives null.
            return (T)(c.Length == 1 ? c[0] : Field(Ed, name));
        }

        // Clicks a control or menu item of the editor, answering a dialog it opens with `answer`; returns the
        // text of a message box it shows.
        public string Do(string name, object answer = null)
        {
            object o = Get<object>(name);
            // OnClick is protected, so it is reached by reflection; this is used only for controls
            // that are neither a Button nor a ToolStripItem.
            Action click = () => typeof(Control).GetMethod("OnClick", All).Invoke(o, new object[] { EventArgs.Empty });
            if (o is Button)
                click = ((Button)o).PerformClick;
            if (o is ToolStripItem)
                click = ((ToolStripItem)o).PerformClick;
            return Answer(answer, click);
        }

        public void Type(string box, string text)
        {
            Get<TextBox>(box).Text = text;
            Pump(20);
        }

        // Unfolds a section of the side menu with its top button.
        public void Unfold(int section)
        {
            if (!Menu.menuItems[section].Maximized)
                Menu.menuItems[section].TopButton.PerformClick();
        }

        public static object Field(object o, string name)
        {
            // GetField does not return private fields declared on base classes, so each type up
            // the chain is searched.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, All) != null)
                    return t.GetField(name, All).GetValue(o);
            return null;
        }

        public static void Pump(int ms)
        {
            Stopwatch w = Stopwatch.StartNew();
            // DoEvents runs at least once, even for 0 ms.
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while (w.ElapsedMilliseconds < ms);
        }

        public static bool Until(Func<bool> done)
        {
            // At most 300 waits of at least 10 ms each, so about 3 s or more; done is checked once
            // more so the result shows the final state.
            for (int i = 0; i < 300 && !done(); i++)
                Pump(10);
            return done();
        }

        // Runs xdotool while the forms go on handling their messages.
        public static void X(string args)
        {
            // A blocking wait would stop the forms from handling the input that xdotool sends
            // while it runs.
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                while (!p.WaitForExit(5))
                    Application.DoEvents();
            Pump(40);
        }

        // xdotool's move to point (x, y) of c.
        public static string At(Control c, int x, int y)
        {
            Point p = c.PointToScreen(new Point(x, y));
            return "mousemove " + p.X + " " + p.Y;
        }

        // The colour that the screen shows at point (8, 8) of c.
        public static int Shown(Control c)
        {
            using (Bitmap shot = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(c.PointToScreen(new Point(8, 8)), Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0).ToArgb();
            }
        }

        public static void ClickOn(Control c, int x = 5, int y = 5) => X(At(c, x, y) + " click 1");

        // A press at (x, y) of c, dragged by (dx, dy) and released.
        public static void Drag(Control c, int x, int y, int dx, int dy)
        {
            // Worked out before the press, while c is still where it started. For example,
            // pressing at (10, 10) and dragging by (40, 0) moves to (30, 10) and releases at (50,
            // 10).
            string to = At(c, x + dx, y + dy);
            X(At(c, x, y) + " mousedown 1");
            X(At(c, x + dx / 2, y + dy / 2));
            X(to + " mouseup 1");
        }

        // Holds keys down for some ticks of the editor's key reading, which works while it is the active form.
        public void Keys(string keys)
        {
            Ed.Activate();
            Until(() => Form.ActiveForm == Ed);
            X("keydown " + keys);
            Pump(60);
            X("keyup " + keys);
        }

        // Focuses the Key field, which then waits for a key or a wheel turn, while xdotool makes `press`.
        // Should it be missed, the waiting is ended after 4 s.
        public void Capture(string press)
        {
            // Not waited for: xdotool sleeps 0.3 s, so the press comes after Focus has started
            // waiting.
            Process.Start("xdotool", "sleep 0.3 " + press);
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 4000 })
            {
                t.Tick += (s, e) => typeof(editor).GetField("run", All).SetValue(Ed, false);
                t.Start();
                // Focus returns only when the waiting ends, so the timer is still alive when it
                // ticks.
                Get<TextBox>("txtKey").Focus();
            }
        }

        // Runs click while a timer answers the modal dialogs it opens: the colour, font or file name `value` is
        // put in and OK pressed; a message box is closed. One answered DialogResult.Cancel, or still open after 3 s, is
        // cancelled.
        // Returns the message box's text.
        public static string Answer(object value, Action click)
        {
            string text = null;
            int ticks = 0;
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    // The dialog opened last, which is the one now waiting for an answer.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                    if (f == null)
                        return;
                    object d = Field(f, "owner");
                    // Keeps the last text seen, so a later tick on a form without one does not
                    // clear it.
                    text = (string)Field(f, "msgbox_text") ?? text;
                    // 30 ticks of 100 ms is 3 s; any DialogResult value, not only Cancel, cancels.
                    if (++ticks > 30 || value is DialogResult)
                        f.DialogResult = DialogResult.Cancel;
                    else if (d is FileDialog)
                    {
                        // Mono's file dialog deadlocks if it closes while it makes thumbnails of the images it
                        // lists: they are stopped. It takes a file only while the folder it shows exists: the
                        // file's folder is chosen a tick before.
                        ListView view = (ListView)Field(d, "mwfFileView");
                        object thumbs = Field(view, "thumbCreator");
                        if (thumbs != null)
                            thumbs.GetType().GetField("stopped", All).SetValue(thumbs, true);
                        // With 100 ms ticks, the folder changes at 0.4 s and the name is put in
                        // from 0.5 s on, on every tick until the dialog closes.
                        if (ticks == 4)
                            view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) })
                                .Invoke(view, new object[] { null, Path.GetDirectoryName((string)value) });
                        if (ticks < 5)
                            return;
                        view.SelectedItems.Clear();
                        ((Control)Field(d, "fileNameComboBox")).Text = (string)value;
                        // Posted, so the dialog closes after this tick handler has returned.
                        f.BeginInvoke((Action)((Button)Field(d, "openSaveButton")).PerformClick);
                    }
                    else
                    {
                        if (d is ColorDialog)
                            ((ColorDialog)d).Color = (Color)value;
                        if (d is FontDialog)
                            d.GetType().GetField("font", All).SetValue(d, value);
                        f.DialogResult = DialogResult.OK;
                    }
                };
                t.Start();
                click();
            }
            Pump(20);
            return text;
        }

        public void Dispose()
        {
            // Lets go of every key a test may have left held down, for example after one that
            // failed.
            X("keyup ctrl a z Delete Right Down b space");
            if (Ed != null && !Ed.IsDisposed)
                Ed.Close();
            if (!Main.IsDisposed)
                Main.Close();
            Main.Dispose();
            // Restored and saved, so the stored settings end up as they were before the test.
            for (int i = 0; i < names.Length; i++)
                Setting(names[i], saved[i]);
            settings.GetType().GetMethod("Save").Invoke(settings, null);
        }
    }
}
