/*
 * Lets components fetch the current tab or a tab by type.
 */
using System;
using System.Windows.Forms;

namespace GTTInterfaces
{
    public interface IGTTGui
    {
        TabPage GetCurrentTab();
        TabPage GetTab(Type TargetType);
    }
}
