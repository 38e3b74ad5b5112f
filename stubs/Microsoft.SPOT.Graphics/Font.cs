// Stand-in for the .NET Micro Framework's Microsoft.SPOT.Graphics.dll: only the Font type that
// FontTemplate's Resources.Designer.cs names.
namespace Microsoft.SPOT
{
    public sealed class Font
    {
    }
}
