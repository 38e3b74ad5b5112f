/*
 * Extension method that lets each tab's panel add an auto-sized button that runs a parameterless
 * action.
 */
using System;
using System.Windows.Forms;

namespace GTTCore
{
    static class ButtonBar
    {
        // the tabs' buttons: each calls click
        internal static void AddButton(this FlowLayoutPanel bar, string text, Action click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            bar.Controls.Add(button);
        }
    }
}
