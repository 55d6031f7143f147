/*
 * Registers eleven test result listeners with the host main dialog and shows their results on one
 * tab, while folding every result into a single plugin state. Start stores the host callback and
 * form and registers the listeners at once. initUI then builds the tab control, makes its text
 * boxes view-only and adds it to the host form. Each result handler first updates the shared
 * m_state, which may raise StateChanged, and then pushes the message, state and any data table
 * into m_control through Control.Invoke. Results that arrive before initUI has set control fail on
 * the null control and are logged.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using CatChecker.Library;
using CatChecker.Library.Log;
using CatChecker.Library.StateViewer;
using CatChecker.Library.CatCheckerDataSet;
using CatChecker.PluginLibrary;
using CatChecker.TestLibrary;
using CatChecker.UserInterface.Main;
using CatChecker.UserInterface.Controls;

namespace CatChecker.PluginBasisinfo
{
    /// <summary>
    /// Every method that reaches the host form casts m_frm to mainDialog, so the plugin works only
    /// inside that dialog. resetUI delegates control clearing to AbstractPlugin.
    /// </summary>
    public class Plugin : AbstractPlugin, IPlugin
    {
        /// <summary>
        /// Only the catch-all handlers below write to this logger, one error entry per failed
        /// result update.
        /// </summary>
        private ILogger logger = LoggerFactory.getInstance(typeof(Plugin));

        /// <summary>
        /// Host form from Start; every use casts it to mainDialog, so a different Form type makes
        /// those calls throw InvalidCastException.
        /// </summary>
        private Form m_frm;
        private LoginItem m_loginItem;

        public Plugin()
		{
        }

        public string description
        {
            get
            {
                return "Basisinfo";
            }
        }

        /// <summary>
        /// The same text is the sender passed with StateChanged and the tab page title, and,
        /// lowercased, it is the key handed to XMLConfParser in initUI, so renaming it affects all
        /// three.
        /// </summary>
        public string name
        {
            get
            {
                return "Basisinfo";
            }
        }

        /// <summary>
        /// Stays null until Start runs; initUI hands it to the control.
        /// </summary>
        private ICallback m_callback = null;

        /// <summary>
        /// Overall result of the current run; it starts at notAvailable and resetPluginState puts
        /// it back there.
        /// </summary>
        private state m_state = state.notAvailable;

        public state state
        {
            get
            {
                return m_state;
            }
        }

        /// <summary>
        /// Raised by updatePluginState with this plugin's name and the new overall state, and only
        /// when that state actually changes.
        /// </summary>
        public event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Folds one test result into the overall plugin state. From notAvailable or success, the
        /// incoming state replaces the current one. From warning, only error replaces it. Any other
        /// current state, error included, is left as it is. So results success, warning, success
        /// give warning, and warning followed by error gives error. StateChanged is raised with the
        /// new state whenever the overall state changes.
        /// </summary>
        private void updatePluginState(state state)
        {
            // Kept so the event below fires only on a real change; repeated equal results, such as
            // success after success, raise nothing.
            state stateOrg = m_state;

            // notAvailable plus Everything
            if (m_state == state.notAvailable)
            {
                // The first result of a run is taken as is, whatever its value.
                m_state = state;
            }
            // success plus Everything
            else if (m_state == state.success)
            {
                // Any later result replaces success, and that includes notAvailable: success
                // followed by notAvailable gives notAvailable.
                m_state = state;
            }
            // warning plus error = error
            else if ((m_state == state.warning) && (state == state.error))
            {
                // Once the state is warning, only error moves it. A later success or notAvailable
                // leaves warning in place, and no branch changes error.
                m_state = state.error;
            }

            // The null check skips the raise when nobody has subscribed. Handlers run
            // synchronously on the calling thread, before the caller updates its controls.
            if ((m_state != stateOrg) && (StateChanged != null))
            {
                StateChanged(this.name, m_state);
            }
        }

        IPluginControl m_control;
        /// <summary>
        /// Set by initUI. Every result handler casts it to PluginBasisInfoControl, so any other
        /// IPluginControl implementation makes them fail.
        /// </summary>
        public IPluginControl control
        {
            set { m_control = value; }
            get { return m_control; }
        }

        /// <summary>
        /// One listener per displayed test. registerTestStateListener wires each to its own
        /// handler, and these fields keep them referenced for the plugin's lifetime.
        /// </summary>
        private TestResultListener nslookupTestListener = null;
        private TestResultListener pingTestListener = null;
        private TestResultListener socketConnectTestListener = null;
        private TestResultListener remoteRegistryTestListener = null;
        private TestResultListener wmiAvailabilityTestListener = null;
        private TestResultListener wmiHDCTestListener = null;
        private TestResultListener wmiCSCTestListener = null;
        private TestResultListener regACClientVerTestListener = null;
        private TestResultListener adOUTestListener = null;
        private TestResultListener dbHaniTestListener = null;
        private TestResultListener regUserProfileListTestListener = null;

        /// <summary>
        /// Listeners are registered here, before initUI creates the control. A result delivered in
        /// between reaches a handler whose Invoke hits a null control, and that failure is logged.
        /// </summary>
        public void Start(ICallback callback, ref Form frm, ref LoginItem id)
        {
            m_callback = callback;
            m_frm = frm;
            m_loginItem = id;

            // Registration reads m_frm, so it must come after the assignments above.
            this.registerTestStateListener();
        }

        /// <summary>
        /// Needs Start to have run first, because it uses the stored callback and casts the stored
        /// form to mainDialog.
        /// </summary>
        public void initUI()
        {
            control = new PluginBasisInfoControl();
            control.myPlugin = m_callback;
            // Configuration is looked up under the lowercased plugin name.
            control.conf = new XMLConfParser(name.ToLower(), false);
            UserControl ucontrol = (UserControl)control;
            // The key filter is attached before the control becomes a tab page. It reaches only
            // text boxes already in the control tree at this moment; text boxes added later get no
            // filter.
            this.attachTextBoxKeyDownHandler(ucontrol);

            ((mainDialog)m_frm).addTabPage(ref ucontrol, this.name, this.description);
        }

        /// <summary>
        /// Clears the control through AbstractPlugin.resetUI, then returns the overall state to
        /// notAvailable so the next run starts the fold afresh.
        /// </summary>
        public void resetUI()
        {
            base.resetUI((Control)control);

            this.resetPluginState();
        }

        public void resetPluginState()
        {
            // Assigned directly rather than through updatePluginState, so the reset raises no
            // StateChanged.
            m_state = state.notAvailable;
        }

        /// <summary>
        /// Makes every filtered text box view-only. Arrow keys, Ctrl+A and Ctrl+C pass through.
        /// Shift plus an arrow also passes, because KeyCode ignores modifiers, so keyboard
        /// selection works. Typing, Delete, Backspace and Ctrl+V are swallowed.
        /// </summary>
        private void textBox_KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Allow caret to be moved withing the textbox
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                return;
            }

            // Allow ctrl + a or ctrl + c
            if (e.Control && (e.KeyCode == Keys.A || e.KeyCode == Keys.C))
            {
                return;
            }

            // Suppressing the key press stops the text box from processing any key not allowed
            // above; marking the key handled alone would still let a typed character through.
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Walks the whole control tree depth first, so text boxes inside nested panels or group
        /// boxes are reached too. The recursion also descends into each text box's own children.
        /// </summary>
        private void attachTextBoxKeyDownHandler(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is TextBox)
                {
                    child.KeyDown += new KeyEventHandler(textBox_KeyDownHandler);
                }
                this.attachTextBoxKeyDownHandler(child);
            }
        }

        /// <summary>
        /// Every listener gets its handler before its configuration is looked up. Only listeners
        /// whose configuration the host returns are registered, so the fields of an unconfigured
        /// test stay untouched.
        /// </summary>
        public void registerTestStateListener()
        {
            this.nslookupTestListener = new TestResultListener();
            this.nslookupTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setNsLookupTestdata);
            // The id passed here picks which configured test feeds this listener. Each block below
            // repeats the pattern with its own id and handler.
            this.nslookupTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(1);
            // A null configuration means the host has no such test. The listener is then never
            // registered, and its handler never fires.
            if (this.nslookupTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.nslookupTestListener);
            }

            this.pingTestListener = new TestResultListener();
            this.pingTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setPingTestdata);
            this.pingTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(2);
            if (this.pingTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.pingTestListener);
            }

            this.socketConnectTestListener = new TestResultListener();
            this.socketConnectTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setSocketConnectTestData);
            this.socketConnectTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(3);
            if (this.socketConnectTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.socketConnectTestListener);
            }

            this.remoteRegistryTestListener = new TestResultListener();
            this.remoteRegistryTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setRemoteRegistryTestData);
            this.remoteRegistryTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(12);
            if (this.remoteRegistryTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.remoteRegistryTestListener);
            }

            this.regACClientVerTestListener = new TestResultListener();
            this.regACClientVerTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setACClientVersionTestData);
            this.regACClientVerTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(13);
            if (this.regACClientVerTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.regACClientVerTestListener);
            }

            this.wmiAvailabilityTestListener = new TestResultListener();
            this.wmiAvailabilityTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setWmiAvailabilityTestData);
            this.wmiAvailabilityTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(4);
            if (this.wmiAvailabilityTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.wmiAvailabilityTestListener);
            }

            this.wmiHDCTestListener = new TestResultListener();
            this.wmiHDCTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setWmiHDCTestData);
            this.wmiHDCTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(5);
            if (this.wmiHDCTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.wmiHDCTestListener);
            }

            this.wmiCSCTestListener = new TestResultListener();
            this.wmiCSCTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setWmiCSCTestData);
            this.wmiCSCTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(6);
            if (this.wmiCSCTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.wmiCSCTestListener);
            }

            this.adOUTestListener = new TestResultListener();
            this.adOUTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setADOUTestData);
            this.adOUTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(23);
            if (this.adOUTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.adOUTestListener);
            }

            this.dbHaniTestListener = new TestResultListener();
            this.dbHaniTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setHaniTestData);
            this.dbHaniTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(25);
            if (this.dbHaniTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.dbHaniTestListener);
            }

            this.regUserProfileListTestListener = new TestResultListener();
            this.regUserProfileListTestListener.testResultAvailable += new TestResultListener.testResultAvailableEventHandler(setUserProfileTestData);
            this.regUserProfileListTestListener.testConfiguration = ((mainDialog)m_frm).getTestConfigurationByIdForPlugin(30);
            if (this.regUserProfileListTestListener.testConfiguration != null)
            {
                ((mainDialog)m_frm).registerTestResultListenerFromPlugin(this.regUserProfileListTestListener);
            }
        }

        /// <summary>
        /// Hands a sub-tab page name, such as tabKonfigurationPageDisk, and a result state to the
        /// control. It is called directly, not through Invoke, so it runs on the thread that
        /// delivered the result.
        /// </summary>
        public void updateKonfigurationTabState(string name, state state)
        {
            PluginBasisInfoControl control = (PluginBasisInfoControl)(this.control);
            control.pluginStateHandler_StateChanged(name, state);
        }

        /// <summary>
        /// Fills three field pairs from one lookup result: the message, the host name and the
        /// address. A missing key shows N/A with error for that field even when the test passed.
        /// For example, a success carrying only resolvedAddress shows the address as success and
        /// the host name as N/A/error.
        /// </summary>
        public void setNsLookupTestdata(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                // A null resultData passes this cast. The first ContainsKey call below then throws
                // and is logged, after the message and state are already on screen.
                Hashtable testResultData = (Hashtable)testResult.resultData;

                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                // The result is folded into the plugin state before any UI call, so it still
                // counts if the control cannot be updated.
                this.updatePluginState(testResult.state);

                // Invoke runs the update on the control's UI thread and blocks until it finishes,
                // so each text and its state view are set in this order.
                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtDNSVerfuegbarkeit(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvDNSVerfuegbarkeit(), testResult.state });

                if (testResultData.ContainsKey("resolvedHostname"))
                {
                    // Convert.ToString returns an empty string for a null entry rather than
                    // throwing.
                    control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtHostname(), Convert.ToString(testResultData["resolvedHostname"]) });
                    control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvHostname(), testResult.state });
                }
                else
                {
                    control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtHostname(), "N/A" });
                    control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvHostname(), state.error });
                }

                if (testResultData.ContainsKey("resolvedAddress"))
                {
                    control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtIPAdresseV4(), Convert.ToString(testResultData["resolvedAddress"]) });
                    control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvIPAdresseV4(), testResult.state });
                }
                else
                {
                    control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtIPAdresseV4(), "N/A" });
                    control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvIPAdresseV4(), state.error });
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                // Any other failure, such as a resultData of the wrong type, is logged and
                // swallowed. The InvalidOperationException caught just above is dropped silently;
                // Control.Invoke throws it, or its subclass ObjectDisposedException, when the
                // control has no window handle, for example before the tab is created or after it
                // is closed.
                logger.error(e.ToString());
            }
        }

        public void setPingTestdata(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                // This cast runs before updatePluginState. A resultData that is not a Hashtable is
                // therefore logged, and the result does not count toward the plugin state; null
                // passes the cast.
                Hashtable testResultData = (Hashtable)testResult.resultData;

                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtPingErreichbarkeit(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvPingErreichbarkeit(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// resultData is never read here, so any payload type is accepted, and only the message and
        /// state are shown.
        /// </summary>
        public void setSocketConnectTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtSocketErreichbarkeit(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvSocketErreichbarkeit(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Same message-and-state pattern as the socket handler, writing to the remote registry
        /// field pair.
        /// </summary>
        public void setRemoteRegistryTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtRemoteRegistry(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvRemoteRegistry(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Shows the client version test in its own field pair. No payload is read, so the message
        /// text is all the user sees.
        /// </summary>
        public void setACClientVersionTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtACClientVersion(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvACClientVersion(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Reports WMI reachability alone. Its result counts toward the overall state like every
        /// other test.
        /// </summary>
        public void setWmiAvailabilityTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtWMIErreichbarkeit(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvWMIErreichbarkeit(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Besides the overall state, marks the disk sub-tab with the test's state. It then fills
        /// up to three areas: the free space field, the disk summary and the disk grid.
        /// </summary>
        public void setWmiHDCTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);
                // The sub-tab is marked before any Invoke, so a later UI failure leaves the tab
                // marker and the plugin state already updated.
                this.updateKonfigurationTabState("tabKonfigurationPageDisk", testResult.state);

                // The free space pair is written only when the key exists; otherwise the field
                // keeps whatever it showed before.
                if (((Hashtable)testResult.resultData).ContainsKey("freeSystemPartitionSpace"))
                {
                    // The stored value is passed as the raw object, with no Convert.ToString as in
                    // the lookup handler.
                    control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtFreeSystemPartitionSpace(), ((Hashtable)testResult.resultData)["freeSystemPartitionSpace"] });
                    // The state view uses its own freeSystemPartitionSpaceState entry, so this
                    // field can show warning while the test as a whole is success.
                    control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvFreeSystemPartitionSpace(), ((Hashtable)testResult.resultData)["freeSystemPartitionSpaceState"] });
                }

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtKonfigurationDiskDrives(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvKonfigurationDiskDrives(), testResult.state });

                // The grid is refreshed only for a present, non-null table; otherwise its previous
                // rows remain.
                if (((Hashtable)testResult.resultData).ContainsKey("computerSystemConfData"))
                {
                    KeyValueDataTable computerSystemConfData = (KeyValueDataTable)((Hashtable)testResult.resultData)["computerSystemConfData"];
                    if (computerSystemConfData != null)
                    {
                        control.Invoke(new PluginBasisInfoControl.UpdateDataGridViewHandler(control.UpdateDataGridView), new object[] { control.getDgvKonfigurationDiskDrives(), computerSystemConfData });
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Same shape as the disk handler, but for the general configuration sub-tab. It reads the
        /// same computerSystemConfData key and puts that table into the general configuration grid
        /// instead.
        /// </summary>
        public void setWmiCSCTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;

            try
            {
                this.updatePluginState(testResult.state);
                this.updateKonfigurationTabState("tabKonfigurationPageAllgemein", testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtKonfiguration(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvKonfiguration(), testResult.state });

                // As in the disk handler, a result without this key still updates the message and
                // state, and leaves the grid's earlier rows on screen.
                if (((Hashtable)testResult.resultData).ContainsKey("computerSystemConfData"))
                {
                    KeyValueDataTable computerSystemConfData = (KeyValueDataTable)((Hashtable)testResult.resultData)["computerSystemConfData"];
                    if (computerSystemConfData != null)
                    {
                        control.Invoke(new PluginBasisInfoControl.UpdateDataGridViewHandler(control.UpdateDataGridView), new object[] { control.getDgvKonfiguration(), computerSystemConfData });
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Writes the directory test's message and state to the control's IsCATSystem field pair,
        /// with no payload read.
        /// </summary>
        public void setADOUTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            try
            {
                PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;
                this.updatePluginState(testResult.state);

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtIsCATSystem(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvIsCATSystem(), testResult.state });
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Unlike the WMI handlers, resultData itself is the table here. A null table still updates
        /// the message and state and leaves the grid unchanged.
        /// </summary>
        public void setHaniTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;

            try
            {
                this.updatePluginState(testResult.state);
                this.updateKonfigurationTabState("tabPageHANI", testResult.state);

                // A resultData of another type throws InvalidCastException here. By then the
                // plugin state and the sub-tab marker already reflect the result, but the text
                // fields are not written.
                KeyValueDataTable haniData = (KeyValueDataTable)testResult.resultData;

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtHANI(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvHANI(), testResult.state });

                if (haniData != null)
                {
                    control.Invoke(new PluginBasisInfoControl.UpdateDataGridViewHandler(control.UpdateDataGridView), new object[] { control.getDgvHANI(), haniData });
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }

        /// <summary>
        /// Mirrors the HANI handler for the user profile sub-tab, with resultData again used
        /// directly as the table.
        /// </summary>
        public void setUserProfileTestData(TestTierConfigurationEntry testConf, TestResult testResult)
        {
            PluginBasisInfoControl control = (PluginBasisInfoControl)this.control;

            try
            {
                this.updatePluginState(testResult.state);
                this.updateKonfigurationTabState("tabUserprofile", testResult.state);

                // A null result leaves the profile grid as it was. A non-table payload fails here,
                // after the state updates above, and is logged.
                KeyValueDataTable userprofiles = (KeyValueDataTable)testResult.resultData;

                control.Invoke(new PluginBasisInfoControl.UpdateTextHandler(control.UpdateTextControl), new object[] { control.getTxtUserprofile(), testResult.message });
                control.Invoke(new PluginBasisInfoControl.UpdateStateviewHandler(control.UpdateStateviewer), new object[] { control.getStvUserprofile(), testResult.state });

                if (userprofiles != null)
                {
                    control.Invoke(new PluginBasisInfoControl.UpdateDataGridViewHandler(control.UpdateDataGridView), new object[] { control.getDgvUserprofile(), userprofiles });
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception e)
            {
                logger.error(e.ToString());
            }
        }
    }
}
