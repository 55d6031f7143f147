/*
 * Builds the Basisinfo tab out of code: ten label, text box and indicator rows at the top, and
 * below them a sub-tab control with four pages, each holding one such row over a read-only grid.
 * Each sub-tab header shows one of four plain colour squares, picked by using a state's enum
 * number as the image index. The Update methods write a text box, an indicator or a grid directly,
 * and their signatures match the three delegates, so they can be passed to Invoke.
 * pluginStateHandler_StateChanged first moves onto the control's thread and then recolours a
 * header. The getters hand each field to outside code, such as the tests, which fill and read
 * them.
 */
using System.Drawing;
using System.Windows.Forms;
using CatChecker.Library;
using CatChecker.Library.StateViewer;
using CatChecker.Library.CatCheckerDataSet;
using CatChecker.PluginLibrary;
using CatChecker.UserInterface.Controls;

namespace CatChecker.PluginBasisinfo
{
    /// <summary>
    /// The Basisinfo tab: a row of label, text box and state indicator per test, and below it a
    /// sub-tab control whose pages hold a row and a grid each. Each sub-tab header shows a state
    /// as an image from the sub-tab control's ImageList, one image per state.
    /// </summary>
    public class PluginBasisInfoControl : UserControl, IPluginControl
    {
        /// <summary>
        /// Each delegate matches the Update method of the same shape below, so that method can be
        /// wrapped and passed to Control.Invoke.
        /// </summary>
        public delegate void UpdateTextHandler(TextBox textBox, string text);
        public delegate void UpdateStateviewHandler(StateViewer stateViewer, state state);
        public delegate void UpdateDataGridViewHandler(DataGridView dataGridView, KeyValueDataTable data);

        public ICallback myPlugin { get; set; }
        public XMLConfParser conf { get; set; }

        private TextBox txtDNSVerfuegbarkeit, txtHostname, txtIPAdresseV4, txtPingErreichbarkeit, txtSocketErreichbarkeit, txtRemoteRegistry,
            txtACClientVersion, txtWMIErreichbarkeit, txtIsCATSystem, txtFreeSystemPartitionSpace, txtKonfiguration, txtKonfigurationDiskDrives, txtHANI, txtUserprofile;
        private StateViewer stvDNSVerfuegbarkeit, stvHostname, stvIPAdresseV4, stvPingErreichbarkeit, stvSocketErreichbarkeit, stvRemoteRegistry,
            stvACClientVersion, stvWMIErreichbarkeit, stvIsCATSystem, stvFreeSystemPartitionSpace, stvKonfiguration, stvKonfigurationDiskDrives, stvHANI, stvUserprofile;
        private DataGridView dgvKonfiguration, dgvKonfigurationDiskDrives, dgvHANI, dgvUserprofile;
        /// <summary>
        /// Created as a field initializer, so it already exists when the constructor's addSeite
        /// calls add their pages to it.
        /// </summary>
        private TabControl tabKonfiguration = new TabControl();

