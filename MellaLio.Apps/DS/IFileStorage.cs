/*
 * Declares named-file saving and loading as text or bytes, plus a path lookup.
 */
namespace MellaLio.Apps.DS
{
    public interface IFileStorage
    {
        void SaveText(string filename, string text);
        string LoadText(string filename);

        void Save(string filename, byte[] file);
        byte[] Load(string filename);

        string GetPath();
    }
}
