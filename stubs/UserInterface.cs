// Stand-in for the host application's user interface library: its main dialog and its state
// indicator control, with only the members that the plug-in and the example host call.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CatChecker.Library.StateViewer;
using CatChecker.PluginLibrary;
using CatChecker.TestLibrary;

namespace CatChecker.UserInterface.Main
{
    /// <summary>The main window: one tab page per plug-in, and the tests it has a configuration for.</summary>
    public class mainDialog : Form, ICallback
    {
        private TabControl tabControl = new TabControl();
        private List<TestTierConfigurationEntry> m_configurations;
        private List<TestResultListener> m_listeners = new List<TestResultListener>();

        public mainDialog(IEnumerable<TestTierConfigurationEntry> configurations)
        {
            m_configurations = new List<TestTierConfigurationEntry>(configurations);
            Text = "CatChecker";
            Size = new Size(800, 700);
            tabControl.Dock = DockStyle.Fill;
            tabControl.ShowToolTips = true;
            Controls.Add(tabControl);
        }

        public void addTabPage(ref UserControl control, string name, string description)
        {
            TabPage page = new TabPage(name);
            page.ToolTipText = description;
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabControl.TabPages.Add(page);
        }

        /// <summary>The dialog's configuration of the test with that id, or null where it has none.</summary>
        public TestTierConfigurationEntry getTestConfigurationByIdForPlugin(int id)
        {
            return m_configurations.Find(configuration => configuration.id == id);
        }

        public void registerTestResultListenerFromPlugin(TestResultListener listener)
        {
            m_listeners.Add(listener);
        }

        /// <summary>Host side: hands a test's result to every listener registered for that test.</summary>
        public void publishTestResult(int id, TestResult testResult)
        {
            foreach (TestResultListener listener in m_listeners)
            {
                if (listener.testConfiguration.id == id)
                {
                    listener.fireTestResultAvailable(testResult);
                }
            }
        }
    }
}

namespace CatChecker.UserInterface.Controls
{
    /// <summary>A small indicator drawn grey, green, yellow or red by its state.</summary>
    public class StateViewer : Control
    {
        private static readonly Color[] colors = { Color.Gray, Color.Green, Color.Gold, Color.Red };
        private state m_state = state.notAvailable;

        public StateViewer()
        {
            Size = new Size(16, 16);
        }

        public state state
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(colors[(int)m_state]))
            {
                e.Graphics.FillEllipse(brush, 1, 1, Width - 3, Height - 3);
            }
        }
    }
}
