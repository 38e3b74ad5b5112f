/*
 * Tab page that reduces an image's colour depth. Open loads a bitmap into Source and runs Process
 * at once. Process builds a fresh ColorDither from the current bit counts and the Rescale box and
 * shows its Result. Save writes the last Result as PNG. Process and Save do nothing until an image
 * has been opened.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using GTTCore;

namespace Dither
{
    class DitherGui : UserControl
    {
        Bitmap Source;
        ColorDither Dithered;
        /// <summary>
        /// Each channel takes 1 to 8 bits.
        /// </summary>
        NumericUpDown BitsR = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 40 };
        NumericUpDown BitsG = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 40 };
        NumericUpDown BitsB = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 40 };
        CheckBox Rescale = new CheckBox { Text = "Rescale", AutoSize = true };
        PictureBox Picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage };
        FlowLayoutPanel Bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public DitherGui()
        {
            // A ColorDither with no source is made only to read its default bit counts, so the
            // boxes start at ColorDither's own defaults.
            ColorDither defaults = new ColorDither(null);
            BitsR.Value = defaults._BitsR;
            BitsG.Value = defaults._BitsG;
            BitsB.Value = defaults._BitsB;
            Bar.AddButton("Open...", Open);
            Bar.Controls.AddRange(new Control[] { new Label { Text = "Bits R, G, B:", AutoSize = true }, BitsR, BitsG, BitsB, Rescale });
            Bar.AddButton("Dither", Process);
            Bar.AddButton("Save...", Save);
            Controls.AddRange(new Control[] { Picture, Bar });
        }

        void Open()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files|*.*" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                Source = new Bitmap(dialog.FileName);
            }
            Process();
        }

        void Process()
        {
            if (Source == null)
                return;
            // Each run starts again from Source, so changing the settings and dithering again
            // never compounds earlier results.
            Dithered = new ColorDither(Source) { _BitsR = (int)BitsR.Value, _BitsG = (int)BitsG.Value, _BitsB = (int)BitsB.Value, Rescale = Rescale.Checked };
            Dithered.Process();
            Picture.Image = Dithered.Result;
        }

        void Save()
        {
            if (Dithered == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PNG image|*.png" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    Dithered.Result.Save(dialog.FileName, ImageFormat.Png);
            }
        }
    }
}
