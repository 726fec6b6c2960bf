using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalteVio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Forms on two threads at once crash Mono: every test that creates one runs in this collection.
    /// </summary>
    [CollectionDefinition("Forms", DisableParallelization = true)]
    public class FormsCollection
    {
    }

    /// <summary>
    /// The program as a user starts it: Form1 from its INI, in a scratch working folder with a copy
    /// of the data folder, and with the device stand-in on the port Port when started with bus
    /// arguments. Message boxes are answered (OK, or Yes) and their texts kept in Messages.
    /// </summary>
    sealed class TestApp : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A name that SerialPort.GetPortNames lists, so that the program can choose it.
        /// </summary>
        public const string Port = "/dev/ttyUSB7";

        public readonly Form1 Form;
        public readonly string WorkDir;
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The id chosen when FormChangeModbusId shows.
        /// </summary>
        public int ModbusIdAnswer;
        readonly string startDir = Environment.CurrentDirectory;
        readonly string iniText = File.ReadAllText(Ini);
        readonly System.Windows.Forms.Timer dialogTimer = new System.Windows.Forms.Timer { Interval = 50 };
        readonly Dictionary<FileDialog, string[]> fileAnswers = new Dictionary<FileDialog, string[]>();
        Process socat;
        Process standIn;

        public static string Ini
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DalteVio.ini"); }
        }

        public TestApp(bool bus = false, params string[] standInArgs)
            : this(new string[0], bus, standInArgs)
        {
        }

        /// <summary>
        /// With further lines for the INI.
        /// </summary>
        public TestApp(string[] iniLines, bool bus, params string[] standInArgs)
        {
            File.AppendAllLines(Ini, iniLines);
            WorkDir = Path.Combine(Path.GetTempPath(), "app" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(WorkDir);
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Path.Combine(WorkDir, "data"));
            Environment.CurrentDirectory = WorkDir;
            if (bus)
                StartBus(standInArgs);

            dialogTimer.Tick += AnswerDialogs;
            dialogTimer.Start();
            Form = new Form1();
            Form.Show();
            Application.DoEvents();
        }

        public string Data(string file)
        {
            return Path.Combine(WorkDir, "data", file);
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        void StartBus(string[] bus)
        {
            string far = Path.Combine(WorkDir, "bus");
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + far) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(far)); i++)
                Thread.Sleep(20);
            string standInExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/BusStandIn/bin/Debug/net48/BusStandIn.exe"));
            string args = string.Join(" ", new[] { standInExe, far, Data("URC1_0125.csv") }.Concat(bus).Select(a => "\"" + a + "\""));
            standIn = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true });
            standIn.StandardOutput.ReadLine();
        }

        /// <summary>
        /// Ends the device stand-in, as when the bus is unplugged; the port stays.
        /// </summary>
        public void StopBus()
        {
            standIn.Kill();
            standIn.WaitForExit();
        }

        #region Reaching into the form

        public T Get<T>(string field)
        {
            return (T)typeof(Form1).GetField(field, Private).GetValue(Form);
        }

        /// <summary>
        /// Clicks a button, menu item or label through its Click handlers as the designer wired them.
        /// </summary>
        public void Click(string field)
        {
            object control = typeof(Form1).GetField(field, Private).GetValue(Form);
            control.GetType().GetMethod("OnClick", Private, null, new[] { typeof(EventArgs) }, null).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        public void LogIn(string user, string password)
        {
            Get<TextBox>("textBoxUser").Text = user;
            Get<TextBox>("textBoxPassw").Text = password;
            Click("buttonLogin");
        }

        /// <summary>
        /// Chooses the stand-in's port, as a user does on the connection settings tab.
        /// </summary>
        public void ChoosePort()
        {
            ComboBox ports = Get<ComboBox>("selectComport");
            typeof(ComboBox).GetMethod("OnDropDown", Private).Invoke(ports, new object[] { EventArgs.Empty });
            ports.SelectedItem = Port;
        }

        /// <summary>
        /// Runs the action once on the UI thread as soon as the condition holds, also while a
        /// handler that pumps messages is running.
        /// </summary>
        public void When(Func<bool> condition, Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                if (condition())
                {
                    timer.Dispose();
                    action();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Selects the device of the tree node with this text.
        /// </summary>
        public void Select(string node)
        {
            TreeView tree = Get<TreeView>("treeDevices");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Single(n => n.Text == node);
            Application.DoEvents();
        }

        public void Tab(string page)
        {
            Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>(page);
            Application.DoEvents();
        }

        /// <summary>
        /// Reads a register of the selected device from the device, through the program's own
        /// register list.
        /// </summary>
        public short ReadDevice(string id)
        {
            object registers = Registers();
            return (short)registers.GetType().GetMethod("ReadVal").Invoke(registers, new object[] { id });
        }

        public object Registers()
        {
            object regulator = Get<object>("activeChildRegulator");
            return regulator.GetType().GetField("modbRegisters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(regulator);
        }

        public string[] Log
        {
            get { return Get<ListBox>("listBox1").Items.Cast<object>().Select(i => i.ToString()).ToArray(); }
        }

        /// <summary>
        /// Pumps messages until the condition holds, failing after the timeout.
        /// </summary>
        public void WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// The next time the dialog shows, it is answered OK with these files.
        /// </summary>
        public void AnswerFileDialog(string dialogField, params string[] files)
        {
            fileAnswers[Get<FileDialog>(dialogField)] = files;
        }

        void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (open.GetType().Name == "MessageBoxForm" && open.Visible)
                {
                    Messages.Add((string)open.GetType().GetField("msgbox_text", Private).GetValue(open));
                    MessageBoxButtons buttons = (MessageBoxButtons)open.GetType().GetField("msgbox_buttons", Private).GetValue(open);
                    open.DialogResult = buttons == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.Yes;
                }
            }
            foreach (FormChangeModbusId change in Application.OpenForms.OfType<FormChangeModbusId>().Where(f => f.Visible).ToArray())
            {
                ((ComboBox)typeof(FormChangeModbusId).GetField("comboBoxId", Private).GetValue(change)).SelectedItem = ModbusIdAnswer;
                ((Button)typeof(FormChangeModbusId).GetField("buttonOK", Private).GetValue(change)).PerformClick();
            }
            foreach (UpdateProgress progress in Application.OpenForms.OfType<UpdateProgress>().ToArray())
            {
                Button ok = (Button)typeof(UpdateProgress).GetField("buttonOK", Private).GetValue(progress);
                if (ok.Visible)
                {
                    Messages.Add(((Label)typeof(UpdateProgress).GetField("labelMessage", Private).GetValue(progress)).Text);
                    ok.PerformClick();
                }
            }
            foreach (FileDialog dialog in fileAnswers.Keys.ToArray())
            {
                Form form = (Form)typeof(FileDialog).GetField("form", Private).GetValue(dialog);
                if (form != null && form.Visible)
                {
                    string[] files = fileAnswers[dialog];
                    fileAnswers.Remove(dialog);
                    ComboBox fileName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog);
                    fileName.Text = files.Length == 1 ? files[0] : string.Join(" ", files.Select(f => "\"" + f + "\""));
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(dialog, new object[] { this, EventArgs.Empty });
                }
            }
        }

        #endregion

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            dialogTimer.Dispose();
            if (standIn != null)
            {
                if (!standIn.HasExited)
                    standIn.Kill();
                standIn.WaitForExit();
                socat.Kill();
                socat.WaitForExit();
            }
            File.WriteAllText(Ini, iniText);
            GlobalVar.units = 0;
            Environment.CurrentDirectory = startDir;
            Directory.Delete(WorkDir, true);
        }
    }
}
