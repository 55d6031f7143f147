// Stand-in for the host application's plug-in library: the contracts between host and plug-in,
// with only the members that the plug-in and the example host call.
using System.Windows.Forms;
using CatChecker.Library;
using CatChecker.Library.StateViewer;
using CatChecker.UserInterface.Controls;

namespace CatChecker.PluginLibrary
{
    /// <summary>What the host calls on a plug-in.</summary>
    public interface IPlugin
    {
        string name { get; }
        string description { get; }
        state state { get; }
        event StateChangedEventHandler StateChanged;
        void Start(ICallback callback, ref Form frm, ref LoginItem id);
        void initUI();
        void resetUI();
    }

    /// <summary>Handed to a plug-in by the host; the main dialog implements it.</summary>
    public interface ICallback
    {
    }

    public interface IPluginControl
    {
        ICallback myPlugin { get; set; }
        XMLConfParser conf { get; set; }
    }

    public abstract class AbstractPlugin
    {
        /// <summary>Clears every text box, state indicator and grid below the given control.</summary>
        public void resetUI(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is TextBox)
                {
                    child.Text = "";
                }
                else if (child is StateViewer)
                {
                    ((StateViewer)child).state = state.notAvailable;
                }
                else if (child is DataGridView)
                {
                    ((DataGridView)child).DataSource = null;
                }
                resetUI(child);
            }
        }
    }
}
