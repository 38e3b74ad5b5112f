/*
 * Tab page that turns a chosen system font and a list of hex character ranges into a font file.
 * Generate asks for an output path, writes a font definition to a temporary file and hands it to
 * FontBuilder. The status label shows the font's name and point size. After a build, it reports
 * success, failure or an exception's message instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GTTCore.Fonts
{
    class FontsGui : UserControl
    {
        Font SelectedFont = new Font(FontFamily.GenericSansSerif, 12);
        internal MyDataGrid Ranges = new MyDataGrid { Dock = DockStyle.Fill };
        Label Status = new Label { AutoSize = true };
        FlowLayoutPanel Bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public FontsGui()
        {
            Ranges.Columns.Add("From", "From (hex)");
            Ranges.Columns.Add("To", "To (hex)");
            // Starts with hex 20 to 7E, which is 32 to 126 in decimal.
            Ranges.Rows.Add("20", "7E");
            Bar.AddButton("Font...", ChooseFont);
            Bar.AddButton("Generate", Generate);
            Bar.Controls.Add(Status);
            Controls.AddRange(new Control[] { Ranges, Bar });
            ShowFont();
        }

        void ShowFont()
        {
            Status.Text = SelectedFont.Name + ", " + SelectedFont.SizeInPoints;
        }

        void ChooseFont()
        {
            using (FontDialog dialog = new FontDialog { Font = SelectedFont })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SelectedFont = dialog.Font;
                    ShowFont();
                }
            }
        }

        void Generate()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Font assembly|*.pe|All files|*.*" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    Status.Text = Generate(dialog.FileName) ? "Font written to " + dialog.FileName : "Font generation failed";
                }
                catch (Exception ex)
                {
                    Status.Text = ex.Message;
                }
            }
        }

        // writes the .fntdef for TFConvert, then builds the font from it into output
        bool Generate(string output)
        {
            // The height is the point size rounded, where halves round to even: a "Sans" font at
            // 12.5 pt gives SelectFont "FN:Sans,HT:12".
            List<string> lines = new List<string> { string.Format("SelectFont \"FN:{0},HT:{1}\"", SelectedFont.Name, (int)Math.Round(SelectedFont.SizeInPoints)) };
            foreach (DataGridViewRow row in Ranges.Rows)
            {
                if (!row.IsNewRow)
                    lines.Add(string.Format("ImportRange {0} {1}", Convert.ToInt32((string)row.Cells[0].Value, 16), Convert.ToInt32((string)row.Cells[1].Value, 16)));
            }
            // The same temporary file name is used and overwritten on each run.
            string fntdef = Path.Combine(Path.GetTempPath(), "Font.fntdef");
            File.WriteAllLines(fntdef, lines);
            return new FontBuilder(fntdef).Run(output);
        }
    }
}
