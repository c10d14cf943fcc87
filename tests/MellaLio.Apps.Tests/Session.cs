/*
 * Runs the app against its own LoanServer and drives it by typing commands into a Phone, while
 * capturing console output. The constructor redirects the console, clears the analytics log,
 * starts the server and then the phone on the server's Url. Dispose undoes these steps in reverse.
 * Helpers read the bracketed number that the screen prints beside a label and send it, optionally
 * followed by a value. Parallel tests are disabled because every session swaps the process-wide
 * Console.Out and reuses one analytics.log.
 */
using MellaLio.Host;
using MellaLio.LoanService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MellaLio.Apps.Tests;

/// <summary>
/// The app on the stand-in phone, on this test's thread, against its own replacement service.
/// </summary>
public sealed class Session : IDisposable
{
    public LoanServer Server { get; }
    public Phone Phone { get; }
    public StringWriter Printed { get; } = new();
    /// <summary>
    /// The original writer is kept so that Dispose can restore it.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    public Session()
    {
        Console.SetOut(Printed);
        // Deleting the log first means AnalyticsLog holds only this session's events.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "analytics.log"));
        // Port 0 asks the system for a free port. The phone then connects through Server.Url.
        Server = LoanServer.StartAsync("http://127.0.0.1:0", Path.Combine(AppContext.BaseDirectory, "data.json")).GetAwaiter().GetResult();
        Phone = Phone.Start(Server.Url);
    }

    public string Screen => Phone.Screen();

    /// <summary>Types each command in turn and returns the last screen.</summary>
    public string Do(params string[] commands)
    {
        var screen = Screen;
        // With no commands, the current screen is returned.
        foreach (var command in commands) screen = Phone.Do(command);
        return screen;
    }

    /// <summary>The number the screen gives the line holding this text.</summary>
    public string Number(string text)
    {
        // For a line such as "  [3] button (Connexion)" this returns "3". Only lines that start
        // with "[" after trimming count, and First throws if none match.
        var line = Screen.Split('\n').First(l => l.Contains(text) && l.TrimStart().StartsWith("["));
        return line.TrimStart().Substring(1, line.TrimStart().IndexOf(']') - 1);
    }

    public string Tap(string text) => Phone.Do(Number(text));

    public string Type(string text, string value) => Phone.Do($"{Number(text)} {value}");

    public string SignIn(string id, string password)
    {
        Type("Nom d'utilisateur", id);
        Type("Mot de passe", password);
        return Tap("Connexion");
    }

    public string Menu(string entry)
    {
        Phone.Do("menu");
        return Tap(entry);
    }

    /// <summary>
    /// This is the code in the newest outbox message.
    /// </summary>
    public string LastCode => Server.Outbox[^1].Code;

    public static string AnalyticsLog => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "analytics.log"));

    public void Dispose()
    {
        // The phone closes first, then the server stops, and the console is restored last.
        Phone.Dispose();
        Server.App.StopAsync().GetAwaiter().GetResult();
        Console.SetOut(console);
    }
}
