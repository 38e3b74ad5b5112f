/*
 * Converts a user-typed string into the raw bytes for one typed command argument. CommandType
 * selects both the display text and the encoding. GetDescription reads the DescriptionAttribute
 * text declared on CommandParameterType for the display text. Parse turns the input into a byte
 * array according to that type.
 */
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System;
namespace GTTInterfaces
{
    public class CommandParameter
    {
        public string Name { get; set; }
        public CommandParameterType CommandType { get; set; }

        /// <summary>
        /// Falls back to the member name when the enum member carries no DescriptionAttribute.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            var attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
        /// <summary>
        /// Example: a U16 parameter displays as "Unsigned 16 bit number.".
        /// </summary>
        public string CommandParameterDisplayType { get { return CommandParameter.GetDescription(CommandType); } }
        public string Value { get; set; }

        /// <summary>
        /// Parse works only on its argument and does not read Value. Numeric parses throw
        /// FormatException or OverflowException on bad or out-of-range text.
        /// </summary>
        public byte[] Parse(string input)
        {
            List<byte> byteList = new List<byte>();
            switch (this.CommandType)
            {
                case CommandParameterType.U8:
                    byte u8 = byte.Parse(input);
                    byteList.Add(u8);
                    break;
                case CommandParameterType.S8:
                    sbyte s8 = sbyte.Parse(input);
                    // In the default unchecked context the cast keeps the bit pattern, so "-1"
                    // becomes 255.
                    byteList.Add((byte)s8);
                    break;
                case CommandParameterType.U16:
                    ushort u16 = ushort.Parse(input);
                    // BitConverter yields host byte order, and reversing it puts the most
                    // significant byte first on a little-endian host. For example, "258" gives
                    // {0x02,0x01}, which is reversed to {0x01,0x02}.
                    byteList.AddRange(BitConverter.GetBytes(u16).Reverse());
                    break;
                case CommandParameterType.S16:
                    short s16 = short.Parse(input);
                    byteList.AddRange(BitConverter.GetBytes(s16).Reverse());
                    break;
                case CommandParameterType.U32:
                    uint u32 = uint.Parse(input);
                    byteList.AddRange(BitConverter.GetBytes(u32).Reverse());
                    break;
                case CommandParameterType.S32:
                    int s32 = int.Parse(input);
                    byteList.AddRange(BitConverter.GetBytes(s32).Reverse());
                    break;
                case CommandParameterType.StringASCII_NZT:
                    // No terminator is added. Encoding.ASCII turns characters outside ASCII into
                    // '?'.
                    byteList.AddRange(Encoding.ASCII.GetBytes(input));
                    break;
                case CommandParameterType.StringASCII:
                    byteList.AddRange(Encoding.ASCII.GetBytes(input));
                    // A single zero byte follows the text as its terminator.
                    byteList.Add(0);
                    break;
                case CommandParameterType.FixedDec:
                    // Runs of spaces are skipped, and each entry must be in 0–255. For example,
                    // "12  0 255" gives {12,0,255}.
                    string[] decentries = input.Split(" ".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
                    foreach (var entry in decentries)
                    {
                        byteList.Add(byte.Parse(entry));
                    }
                    break;
                case CommandParameterType.FixedHex:
                    // For example, "0A 1b" becomes "0A1b", which gives {0x0A,0x1B}. An odd digit
                    // count makes the final Substring throw.
                    string hin = input.Replace(" ", "");

                    for (int i = 0; i < hin.Length; i += 2)
                    {
                        // Peel of a byte expressed as two hex nibbles.
                        string byteString = hin.Substring(i, 2);

                        // Convert it as a hex number.
                        byte b = byte.Parse(byteString, System.Globalization.NumberStyles.HexNumber);

                        // Add it to the byte array.
                        byteList.Add(b);
                    }
                    break;
            }
            return byteList.ToArray();
        }

    }
}
