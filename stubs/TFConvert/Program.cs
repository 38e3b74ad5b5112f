// Stand-in for the .NET Micro Framework's TFConvert.exe: reads a .fntdef (SelectFont and ImportRange
// lines) and writes a .tinyfont whose 22 byte header holds "TFNT", the font's height, the number of
// ranges and of characters, a reserved int and the resource id (0 until FontBuilder patches it), then
// each range's first and last character. Usage: TFConvert input.fntdef output.tinyfont
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TFConvert
{
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                int height = 0;
                List<int[]> ranges = new List<int[]>();
                foreach (string line in File.ReadAllLines(args[0]).Select(text => text.Trim()).Where(text => text != "" && !text.StartsWith("#")))
                {
                    Match font = Regex.Match(line, "^SelectFont \"(?:.*,)?HT:(\\d+)");
                    Match range = Regex.Match(line, "^ImportRange (\\d+) (\\d+)$");
                    if (font.Success)
                        height = int.Parse(font.Groups[1].Value);
                    else if (range.Success)
                        ranges.Add(new[] { int.Parse(range.Groups[1].Value), int.Parse(range.Groups[2].Value) });
                    else
                        throw new InvalidDataException("Unknown line: " + line);
                }
                using (BinaryWriter writer = new BinaryWriter(File.Create(args[1])))
                {
                    writer.Write(Encoding.ASCII.GetBytes("TFNT"));
                    writer.Write(height);
                    writer.Write(ranges.Count);
                    writer.Write(ranges.Sum(range => range[1] - range[0] + 1));
                    writer.Write(0);
                    writer.Write((short)0);
                    foreach (int[] range in ranges)
                    {
                        writer.Write(range[0]);
                        writer.Write(range[1]);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("TFConvert: " + ex.Message);
                return 1;
            }
        }
    }
}