        public PluginBasisInfoControl()
        {
            // Each addZeile call fills one three-cell row, so the ten calls make ten rows, in this
            // order from the top.
            TableLayoutPanel felder = newTable();
            txtDNSVerfuegbarkeit = addZeile(felder, "DNS-Verfügbarkeit", out stvDNSVerfuegbarkeit);
            txtHostname = addZeile(felder, "Hostname", out stvHostname);
            txtIPAdresseV4 = addZeile(felder, "IP-Adresse (v4)", out stvIPAdresseV4);
            txtPingErreichbarkeit = addZeile(felder, "Ping-Erreichbarkeit", out stvPingErreichbarkeit);
            txtSocketErreichbarkeit = addZeile(felder, "Socket-Erreichbarkeit", out stvSocketErreichbarkeit);
            txtRemoteRegistry = addZeile(felder, "Remote Registry", out stvRemoteRegistry);
            txtACClientVersion = addZeile(felder, "AC-Client-Version", out stvACClientVersion);
            txtWMIErreichbarkeit = addZeile(felder, "WMI-Erreichbarkeit", out stvWMIErreichbarkeit);
            txtIsCATSystem = addZeile(felder, "CAT-System", out stvIsCATSystem);
            txtFreeSystemPartitionSpace = addZeile(felder, "Freier Platz Systempartition", out stvFreeSystemPartitionSpace);

            tabKonfiguration.Dock = DockStyle.Fill;
            tabKonfiguration.ImageList = new ImageList();
            // The colours follow the order of the state enum (notAvailable, success, warning,
            // error), so (int)state is the image index; for example warning is 2, which gives the
            // gold square, matching StateViewer's own colours.
            foreach (Color farbe in new Color[] { Color.Gray, Color.Green, Color.Gold, Color.Red })
            {
                // 16 by 16 is also ImageList's default image size, so no image is scaled.
                Bitmap bild = new Bitmap(16, 16);
                // The using block disposes only the Graphics object; the bitmap stays in the
                // ImageList.
                using (Graphics graphics = Graphics.FromImage(bild))
                {
                    graphics.Clear(farbe);
                }
                tabKonfiguration.ImageList.Images.Add(bild);
            }
            // The first argument becomes TabPage.Name, and pluginStateHandler_StateChanged and the
            // tests look pages up by it; the second is both the header and the row's label.
            txtKonfiguration = addSeite("tabKonfigurationPageAllgemein", "Allgemein", out stvKonfiguration, out dgvKonfiguration);
            txtKonfigurationDiskDrives = addSeite("tabKonfigurationPageDisk", "Laufwerke", out stvKonfigurationDiskDrives, out dgvKonfigurationDiskDrives);
            txtHANI = addSeite("tabPageHANI", "HANI", out stvHANI, out dgvHANI);
            txtUserprofile = addSeite("tabUserprofile", "Benutzerprofile", out stvUserprofile, out dgvUserprofile);

            // The filling control comes first, so that the docked rows take their room before it.
            Controls.Add(tabKonfiguration);
            Controls.Add(felder);
        }

        /// <summary>
        /// Three columns: a fixed 180-pixel label column, a text box column taking all the
        /// remaining width, and an indicator column sized to its content.
        /// </summary>
        private static TableLayoutPanel newTable()
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Top;
            table.AutoSize = true;
            // With only the column count set, added controls flow left to right and wrap onto a
            // new row after every third control.
            table.ColumnCount = 3;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            return table;
        }

