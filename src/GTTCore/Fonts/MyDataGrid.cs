/*
 * Grid view that limits typing in its hosted controls, such as cell editors, to hexadecimal
 * characters. Every control added to the grid, and each of its children at any depth, gets a
 * KeyPress filter plus ControlAdded and ControlRemoved hooks. These hooks make controls nested
 * later get the filter, and make removed ones lose it.
 */
using System;
using System.Windows.Forms;

namespace GTTCore.Fonts
{
    class MyDataGrid : DataGridView
    {
        public MyDataGrid()
            : base()
        {

        }



        protected override void OnControlAdded(ControlEventArgs e)
        {
            SubscribeEvents(e.Control);
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            UnsubscribeEvents(e.Control);
            base.OnControlRemoved(e);
        }

        private void SubscribeEvents(Control control)
        {
            control.KeyPress += new KeyPressEventHandler(control_KeyPress);
            control.KeyDown += new KeyEventHandler(control_KeyDown);
            control.ControlAdded += new ControlEventHandler(control_ControlAdded);
            control.ControlRemoved += new ControlEventHandler(control_ControlRemoved);

            // Recursion covers children that already exist when the parent is added.
            foreach (Control child in control.Controls)
            {
                SubscribeEvents(child);
            }
        }

        void control_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void UnsubscribeEvents(Control control)
        {
            control.KeyPress -= new KeyPressEventHandler(control_KeyPress);
            control.ControlAdded -= new ControlEventHandler(control_ControlAdded);
            control.ControlRemoved -= new ControlEventHandler(control_ControlRemoved);

            foreach (Control child in control.Controls)
            {
                UnsubscribeEvents(child);
            }
        }

        private void control_ControlAdded(object sender, ControlEventArgs e)
        {
            SubscribeEvents(e.Control);
        }

        private void control_ControlRemoved(object sender, ControlEventArgs e)
        {
            UnsubscribeEvents(e.Control);
        }

        bool isHex(char c)
        {
            // ToUpper lets lowercase a to f match as well.
            string HEXC = "0123456789ABCDEF";
            return (HEXC.IndexOf(Char.ToUpper(c)) != -1);
        }

        void control_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled discards the key. Only control keys such as backspace, digits and
            // the letters A to F in either case reach the control.
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && !isHex(e.KeyChar))
            {
                e.Handled = true;
            }
        }
    }
}
