/*
 * Tests the plug-in from the host's side: each test builds a main dialog with a chosen set of test
 * ids, starts the plug-in in the host's order, publishes results on the test's own thread and
 * checks the tab through its getters. Console.Error is redirected into a StringWriter so that
 * errors the plug-in logs can be counted, and it is put back in Dispose. xUnit creates a new
 * instance for each test, so every test gets a fresh plug-in, dialog and log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CatChecker.Library;
using CatChecker.Library.StateViewer;
using CatChecker.Library.CatCheckerDataSet;
using CatChecker.PluginBasisinfo;
using CatChecker.PluginLibrary;
using CatChecker.TestLibrary;
using CatChecker.UserInterface.Controls;
using CatChecker.UserInterface.Main;
using Xunit;

namespace CatChecker.Tests
{
    /// <summary>
    /// Each test joins the plug-in to a main dialog as the host does, hands results to the dialog
    /// and reads the Basisinfo tab back.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// A new Plugin per test instance, so no state or handler carries over from one test to the
        /// next.
        /// </summary>
        private IPlugin plugin = new Plugin();
        private mainDialog dialog;
        private PluginBasisInfoControl tab;
        /// <summary>
        /// Kept before the constructor redirects, so Dispose can restore the real error stream.
        /// </summary>
        private TextWriter stderr = Console.Error;
        private StringWriter log = new StringWriter();

        public PluginTests()
        {
            // The library's logger writes to Console.Error, so its messages collect in log, where
            // tests count them.
            Console.SetError(log);
        }

        public void Dispose()
        {
            Console.SetError(stderr);
            // Every test calls start, so dialog is set by the time Dispose runs.
            dialog.Dispose();
        }

        /// <summary>
        /// Only ids passed here get a configuration; the dialog's lookup returns null for every
        /// other id. Start must come before initUI, in the same order the example host uses.
        /// </summary>
        private void start(bool show, params int[] ids)
        {
            List<TestTierConfigurationEntry> configurations = new List<TestTierConfigurationEntry>();
            foreach (int id in ids)
            {
                configurations.Add(new TestTierConfigurationEntry(id));
            }
            dialog = new mainDialog(configurations);
            Form frm = dialog;
            LoginItem loginItem = new LoginItem();
            plugin.Start(dialog, ref frm, ref loginItem);
            plugin.initUI();
            // The tests read the plug-in's control property and cast it to reach the tab's
            // getters.
            tab = (PluginBasisInfoControl)((Plugin)plugin).control;
            if (show)
            {
                // Showing the dialog creates window handles; with show false the tab has none.
                dialog.Show();
            }
        }

        private void startAll()
        {
            // The eleven ids the tests below use: 1 DNS, 2 ping, 3 socket, 4 WMI, 5 drives, 6
            // computer configuration, 12 remote registry, 13 client version, 23 CAT system, 25
            // HANI and 30 user profiles.
            start(true, 1, 2, 3, 4, 5, 6, 12, 13, 23, 25, 30);
        }

        private void publish(int id, state state, string message, object resultData)
        {
            // Listeners are called on the test's thread before this returns, so a check straight
            // after sees the result.
            dialog.publishTestResult(id, new TestResult(state, message, resultData));
        }

        /// <summary>
        /// Takes keys and values alternately; ("a", 1, "b", 2) gives {a: 1, b: 2}. An odd count
        /// fails on the last key, where i + 1 is past the end.
        /// </summary>
        private static Hashtable values(params object[] keysAndValues)
        {
            Hashtable values = new Hashtable();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                values[keysAndValues[i]] = keysAndValues[i + 1];
            }
            return values;
        }

        /// <summary>
        /// table(2) gives the rows (key0, value0) and (key1, value1).
        /// </summary>
        private static KeyValueDataTable table(int rows)
        {
            KeyValueDataTable table = new KeyValueDataTable();
            for (int i = 0; i < rows; i++)
            {
                table.Rows.Add("key" + i, "value" + i);
            }
            return table;
        }

        private static void shows(string text, state state, TextBox textBox, StateViewer stateViewer)
        {
            Assert.Equal(text, textBox.Text);
            Assert.Equal(state, stateViewer.state);
        }

        /// <summary>
        /// Controls.Find searches every level below the tab by control Name, so the sub-tab page is
        /// found by the name addSeite gave it; [0] throws if no page has that name.
        /// </summary>
        private void subTabShows(state state, string name)
        {
            Assert.Equal((int)state, ((TabPage)tab.Controls.Find(name, true)[0]).ImageIndex);
        }

        [Fact]
        public void initUIAddsTheTabAndOnlyConfiguredTestsReachIt()
        {
            start(true, 2);
            Assert.Same(dialog, tab.FindForm());
            // The parent is the page addTabPage made, whose header and tooltip come from the
            // plug-in's name and description.
            Assert.Equal("Basisinfo", tab.Parent.Text);
            Assert.Equal("Basisinfo", ((TabPage)tab.Parent).ToolTipText);

            publish(2, state.success, "Antwort", null);
            // Id 3 has no configuration here, so the socket field stays empty and the error does
            // not reach the overall state, which stays success.
            publish(3, state.error, "keine Verbindung", null);
            shows("Antwort", state.success, tab.getTxtPingErreichbarkeit(), tab.getStvPingErreichbarkeit());
            shows("", state.notAvailable, tab.getTxtSocketErreichbarkeit(), tab.getStvSocketErreichbarkeit());
            Assert.Equal(state.success, plugin.state);
        }

        [Fact]
        public void dnsLookupShowsHostnameAndAddressOrNAWithError()
        {
            startAll();
            publish(1, state.warning, "aufgelöst", values("resolvedHostname", "pc0815", "resolvedAddress", "127.0.0.1"));
            shows("aufgelöst", state.warning, tab.getTxtDNSVerfuegbarkeit(), tab.getStvDNSVerfuegbarkeit());
            shows("pc0815", state.warning, tab.getTxtHostname(), tab.getStvHostname());
            shows("127.0.0.1", state.warning, tab.getTxtIPAdresseV4(), tab.getStvIPAdresseV4());

            // An empty Hashtable still sets the DNS field from the result, but hostname and
            // address fall back to N/A with the error state.
            publish(1, state.success, "teilweise", new Hashtable());
            shows("teilweise", state.success, tab.getTxtDNSVerfuegbarkeit(), tab.getStvDNSVerfuegbarkeit());
            shows("N/A", state.error, tab.getTxtHostname(), tab.getStvHostname());
            shows("N/A", state.error, tab.getTxtIPAdresseV4(), tab.getStvIPAdresseV4());
        }

        [Fact]
        public void eachSingleFieldResultReachesItsOwnField()
        {
            startAll();
            publish(2, state.success, "Ping", null);
            publish(3, state.warning, "Socket", null);
            publish(4, state.error, "WMI", null);
            publish(12, state.success, "Registry", null);
            publish(13, state.warning, "Version", null);
            publish(23, state.error, "OU", null);
            shows("Ping", state.success, tab.getTxtPingErreichbarkeit(), tab.getStvPingErreichbarkeit());
            shows("Socket", state.warning, tab.getTxtSocketErreichbarkeit(), tab.getStvSocketErreichbarkeit());
            shows("WMI", state.error, tab.getTxtWMIErreichbarkeit(), tab.getStvWMIErreichbarkeit());
            shows("Registry", state.success, tab.getTxtRemoteRegistry(), tab.getStvRemoteRegistry());
            shows("Version", state.warning, tab.getTxtACClientVersion(), tab.getStvACClientVersion());
            shows("OU", state.error, tab.getTxtIsCATSystem(), tab.getStvIsCATSystem());
        }

        [Fact]
        public void diskConfigurationShowsFreeSpaceWithItsOwnStateDrivesGridAndSubTab()
        {
            startAll();
            // Free space takes its state from its own key (warning), not from the result
            // (success); the drive grid reads the computerSystemConfData table.
            publish(5, state.success, "2 Laufwerke", values("freeSystemPartitionSpace", "3,2 GB", "freeSystemPartitionSpaceState", state.warning, "computerSystemConfData", table(2)));
            shows("3,2 GB", state.warning, tab.getTxtFreeSystemPartitionSpace(), tab.getStvFreeSystemPartitionSpace());
            shows("2 Laufwerke", state.success, tab.getTxtKonfigurationDiskDrives(), tab.getStvKonfigurationDiskDrives());
            Assert.Equal(2, tab.getDgvKonfigurationDiskDrives().Rows.Count);
            subTabShows(state.success, "tabKonfigurationPageDisk");

            // Without the free-space key, and without a table, that field and the grid keep their content.
            publish(5, state.error, "1 Laufwerk", new Hashtable());
            shows("3,2 GB", state.warning, tab.getTxtFreeSystemPartitionSpace(), tab.getStvFreeSystemPartitionSpace());
            shows("1 Laufwerk", state.error, tab.getTxtKonfigurationDiskDrives(), tab.getStvKonfigurationDiskDrives());
            Assert.Equal(2, tab.getDgvKonfigurationDiskDrives().Rows.Count);
            // The sub-tab header follows the result's state even though the grid kept its old
            // rows.
            subTabShows(state.error, "tabKonfigurationPageDisk");
        }

        [Fact]
        public void computerSystemHaniAndUserProfilesFillTheirGridAndSubTab()
        {
            startAll();
            // Test 6 wraps its table in a Hashtable under computerSystemConfData, while tests 25
            // and 30 pass the table itself as the result data.
            publish(6, state.warning, "Konfiguration", values("computerSystemConfData", table(3)));
            publish(25, state.success, "HANI", table(1));
            publish(30, state.error, "Profile", table(2));
            shows("Konfiguration", state.warning, tab.getTxtKonfiguration(), tab.getStvKonfiguration());
            shows("HANI", state.success, tab.getTxtHANI(), tab.getStvHANI());
            shows("Profile", state.error, tab.getTxtUserprofile(), tab.getStvUserprofile());
            Assert.Equal(3, tab.getDgvKonfiguration().Rows.Count);
            Assert.Equal(1, tab.getDgvHANI().Rows.Count);
            Assert.Equal(2, tab.getDgvUserprofile().Rows.Count);
            subTabShows(state.warning, "tabKonfigurationPageAllgemein");
            subTabShows(state.success, "tabPageHANI");
            subTabShows(state.error, "tabUserprofile");
        }

        [Fact]
        public void resultDataOfTheWrongTypeIsLoggedAndChangesNoField()
        {
            startAll();
            // A string where a Hashtable or table is expected, and a Hashtable where a table is
            // expected: each should log one InvalidCastException and leave its text and indicator
            // untouched.
            publish(1, state.error, "DNS", "kein Hashtable");
            publish(25, state.error, "HANI", new Hashtable());
            publish(30, state.error, "Profile", "keine Tabelle");
            shows("", state.notAvailable, tab.getTxtDNSVerfuegbarkeit(), tab.getStvDNSVerfuegbarkeit());
            shows("", state.notAvailable, tab.getTxtHANI(), tab.getStvHANI());
            shows("", state.notAvailable, tab.getTxtUserprofile(), tab.getStvUserprofile());
            Assert.Equal(3, Regex.Matches(log.ToString(), "InvalidCastException").Count);
        }

        [Fact]
        public void overallStateFoldsResults()
        {
            startAll();
            List<string> changes = new List<string>();
            // Subscribed after startAll, so only changes caused by the results below are recorded.
            plugin.StateChanged += delegate(string name, state state) { changes.Add(name + ": " + state); };
            publish(2, state.success, "", null);
            publish(3, state.warning, "", null);
            publish(4, state.success, "", null);
            Assert.Equal(state.warning, plugin.state);
            publish(12, state.error, "", null);
            Assert.Equal(state.error, plugin.state);
            publish(13, state.success, "", null);
            publish(23, state.warning, "", null);
            Assert.Equal(state.error, plugin.state);
            // Six results but three events: the overall state is the worst seen so far in the
            // enum's order, and an event is expected only when it changes, so the success after
            // warning and the later success and warning after error raise none.
            Assert.Equal(new[] { "Basisinfo: success", "Basisinfo: warning", "Basisinfo: error" }, changes);
        }

        [Fact]
        public void resetUIClearsTheTabAndTheNextResultSetsTheState()
        {
            startAll();
            publish(2, state.error, "Ping", null);
            publish(25, state.success, "HANI", table(1));
            // After the reset the text boxes, indicators, grid and overall state are all back to
            // empty or notAvailable.
            plugin.resetUI();
            shows("", state.notAvailable, tab.getTxtPingErreichbarkeit(), tab.getStvPingErreichbarkeit());
            shows("", state.notAvailable, tab.getTxtHANI(), tab.getStvHANI());
            Assert.Equal(0, tab.getDgvHANI().Rows.Count);
            Assert.Equal(state.notAvailable, plugin.state);

            publish(3, state.warning, "Socket", null);
            // The earlier error no longer counts: the first result after a reset sets the overall
            // state by itself.
            Assert.Equal(state.warning, plugin.state);
        }

        [Fact]
        public void aResultBeforeTheTabHasAHandleIsIgnoredSilently()
        {
            // Without showing, the tab has no window handle; the result is expected to be dropped
            // without any log entry.
            start(false, 2);
            publish(2, state.error, "Ping", null);
            Assert.Equal("", tab.getTxtPingErreichbarkeit().Text);
            Assert.Equal("", log.ToString());
        }

        [Fact]
        public void textFieldsSuppressTypingButPassArrowsAndCtrlC()
        {
            startAll();
            // One text box from the top rows and one from a sub-tab page, so both kinds of row are
            // covered.
            foreach (TextBox textBox in new TextBox[] { tab.getTxtHostname(), tab.getTxtHANI() })
            {
                Assert.True(pressSuppressed(textBox, Keys.A));
                Assert.True(pressSuppressed(textBox, Keys.Back));
                Assert.False(pressSuppressed(textBox, Keys.Left));
                Assert.False(pressSuppressed(textBox, Keys.Control | Keys.C));
            }
        }

        /// <summary>
        /// OnKeyDown is protected, so reflection calls it; it raises KeyDown on the text box, and
        /// any handler there can set SuppressKeyPress, which is returned.
        /// </summary>
        private static bool pressSuppressed(TextBox textBox, Keys keys)
        {
            KeyEventArgs e = new KeyEventArgs(keys);
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(textBox, new object[] { e });
            return e.SuppressKeyPress;
        }
    }
}
