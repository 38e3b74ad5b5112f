/*
 * Declares the parameter encodings used by CommandParameter.Parse and a named list type for module
 * definitions. Each enum member carries a DescriptionAttribute that
 * CommandParameter.GetDescription reads for display.
 */
using System.Collections.Generic;

namespace GTTInterfaces
{
    /// <summary>
    /// Members take implicit values 0 through 10 in declaration order, so inserting or reordering
    /// members changes any stored numeric values.
    /// </summary>
    public enum CommandParameterType
    {
        [System.ComponentModel.Description("Unsigned 8 bit number.")]
        U8,
        [System.ComponentModel.Description("Signed 8 bit number.")]
        S8,
        [System.ComponentModel.Description("Unsigned 16 bit number.")]
        U16,
        [System.ComponentModel.Description("Signed 16 bit number.")]
        S16,
        [System.ComponentModel.Description("Unsigned 32 bit number.")]
        U32,
        [System.ComponentModel.Description("Signed 32 bit number.")]
        S32,
        /// <summary>
        /// StringASCII_NZT, StringASCII and StringUnicode all display as "String.", so the display
        /// text cannot tell them apart.
        /// </summary>
        [System.ComponentModel.Description("String.")]
        StringASCII_NZT,
        [System.ComponentModel.Description("String.")]
        StringASCII,
        [System.ComponentModel.Description("String.")]
        StringUnicode,
        [System.ComponentModel.Description("List of 8 bit decimal numbers")]
        FixedDec,
        [System.ComponentModel.Description("List of 8 bit hexadecimal numbers")]
        FixedHex
    }

    /// <summary>
    /// Adds no members of its own and behaves exactly as List&lt;ModuleDefinition&gt;.
    /// </summary>
    public class ModuleList : List<ModuleDefinition>
    {

    }
}
