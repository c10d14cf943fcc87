/*
 * Tests sign-in end to end by typing into the login screen through Session. Each test asserts on
 * the rendered text and on what the replacement server recorded. Each account in the test data
 * leads to a different outcome. Most tests use a fresh session, which starts its own server. The
 * no-network test instead starts the host as a separate process inside a network namespace of its
 * own.
 */
using System.Diagnostics;
using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class SignInTests
{
    [Fact]
    public void TheLoginButtonUnlocksOnlyWhenBothFieldsHoldText()
    {
        using var session = new Session();
        // Text in only one field, or whitespace as the password, keeps the button locked.
        Assert.Contains("(Connexion) (locked)", session.Type("Nom d'utilisateur", "DUPONT01"));
        Assert.Contains("(Connexion) (locked)", session.Type("Mot de passe", "   "));
        Assert.DoesNotContain("(locked)", session.Type("Mot de passe", "x"));
    }

    [Theory]
    [InlineData("DUPONT01", "Maison2024!", "=== Accueil ===")]
    [InlineData("PETIT04", "Lune2022!", "Aucune action possible !")]
    [InlineData("DUPONT01", "faux", "Nom d'utilisateur ou mot de passe incorrect")]
    public void SignInTakesTheRouteTheServiceAnswers(string id, string password, string shown)
    {
        using var session = new Session();
        // Each account takes a different route: the main screen, a blocking notice, or the
        // credentials error.
        Assert.Contains(shown, session.SignIn(id, password));
    }

    [Fact]
    public void AForcedPasswordChangeShowsTheNoticeWithTheCurrentPasswordFilledInAndLocked()
    {
        using var session = new Session();
        var screen = session.SignIn("MARTIN02", "Bienvenue1!");
        Assert.Contains(I18N.PasswordValidation_NewPasswordRequired, screen);
        // The current password is filled in, masked, and cannot be edited.
        Assert.Contains("entry \"Votre mot de passe actuel\": ••••••••••• (locked)", screen);
    }

    [Fact]
    public void AnUnreachableServiceShowsTheCauseOfTheFailure()
    {
        using var session = new Session();
        // The phone keeps the stopped server's address, so sign-in hits a closed port and shows
        // the refused connection.
        session.Server.App.StopAsync().GetAwaiter().GetResult();
        Assert.Contains("Connection refused", session.SignIn("DUPONT01", "Maison2024!"));
    }

    [Fact]
    public void ForgotPasswordAsksToContactThePartner()
    {
        using var session = new Session();
        Assert.Contains(I18N.ContactPartner, session.Tap("Mot de passe oublié ?"));
    }

    [Fact]
    public void WithNoNetworkSigningInShowsNoConnection()
    {
        // unshare -rn gives the host new user and network namespaces with no usable network. The
        // input types into entries 1 and 2, taps 3, then quits, using fixed numbers because Number
        // needs an in-process Phone.
        var start = new ProcessStartInfo("unshare", $"-rn dotnet {Path.Combine(AppContext.BaseDirectory, "MellaLio.Host.dll")}") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var phone = Process.Start(start);
        phone.StandardInput.Write("1 DUPONT01\n2 Maison2024!\n3\nquit\n");
        phone.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full pipe from blocking the child.
        var output = phone.StandardOutput.ReadToEnd();
        phone.WaitForExit();
        Assert.Contains(I18N.NoConnection, output);
    }

    [Fact]
    public void AcceptingTheTermsSendsTheAcceptanceAndOpensTheMainScreen()
    {
        using var session = new Session();
        session.SignIn("LEROY03", "Soleil2023!");
        Assert.Contains("=== Accueil ===", session.Tap("J'accepte"));
        // Calls lists the service operations the server received.
        Assert.Contains("AcceptanceDisclaimer", session.Server.Calls);

        Assert.Contains("Mentions légales, version de 2025", session.Menu("Mentions légales"));
        Assert.Contains("=== Accueil ===", session.Tap("J'accepte"));
        // Accepting again from the menu sends nothing, so only one acceptance is recorded.
        Assert.Single(session.Server.Calls, "AcceptanceDisclaimer");
    }

    [Fact]
    public void TheMenuSwitchesPagesMarksTheEntryShowsTheVersionAndLogsOut()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        Assert.Contains("=== Mes documents ===", session.Menu("Mes documents"));
        var menu = session.Do("menu");
        Assert.Contains("Mes documents (highlighted)", menu);
        Assert.DoesNotContain("Mes crédits (highlighted)", menu);
        // The messaging entry carries a count in parentheses.
        Assert.Contains("Ma messagerie · (2)", menu);
        Assert.Contains("Version : 1.0.0", menu);
        Assert.Contains("=== Login ===", session.Tap("Se déconnecter"));
    }

    [Fact]
    public void ServiceCallsAndTheUserReachAnalytics()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        // The log can lag behind sign-in, so it is polled for up to five seconds before the other
        // lines are checked.
        Assert.True(SpinWait.SpinUntil(() => Session.AnalyticsLog.Contains("event Result Authentication UserId=DUPONT01"), 5000));
        Assert.Contains("event Method Authentication UserId=DUPONT01", Session.AnalyticsLog);
        Assert.Contains("properties UserAccount=DUPONT01", Session.AnalyticsLog);
    }
}
