/*
 * Exports the Fonts page as a project tab with Order 2, between Commands and Dither, and builds a
 * new FontsGui each time it is initialized.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using GTTInterfaces;

namespace GTTCore.Fonts
{
    [Export(typeof(IGTTProjectTab))]
    class FontsTab : IGTTProjectTab
    {
        public string Title
        {
            get { return "Fonts"; }
        }

        public int Order
        {
            get { return 2; }
        }

        public UserControl Initialize()
        {
            return new FontsGui();
        }
    }
}
