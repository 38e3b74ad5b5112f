// Stand-in for the .NET Micro Framework's Microsoft.SPOT.Native.dll: only ResourceUtility.GetObject,
// which FontTemplate's Resources.Designer.cs calls.
using System;
using System.Resources;

namespace Microsoft.SPOT
{
    public static class ResourceUtility
    {
        public static object GetObject(ResourceManager rm, Enum id)
        {
            return rm.GetObject(id.ToString());
        }
    }
}
