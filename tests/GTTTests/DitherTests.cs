/*
 * Tests for ColorDither: each pixel of the result must fit the chosen bits per channel, and
 * Rescale decides whether a small image covers the whole result.
 */
using System.Drawing;
using Dither;
using Xunit;

namespace GTTTests
{
    public class DitherTests
    {
        static bool Holds(int value, int bits)
        {
            // Every value the given bits can hold is a multiple of 2^(8-bits), or 255 at the top.
            // For 5 bits the step is 8, so 248 and 255 pass and 250 fails.
            return value % (1 << (8 - bits)) == 0 || value == 255;
        }

        [Fact]
        public void ProcessGivesOnlyColoursTheBitsCanHold()
        {
            Bitmap gradient = new Bitmap(480, 272);
            for (int x = 0; x < 480; x++)
            {
                for (int y = 0; y < 272; y++)
                {
                    // Red runs 0 to 255 across x, green 0 to 255 down y, and blue wraps every 256
                    // steps, so every level of each channel is tested.
                    gradient.SetPixel(x, y, Color.FromArgb(x * 255 / 479, y * 255 / 271, (x + y) % 256));
                }
            }
            ColorDither dither = new ColorDither(gradient) { _BitsR = 5, _BitsG = 6, _BitsB = 5 };
            dither.Process();
            Assert.Equal(new Size(480, 272), dither.Result.Size);
            for (int x = 0; x < 480; x++)
            {
                for (int y = 0; y < 272; y++)
                {
                    Color c = dither.Result.GetPixel(x, y);
                    Assert.True(Holds(c.R, 5) && Holds(c.G, 6) && Holds(c.B, 5), "(" + x + ", " + y + ") is " + c);
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RescaleFillsTheWholeResult(bool rescale)
        {
            Bitmap small = new Bitmap(48, 27);
            using (Graphics g = Graphics.FromImage(small))
            {
                g.Clear(Color.White);
            }
            ColorDither dither = new ColorDither(small) { Rescale = rescale };
            dither.Process();
            // Only when the white 48x27 source is stretched does the bottom-right pixel at (479,
            // 271) come out light.
            Assert.Equal(rescale, dither.Result.GetPixel(479, 271).G > 128);
        }
    }
}
