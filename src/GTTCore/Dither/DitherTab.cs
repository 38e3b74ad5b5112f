/*
 * Exports the Dither page as a project tab with Order 3, placed after Commands and Fonts, and
 * builds a new DitherGui each time it is initialized.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using GTTInterfaces;

namespace Dither
{
    [Export(typeof(IGTTProjectTab))]
    class DitherTab : IGTTProjectTab
    {
        public string Title
        {
            get { return "Dither"; }
        }

        public int Order
        {
            get { return 3; }
        }

        public UserControl Initialize()
        {
            return new DitherGui();
        }
    }
}
