// FontTemplate's resource class, which gives the font; FontBuilder.CompileFont compiles it with the
// Micro Framework assemblies in extra/.
namespace FontTemplate.Properties
{
    internal partial class Resources
    {
        private static System.Resources.ResourceManager manager;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (manager == null)
                    manager = new System.Resources.ResourceManager("FontTemplate.Properties.Resources", typeof(Resources).Assembly);
                return manager;
            }
        }

        internal static Microsoft.SPOT.Font GetFont(Resources.FontResources id)
        {
            return (Microsoft.SPOT.Font)Microsoft.SPOT.ResourceUtility.GetObject(ResourceManager, id);
        }

        internal enum FontResources : short
        {
            // the id that FontBuilder.PatchFont writes into the font's bytes 20 and 21
            Font = 20474,
        }
    }
}
