// Part of the stand-in phone (stubs/Host): the app's IFileStorage, saving into a folder
// (MELLALIO_FILES, else files/ beside the program) as the Android head saves into the app's own storage.
using System.Text;
using MellaLio.Apps.DS;

namespace MellaLio.Host;

public sealed class FileStorage : IFileStorage
{
    public static string Folder { get; } = Environment.GetEnvironmentVariable("MELLALIO_FILES") ?? Path.Combine(AppContext.BaseDirectory, "files");

    public string GetPath() => Directory.CreateDirectory(Folder).FullName;

    public void Save(string filename, byte[] file) => File.WriteAllBytes(Path.Combine(GetPath(), filename), file);

    public byte[] Load(string filename) => File.ReadAllBytes(Path.Combine(GetPath(), filename));

    public void SaveText(string filename, string text) => Save(filename, Encoding.UTF8.GetBytes(text));

    public string LoadText(string filename) => Encoding.UTF8.GetString(Load(filename));
}
