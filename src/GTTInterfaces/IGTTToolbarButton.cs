/*
 * Contract for a toolbar button supplying tooltip, icon, placement value and activation action.
 */
using System.Drawing;


namespace GTTInterfaces
{
    public interface IGTTToolbarButton
    {
        string ToolTip { get; }
        Icon Icon { get; }
        void Activate();
        double PreferedPlace { get; }
    }
}
