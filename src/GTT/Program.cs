/*
 * Starts the program on an STA thread and runs the main window's message loop until the window
 * closes.
 */
using System;
using System.Windows.Forms;

namespace GTT
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
