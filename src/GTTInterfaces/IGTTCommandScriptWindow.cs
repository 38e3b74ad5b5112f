/*
 * Contract for a window supporting open, save, save-as and new script operations.
 */
namespace GTTInterfaces
{
    public interface IGTTCommandScriptWindow
    {
        void Open();
        void Save();
        void SaveAs();
        void New();
    }
}
