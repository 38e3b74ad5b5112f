/*
 * Contract for a project tab giving a title, an ordering key and its control.
 */
using System.Windows.Forms;

namespace GTTInterfaces
{
    public interface IGTTProjectTab
    {
        string Title { get; }
        int Order { get; }
        /// <summary>
        /// Returns the control hosted for this tab.
        /// </summary>
        UserControl Initialize();
    }
}
