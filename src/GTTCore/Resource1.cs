using System.Drawing;

namespace GTTCore
{
    internal class Resource1
    {
        // blank placeholder art for the toolbar's Open button
        internal static Icon folder_open
        {
            // Every read opens the embedded stream again and builds a new Icon.
            get { return new Icon(typeof(Resource1).Assembly.GetManifestResourceStream("GTTCore.folder_open.ico")); }
        }
    }
}
