/*
 * Exports the Commands page as a project tab with Order 1, ahead of Fonts (2) and Dither (3). MEF
 * fills Channel, and Initialize hands it to the new CommandsGui.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using GTTInterfaces;

namespace GTTCore
{
    [Export(typeof(IGTTProjectTab))]
    public class CommandsTab : IGTTProjectTab
    {
        [Import]
        public ICommunicationChannel Channel;

        public string Title
        {
            get { return "Commands"; }
        }

        public int Order
        {
            get { return 1; }
        }

        public UserControl Initialize()
        {
            return new CommandsGui(Channel);
        }
    }
}
