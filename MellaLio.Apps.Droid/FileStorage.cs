/*
 * Implements IFileStorage for Android, and the assembly attribute registers it with the
 * Xamarin.Forms DependencyService so shared code can resolve it. Each method joins the given name
 * onto the Personal folder from GetPath. Saves overwrite the whole file, and loads throw when the
 * file is missing.
 */
using System.IO;
using MellaLio.Apps.DS;
using MellaLio.Apps.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileStorage))]
namespace MellaLio.Apps.Droid
{
    /// <summary>
    /// Keeps the app's files in its own storage, where the PDF viewer reads the downloaded documents.
    /// </summary>
    public class FileStorage : IFileStorage
    {
        public string GetPath()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

        public void Save(string filename, byte[] file)
        {
            // Path.Combine returns filename unchanged when it is already rooted, so only relative
            // names land in the Personal folder.
            File.WriteAllBytes(Path.Combine(GetPath(), filename), file);
        }

        public byte[] Load(string filename)
        {
            return File.ReadAllBytes(Path.Combine(GetPath(), filename));
        }

        public void SaveText(string filename, string text)
        {
            File.WriteAllText(Path.Combine(GetPath(), filename), text);
        }

        public string LoadText(string filename)
        {
            return File.ReadAllText(Path.Combine(GetPath(), filename));
        }
    }
}
