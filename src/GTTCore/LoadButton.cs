/*
 * Toolbar button exported through MEF as an IGTTToolbarButton and also under the contract name
 * "LoadButton". When pressed, it finds the commands tab through the imported GUI and asks its
 * editor to open a file.
 */
using System.ComponentModel.Composition;
using GTTInterfaces;
using System.Windows.Forms;

namespace GTTCore
{
    [Export(typeof(IGTTToolbarButton)),
    Export("LoadButton")]
    public class LoadButton : IGTTToolbarButton
    {
        [Import]
        public IGTTGui Gui;

        #region IGTTToolbarButton Members

        public double PreferedPlace
        {
            get { return 1; }
        }

        public string ToolTip
        {
            get { return "Open"; }
        }

        public System.Drawing.Icon Icon
        {
            get { return GTTCore.Resource1.folder_open; }
        }

        public void Activate()
        {
            TabPage commands = Gui.GetTab(typeof(CommandsTab));
            // Controls[0] throws if the tab has no controls. The exact type comparison below skips
            // any control that is not exactly CommandsGui, including subclasses.
            object control = commands.Controls[0];
            
            if(control.GetType() == typeof(CommandsGui))
            {
                CommandsGui gui = (CommandsGui)control;
                gui.Open();
            }
        }

        #endregion
    }
}
