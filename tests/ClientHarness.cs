using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.quateza.offlineclient;

namespace Tests
{
    /// <summary>Starts MainForm as Program.Main does and drives it: waits, reads its parts, answers its dialogs.</summary>
    internal static class ClientHarness
    {
        public static MainForm Start(string file, bool build, Action<ConfigValues> configure)
        {
            Program.CONFIG = Config.Load(Path.Combine(TestUtil.BinDir, Config.FILE_NAME));
            if (configure != null) configure(Program.CONFIG.configValues);
            com.quateza.offlineclient.MultiLingualism.MultiLingualism.Init();
            MainForm form = new MainForm(build, file, true);
            form.Show();
            WaitUntilIdle(form);
            return form;
        }

        public static T Part<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Pumps messages until the form's background work is done.</summary>
        public static void WaitUntilIdle(MainForm form)
        {
            WaitFor(() => !Part<System.ComponentModel.BackgroundWorker>(form, "backgroundOpenPDF").IsBusy
                && !Part<System.ComponentModel.BackgroundWorker>(form, "backgroundSignPDF").IsBusy);
            Pump(300);
        }

        public static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 20000) return false;
                Pump(20);
            }
            return true;
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>
        /// Answers the dialogs that open while it lives: each one (a form other than the main
        /// window) is handed to answer in turn, and the titles are kept in Seen.
        /// </summary>
        public class Answerer : IDisposable
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            private readonly List<Form> handled = new List<Form>();
            public readonly List<string> Seen = new List<string>();

            public Answerer(Func<Form, bool> answer)
            {
                timer.Interval = 150;
                timer.Tick += delegate
                {
                    // A dialog object may be shown again (a file dialog is): hidden ones are forgotten.
                    handled.RemoveAll(h => !h.Visible);
                    foreach (Form f in new List<Form>(OpenForms()))
                    {
                        if (f is MainForm || !f.Visible || handled.Contains(f)) continue;
                        handled.Add(f);
                        Seen.Add(f.Text + ": " + TextOf(f));
                        bool answered = false;
                        try
                        {
                            answered = answer(f);
                        }
                        finally
                        {
                            // A dialog the test can't answer is closed, so that no test hangs.
                            if (!answered) f.Close();
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        public static string TextOf(Control c)
        {
            string text = c is Form ? "" : c.Text;
            // A message box draws its message itself.
            FieldInfo message = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (message != null) text = (string)message.GetValue(c);
            foreach (Control child in c.Controls) text += " " + TextOf(child);
            return text.Trim();
        }

        /// <summary>A click as the user makes it: buttons through PerformClick, other controls through OnClick.</summary>
        public static void Click(Control c)
        {
            if (c is IButtonControl) ((IButtonControl)c).PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        public static Control Button(Form dialog, string text)
        {
            return FindBy(dialog, c => c is ButtonBase && c.Text == text);
        }

        /// <summary>
        /// In the sign dialog: starts the pad, draws two strokes with the mouse and ends the
        /// capture with Enter, as a person at the pad stand-in does.
        /// </summary>
        public static void DrawSignature(Form signForm)
        {
            Click(Find<Control>(signForm, "btnSign"));
            Control pad = Find<Control>(signForm, "axSigCtrl");
            Mouse(pad, "OnMouseDown", 20, 20);
            Mouse(pad, "OnMouseMove", 60, 50);
            Mouse(pad, "OnMouseMove", 100, 20);
            Mouse(pad, "OnMouseUp", 100, 20);
            Mouse(pad, "OnMouseDown", 30, 70);
            Mouse(pad, "OnMouseMove", 120, 75);
            Mouse(pad, "OnMouseUp", 120, 75);
            Message message = new Message();
            pad.GetType().GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pad, new object[] { message, Keys.Enter });
        }

        public static void Mouse(Control c, string what, int x, int y)
        {
            c.GetType().GetMethod(what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>Answers a file dialog ("Save As" or "Open") with the given path.</summary>
        public static bool AnswerFileDialog(Form dialog, string path)
        {
            if (dialog.Text != "Save As" && dialog.Text != "Open") return false;
            // The file name box is the editable combo box; the file type box is a drop-down list.
            ComboBox name = (ComboBox)FindBy(dialog, c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            Click(Button(dialog, dialog.Text == "Open" ? "Open" : "Save"));
            return true;
        }

        public static Control FindBy(Control parent, Func<Control, bool> match)
        {
            foreach (Control c in parent.Controls)
            {
                if (match(c)) return c;
                Control found = FindBy(c, match);
                if (found != null) return found;
            }
            return null;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && (name == null || c.Name == name)) return (T)c;
                T found = Find<T>(c, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
