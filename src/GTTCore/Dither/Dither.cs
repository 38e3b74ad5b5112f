/*
 * Reduces a bitmap's colour depth with error-diffusion dithering. Process draws the source onto a
 * new target-size bitmap, stretched when Rescale is set and otherwise at its own size from the
 * top-left corner. It then copies the three channels into integer arrays, dithers each to its bit
 * count, and writes the pixels back into Result. The arrays are indexed [x, y] and must be at
 * least the target size, which holds because they are taken from the target-size bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dither
{
    class ColorDither
    {
        Bitmap _Bitmap;
        public int _BitsR;
        public int _BitsG;
        public int _BitsB;
        Bitmap _Result;
        public Bitmap Result 
        {
            get { return _Result; }
        }
        public int _TargetWidth = 480;
        public int _TargetHeight = 272;
        
        /// <summary>
        /// Shared across calls, so repeated Process runs can give different blue output.
        /// </summary>
        Random R = new Random();
        
        public ColorDither(Bitmap B)
        {
            _Bitmap = B;
            _BitsR = _BitsB = _BitsG = 8;
        }

        /// <summary>
        /// Quantises each value by keeping its top depth bits, then spreads the rounding error to
        /// unvisited neighbours: 7/16 to the right, 3/16 below-left, 4/16 below and 1/16
        /// below-right, all with integer division. For depth 5 and value 203, 203&gt;&gt;3=25 and
        /// 25&lt;&lt;3=200, so diff is 3 and the right neighbour gains 21/16=1.
        /// </summary>
        void Dither(int[,] arr, int depth, bool nukeBit3)
        {
            int w = _TargetWidth;
            int h = _TargetHeight;
            for (int y = 0; y < _TargetHeight; y++)
            {
                for (int x = 0; x < _TargetWidth; x++)
                {
                    int r = arr[x, y] >> (8 - depth);
                    r = r << (8 - depth);

                    // For the blue channel, bit 3 is cleared, and when the low three bits exceed 2
                    // a random coin flip adds 16. With depth 8 and value 13, t=5 and r becomes 5
                    // or 21, so the carried error is 8 or -8.
                    if (nukeBit3)
                    {
                        int t = r & 7;
                        r &= ~8;

                        if (t > 2 && (R.Next() & 1) == 1)   //lie to the dither above..
                            r += 16;

                    }

                    int diff = arr[x, y] - r;
                    if (x < w - 1)
                        arr[x + 1, y] += (diff * 7) / 16;
                    if (y < h - 1)
                    {
                        if (x > 0)
                            arr[x - 1, y + 1] += (diff * 3) / 16;
                        arr[x, y + 1] += (diff * 4) / 16;
                        if (x < w - 1)
                            arr[x + 1, y + 1] += diff / 16;
                    }
                    arr[x, y] = r;
                }
            }

            // Clamping waits until all diffusion is done, because carried error can push values
            // outside 0 to 255 in the meantime.
            for (int x = 0; x < _TargetWidth; x++)
            {
                for (int y = 0; y < _TargetHeight; y++)
                {
                    if (arr[x, y] < 0)
                        arr[x, y] = 0;
                    if (arr[x, y] > 255)
                        arr[x, y] = 255;
                }
            }

        }

        void GetColors(Bitmap bp, out int[,] r, out int[,] g, out int[,] b)
        {
                r = new int[bp.Width, bp.Height];
                g = new int[bp.Width, bp.Height];
                b = new int[bp.Width, bp.Height];

                for (int x = 0; x < bp.Width; x++)
               {
                    for (int y = 0; y < bp.Height; y++)
                    {
                        System.Drawing.Color C = bp.GetPixel(x, y);
                        r[x, y] = C.R;
                        g[x, y] = C.G;
                        b[x, y] = C.B;
                    }
                }
        }

        public bool Rescale { get; set; }
        public void Process()
        {

            Bitmap result;
            if(Rescale)
                result = new Bitmap(_TargetWidth,_TargetHeight);
            else
                result = new Bitmap(_TargetWidth,_TargetHeight);

            Graphics G = Graphics.FromImage(result);
            G.SmoothingMode = SmoothingMode.AntiAlias;
            G.InterpolationMode = InterpolationMode.HighQualityBilinear;
            if(Rescale==true)
                G.DrawImage(_Bitmap, 0, 0, _TargetWidth, _TargetHeight);
            else
                 G.DrawImage(_Bitmap, 0, 0);
            G.Dispose();

            int[,] r, g, b;
            GetColors(result, out r, out g, out b);

            Dither(r, _BitsR, false);
            Dither(g, _BitsG, false);
            Dither(b, _BitsB, true);


            for (int x = 0; x < result.Width; x++)
            {
                for (int y = 0; y < result.Height; y++)
                {
                    result.SetPixel(x, y, Color.FromArgb(r[x, y], g[x, y], b[x, y]));
                }
            }

            _Result = result;
        }


    }
}
