using System.IO;

namespace GTTCommands
{
    internal class Resource1
    {
        // the text of the shipped Modules.xml, the fallback that GetModules writes to the user's folder
        internal static string Modules
        {
            get
            {
                // Reads the embedded resource again on every access. The name must match the
                // resource's namespace-qualified name.
                using (StreamReader reader = new StreamReader(typeof(Resource1).Assembly.GetManifestResourceStream("GTTCommands.Modules.xml")))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
