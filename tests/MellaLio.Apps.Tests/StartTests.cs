/*
 * Checks the state right after launch: the login screen with a locked button, an availability call
 * to the server, and analytics started with the configured key.
 */
using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class StartTests
{
    [Fact]
    public void StartShowsTheLoginScreenStartsAnalyticsAndWarmsTheServiceUp()
    {
        using var session = new Session();
        Assert.Contains("entry \"Nom d'utilisateur\"", session.Screen);
        Assert.Contains("button (Connexion) (locked)", session.Screen);
        // IsAvailable can arrive after startup, so it is polled for up to five seconds.
        Assert.True(SpinWait.SpinUntil(() => session.Server.Calls.Contains("IsAvailable"), 5000));
        Assert.Contains($"start {Constants.MOBILE_CENTER_API_KEY} Analytics", Session.AnalyticsLog);
    }
}