        /// <summary>
        /// Adds exactly three controls, so each call fills one complete row; an extra control here
        /// would push every later row out of line.
        /// </summary>
        private static TextBox addZeile(TableLayoutPanel table, string text, out StateViewer stateViewer)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // Anchored only on the left, the label sits vertically centred in its cell instead of
            // at the top.
            label.Anchor = AnchorStyles.Left;
            TextBox textBox = new TextBox();
            textBox.Dock = DockStyle.Fill;
            stateViewer = new StateViewer();
            table.Controls.AddRange(new Control[] { label, textBox, stateViewer });
            return textBox;
        }

        private TextBox addSeite(string name, string text, out StateViewer stateViewer, out DataGridView dataGridView)
        {
            TabPage seite = new TabPage(text);
            seite.Name = name;
            // Every page starts grey, as state.notAvailable, until a state arrives.
            seite.ImageIndex = (int)state.notAvailable;
            TableLayoutPanel zeile = newTable();
            TextBox textBox = addZeile(zeile, text, out stateViewer);
            dataGridView = new DataGridView();
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.ReadOnly = true;
            // Without this the grid would show an empty new-row line, and Rows.Count would be one
            // more than the data; a table of 2 rows would count 3.
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // As in the constructor, the fill-docked grid is added before the top-docked row, so
            // the row keeps its height and the grid takes what is left.
            seite.Controls.Add(dataGridView);
            seite.Controls.Add(zeile);
            tabKonfiguration.TabPages.Add(seite);
            return textBox;
        }

        /// <summary>
        /// None of the three Update methods checks InvokeRequired, so each must already be running
        /// on the control's thread, for example through Invoke with the matching delegate.
        /// </summary>
        public void UpdateTextControl(TextBox textBox, string text)
        {
            textBox.Text = text;
        }

        public void UpdateStateviewer(StateViewer stateViewer, state state)
        {
            stateViewer.state = state;
        }

        public void UpdateDataGridView(DataGridView dataGridView, KeyValueDataTable data)
        {
            // Binding a KeyValueDataTable shows its key and value columns, one grid row per table
            // row.
            dataGridView.DataSource = data;
        }

        /// <summary>
        /// Shows the state on the header of the sub-tab page of that name. Called from the thread
        /// that delivers a result, so it moves onto the control's thread first.
        /// </summary>
        public void pluginStateHandler_StateChanged(string name, state state)
        {
            // Invoke blocks until the same call, with the same arguments, has run on the control's
            // thread; the return then keeps the worker thread from touching the page as well.
            if (InvokeRequired)
            {
                Invoke(new StateChangedEventHandler(pluginStateHandler_StateChanged), new object[] { name, state });
                return;
            }
            // The name must be one of the four page names set in the constructor; the indexer
            // gives null for any other, and the assignment then throws. For example
            // ("tabPageHANI", success) sets index 1, the green square.
            tabKonfiguration.TabPages[name].ImageIndex = (int)state;
        }

        /// <summary>
        /// Each getter returns its field as the constructor set it; no getter creates or changes a
        /// control.
        /// </summary>
        public TextBox getTxtDNSVerfuegbarkeit()
        {
            return txtDNSVerfuegbarkeit;
        }

        public StateViewer getStvDNSVerfuegbarkeit()
        {
            return stvDNSVerfuegbarkeit;
        }

        public TextBox getTxtHostname()
        {
            return txtHostname;
        }

        public StateViewer getStvHostname()
        {
            return stvHostname;
        }

        public TextBox getTxtIPAdresseV4()
        {
            return txtIPAdresseV4;
        }

        public StateViewer getStvIPAdresseV4()
        {
            return stvIPAdresseV4;
        }

        public TextBox getTxtPingErreichbarkeit()
        {
            return txtPingErreichbarkeit;
        }

        public StateViewer getStvPingErreichbarkeit()
        {
            return stvPingErreichbarkeit;
        }

        public TextBox getTxtSocketErreichbarkeit()
        {
            return txtSocketErreichbarkeit;
        }

        public StateViewer getStvSocketErreichbarkeit()
        {
            return stvSocketErreichbarkeit;
        }

        public TextBox getTxtRemoteRegistry()
        {
            return txtRemoteRegistry;
        }

        public StateViewer getStvRemoteRegistry()
        {
            return stvRemoteRegistry;
        }

        public TextBox getTxtACClientVersion()
        {
            return txtACClientVersion;
        }

        public StateViewer getStvACClientVersion()
        {
            return stvACClientVersion;
        }

        public TextBox getTxtWMIErreichbarkeit()
        {
            return txtWMIErreichbarkeit;
        }

        public StateViewer getStvWMIErreichbarkeit()
        {
            return stvWMIErreichbarkeit;
        }

        public TextBox getTxtIsCATSystem()
        {
            return txtIsCATSystem;
        }

        public StateViewer getStvIsCATSystem()
        {
            return stvIsCATSystem;
        }

        public TextBox getTxtFreeSystemPartitionSpace()
        {
            return txtFreeSystemPartitionSpace;
        }

        public StateViewer getStvFreeSystemPartitionSpace()
        {
            return stvFreeSystemPartitionSpace;
        }

        public TextBox getTxtKonfiguration()
        {
            return txtKonfiguration;
        }

        public StateViewer getStvKonfiguration()
        {
            return stvKonfiguration;
        }

        public DataGridView getDgvKonfiguration()
        {
            return dgvKonfiguration;
        }

        public TextBox getTxtKonfigurationDiskDrives()
        {
            return txtKonfigurationDiskDrives;
        }

        public StateViewer getStvKonfigurationDiskDrives()
        {
            return stvKonfigurationDiskDrives;
        }

        public DataGridView getDgvKonfigurationDiskDrives()
        {
            return dgvKonfigurationDiskDrives;
        }

        public TextBox getTxtHANI()
        {
            return txtHANI;
        }

        public StateViewer getStvHANI()
        {
            return stvHANI;
        }

        public DataGridView getDgvHANI()
        {
            return dgvHANI;
        }

        public TextBox getTxtUserprofile()
        {
            return txtUserprofile;
        }

        public StateViewer getStvUserprofile()
        {
            return stvUserprofile;
        }

        public DataGridView getDgvUserprofile()
        {
            return dgvUserprofile;
        }
    }
}
