using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MelleLor.Tests
{
    /// <summary>
    /// Runs the program's main window on its own UI thread as Program.Main does, reaches its
    /// private members by reflection, and answers the dialogs it opens.
    /// </summary>
    public sealed class App : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public Form1 Form { get; private set; }

        public App()
        {
            var ui = new Thread(() =>
            {
                Form = new Form1();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Wait(() => Form != null && Form.IsHandleCreated, false);
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }
        public void Ui(Action a) { Form.Invoke(a); }

        static MethodInfo Method(object target, string name, int args)
        {
            return target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args);
        }

        /// <summary>Calls a private method of the window on the UI thread.</summary>
        public object Call(string name, params object[] args)
        {
            return Ui(() => Method(Form, name, args.Length).Invoke(Form, args));
        }

        /// <summary>Calls a handler without waiting, for those that open a modal dialog.</summary>
        public void Post(string name, params object[] args)
        {
            Form.BeginInvoke((Action)(() => Method(Form, name, args.Length).Invoke(Form, args)));
        }

        public void Click(string handler) { Post(handler, null, EventArgs.Empty); }

        public T Get<T>(string field) { return Get<T>(Form, field); }
        public void Set(string field, object value) { Ui(() => Form.GetType().GetField(field, Any).SetValue(Form, value)); }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static void Invoke(object target, string name, params object[] args)
        {
            Method(target, name, args.Length).Invoke(target, args);
        }

        /// <summary>Waits until cond holds, checked on the UI thread unless onUi is false.</summary>
        public void Wait(Func<bool> cond, bool onUi = true, int ms = 15000)
        {
            var sw = Stopwatch.StartNew();
            while (!(onUi ? Ui(cond) : cond()))
            {
                if (sw.ElapsedMilliseconds > ms)
                    throw new TimeoutException("Не дождались: " + (Form != null && Form.IsHandleCreated ? Log : ""));
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits for an open form by its type's name and returns it.</summary>
        public Form Dialog(string typeName, int ms = 15000)
        {
            Form found = null;
            Wait(() => (found = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible)) != null, true, ms);
            return found;
        }

        /// <summary>Closes the open message box with the given answer and returns its text.</summary>
        public string AnswerMessageBox(DialogResult answer)
        {
            Form box = Dialog("MessageBoxForm");
            return Ui(() =>
            {
                string text = Get<string>(box, "msgbox_text");
                box.DialogResult = answer;
                return text;
            });
        }

        /// <summary>Types the path into the open or save dialog the program shows and accepts it.</summary>
        public void PickFile(string path)
        {
            Form dialog = Dialog("DialogForm");
            Ui(() =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            });
            Wait(() => !dialog.Visible);
        }

        /// <summary>Selects exactly the given rows of the main list.</summary>
        public void Select(params int[] rows)
        {
            Ui(() =>
            {
                var list = Get<ListView>("mainList");
                list.SelectedIndices.Clear();
                foreach (int r in rows) list.Items[r].Selected = true;
            });
        }

        /// <summary>
        /// Types a number into the add/edit dialog. Mono's MaskedTextBox raises TextChanged while
        /// its Text still holds the prompt characters ("+7999____"), where Windows gives the bare
        /// text, so the dialog's handler is raised once more with the text as Windows shows it.
        /// </summary>
        public void TypeNumber(Form d, string pn)
        {
            Ui(() =>
            {
                var box = Get<MaskedTextBox>(d, "pnEdit");
                box.Text = pn;
                Invoke(d, "pnEdit_TextChanged_1", box, EventArgs.Empty);
            });
        }

        /// <summary>Fills the open add/edit dialog and presses OK.</summary>
        public void AnswerEdit(string pn, string name)
        {
            Form d = Dialog("EditItemForm");
            TypeNumber(d, pn);
            Ui(() =>
            {
                Get<TextBox>(d, "nameEdit").Text = name;
                Get<Button>(d, "okButton").PerformClick();
            });
            Wait(() => !d.Visible);
        }

        public string Log { get { return Ui(() => Get<RichTextBox>("richTextBox1").Text); } }

        public string[][] Rows
        {
            get
            {
                return Ui(() => Get<ListView>("mainList").Items.Cast<ListViewItem>()
                    .Select(it => it.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
            }
        }

        public void Dispose()
        {
            try { Ui(() => { Set("is_editing", false); Form.Dispose(); }); } catch { }
        }
    }
}
