/*
 * Tests for the Fonts tab. One runs FontBuilder in a separate application domain and checks that
 * it writes the output and changes Settings.Default.Seq. The other checks that the range grid's
 * editing control lets hex digits through and swallows other keys.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GTT;
using GTTCore.Fonts;
using GTTCore.Properties;
using Xunit;

namespace GTTTests
{
    public class FontTests
    {
        [Fact]
        public void FontBuilderWritesTheFontAndMovesSeqOn()
        {
            // FontBuilder joins "extra/" to the base folder, which ends in '/' in the program's domain but not in xunit's
            // the build runs there and hands its results back, since xunit's assertion exceptions cannot cross domains
            AppDomain domain = AppDomain.CreateDomain("Fonts", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory + "/" });
            try
            {
                // Deleted first, so File.Exists proves this run wrote the file.
                File.Delete(Output);
                domain.DoCallBack(BuildFont);
                // Values pass back from the child domain through GetData; bool and int both cross
                // the boundary.
                Assert.True((bool)domain.GetData("built"));
                Assert.True(File.Exists(Output));
                Assert.NotEqual(domain.GetData("seqBefore"), domain.GetData("seqAfter"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// A static field is set up again in each domain; both compute the same temp path.
        /// </summary>
        static readonly string Output = Path.Combine(Path.GetTempPath(), "Test.pe");

        /// <summary>
        /// Runs inside the child domain and reports its results only through SetData.
        /// </summary>
        static void BuildFont()
        {
            string fntdef = Path.Combine(Path.GetTempPath(), "Test.fntdef");
            File.WriteAllLines(fntdef, new[] { "SelectFont \"FN:DejaVu Sans,HT:12\"", "ImportRange 32 126" });
            AppDomain.CurrentDomain.SetData("seqBefore", Settings.Default.Seq);
            AppDomain.CurrentDomain.SetData("built", new FontBuilder(fntdef).Run(Output));
            AppDomain.CurrentDomain.SetData("seqAfter", Settings.Default.Seq);
        }

        [Fact]
        public void RangeCellTakesOnlyHexDigits()
        {
            using (MainForm form = new MainForm())
            {
                MyDataGrid ranges = ((FontsGui)form.GetTab(typeof(FontsTab)).Controls[0]).Ranges;
                form.Show();
                ranges.CurrentCell = ranges[0, 0];
                Assert.True(ranges.BeginEdit(true));
                Assert.True(Press(ranges.EditingControl, 'g'));
                Assert.False(Press(ranges.EditingControl, 'b'));
            }
        }

        static bool Press(Control control, char key)
        {
            KeyPressEventArgs args = new KeyPressEventArgs(key);
            // OnKeyPress is protected, so reflection calls it on the editing control to run the
            // same handlers a real key press would.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
            // Handled true means the key was swallowed: 'g' is not a hex digit, 'b' is.
            return args.Handled;
        }
    }
}
