/*
 * Exercises the profile screens of a signed-in session against the replacement service. The phone
 * and mail show as locked, and the moved-in notice reaches HomeIntegreted only after confirmation.
 * Password rules stop the flow before any code is sent. Each change of password, mail or phone
 * needs the code the service sends, which the tests read from session.LastCode. Too many wrong
 * codes end a password change at login and a phone change at the main screen, and deleting the
 * account asks first.
 */
using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class ProfileTests
{
    /// <summary>
    /// The caller owns and disposes the returned session; given a screen name, it ends on that edit
    /// screen instead of the profile.
    /// </summary>
    private static Session SignedIn(string screen = null)
    {
        var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        session.Menu("Mon profil");
        if (screen != null)
            OpenEditScreen(session, screen);
        return session;
    }

    /// <summary>From the profile, the edit screen that follows the current password's confirmation.</summary>
    private static void OpenEditScreen(Session session, string screen)
    {
        // Each edit screen opens only after the current password is confirmed; a wrong one gives
        // the service's sign-in error, as the next test shows.
        session.Tap("toolbar: Editer le profil");
        session.Tap(screen);
        session.Type("Indiquez votre mot de passe", "Maison2024!");
        session.Tap("Continuer");
    }

    /// <summary>Types a code other than the one sent, as often as the service allows, and returns the screen after the last.</summary>
    private static string SendWrongCodes(Session session)
    {
        // The typed code always differs from the one sent (000000, or 111111 if 000000 was sent)
        // and stays in the entry. With MaxCodeErrors 3 the loop taps Ok and closes the "incorrect"
        // alert twice, and the third tap reaches the limit, where CheckCode drops the code.
        session.Type("entry \"\"", session.LastCode == "000000" ? "111111" : "000000");
        for (var i = 1; i < LoanService.LoanServer.MaxCodeErrors; i++)
        {
            session.Tap("(Ok)");
            session.Do(I18N.Close);
        }
        return session.Tap("(Ok)");
    }

    private static void FillPasswords(Session session, string newPassword, string confirmation)
    {
        session.Type("Votre mot de passe actuel", "Maison2024!");
        session.Type("Nouveau mot de passe", newPassword);
        session.Type("Retapez votre nouveau mot de passe", confirmation);
    }

    [Fact]
    public void TheProfileShowsPhoneAndMailLockedAndTheMovedInNoticeIsSentOnlyWhenConfirmed()
    {
        using var session = new Session();
        // The excluded loan comes first: the notice must name the loan that qualifies.
        session.Server.Accounts["DUPONT01"].Data.Dossiers[0].Prets.Reverse();
        session.SignIn("DUPONT01", "Maison2024!");
        session.Menu("Mon profil");
        var profile = session.Screen;
        Assert.Contains("entry \"Numéro de GSM\": 0470123456 (locked)", profile);
        Assert.Contains("entry \"Adresse e-mail\": jean.dupont@mail.be (locked)", profile);

        // Cancelling the confirmation must send no HomeIntegreted call.
        Assert.Contains("buttons: Confirmer | Annuler", session.Tap(I18N.Profil_BtnBienIntegre));
        session.Do(I18N.Cancel);
        Assert.DoesNotContain("HomeIntegreted", session.Server.Calls);

        session.Tap(I18N.Profil_BtnBienIntegre);
        session.Do(I18N.Confirm);
        // Confirming sends the qualifying loan's number once; the server records it in MovedIn
        // only when it is one of the account's loans.
        Assert.Equal(new[] { "P-1001-1" }, session.Server.Accounts["DUPONT01"].MovedIn);

        var edit = session.Tap("toolbar: Editer le profil");
        Assert.Equal(4, edit.Split('\n').Count(l => l.Contains("button (")));
    }

    [Fact]
    public void AWrongCurrentPasswordShowsTheServiceError()
    {
        using var session = SignedIn();
        session.Tap("toolbar: Editer le profil");
        session.Tap("Modifier votre mot de passe");
        session.Type("Indiquez votre mot de passe", "faux");
        Assert.Contains("Nom d'utilisateur ou mot de passe incorrect", session.Tap("Continuer"));
    }

    /// <summary>
    /// Each row fails a different check: too close to the old password, missing capital and digit,
    /// and a mismatched confirmation.
    /// </summary>
    [Theory]
    [InlineData("Maison2025!", "Maison2025!", "Le nouveau mot de passe ressemble trop à l’ancien")]
    [InlineData("abcdefgh", "abcdefgh", "Au moins une majuscule, Au moins un nombre")]
    [InlineData("Jardin#77", "Jardin#78", "La confirmation du mot de passe est incorrecte")]
    public void ThePasswordScreenStopsAtTheFirstFailingCheckWithoutSendingACode(string newPassword, string confirmation, string alert)
    {
        using var session = SignedIn("Modifier votre mot de passe");
        FillPasswords(session, newPassword, confirmation);
        Assert.Contains(alert, session.Tap("button (Valider)"));
        // An empty Outbox shows no code was requested, since only AuthenticationSendCode adds to
        // it.
        Assert.Empty(session.Server.Outbox);
    }

    [Fact]
    public void ChangingThePasswordTakesTheSentCodeAndOnlyTheNewPasswordSignsIn()
    {
        using var session = SignedIn("Modifier votre mot de passe");
        FillPasswords(session, "Jardin#77", "Jardin#77");
        // Picker choice 1 sends the code by mail, as the Outbox entry shows; choice 0 sends it by
        // SMS to the phone.
        session.Type("picker", "1");
        session.Tap("button (Valider)");
        Assert.Equal(("Mail", "jean.dupont@mail.be"), (session.Server.Outbox[0].Channel, session.Server.Outbox[0].To));

        // One wrong code leaves two tries: the alert says the code is incorrect, and closing it
        // shows the code screen again.
        session.Type("entry \"\"", "000000" == session.LastCode ? "111111" : "000000");
        Assert.Contains("Le code est incorrect", session.Tap("(Ok)"));
        Assert.Contains(I18N.Outils_CodeReceived, session.Do(I18N.Close));

        // The right code passes CheckCode, which clears it, and the service stores the new
        // password, so the old one then fails and the new one signs in.
        session.Type("entry \"\"", session.LastCode);
        Assert.Contains(I18N.ChangePassword_Success, session.Tap("(Ok)"));
        Assert.Contains("=== Login ===", session.Do(I18N.Close));
        Assert.Contains("Nom d'utilisateur ou mot de passe incorrect", session.SignIn("DUPONT01", "Maison2024!"));
        session.Do(I18N.Close);
        Assert.Contains("=== Accueil ===", session.SignIn("DUPONT01", "Jardin#77"));
    }

    [Fact]
    public void TooManyWrongCodesForThePasswordReturnToLogin()
    {
        using var session = SignedIn("Modifier votre mot de passe");
        FillPasswords(session, "Jardin#77", "Jardin#77");
        session.Tap("button (Valider)");
        Assert.Contains(I18N.ChangePassword_MaxTryAttempt, SendWrongCodes(session));
        Assert.Contains("=== Login ===", session.Do(I18N.Close));
    }

    [Fact]
    public void ChangingTheMailReturnsToTheMainScreenAndTheProfileShowsIt()
    {
        using var session = SignedIn("Modifier votre adresse mail");
        // The mail is checked as it is typed, before any code is sent.
        Assert.Contains("Votre adresse e-mail est incorrecte", session.Type("Nouvelle adresse e-mail", "jean@"));
        session.Type("Nouvelle adresse e-mail", "jean@dupont.be");
        session.Type("picker", "0");
        session.Tap("button (Valider)");
        Assert.Equal(("Sms", "0470123456"), (session.Server.Outbox[0].Channel, session.Server.Outbox[0].To));
        session.Type("entry \"\"", session.LastCode);
        Assert.Contains(I18N.ChangeMail_Success, session.Tap("(Ok)"));
        Assert.Contains("=== Accueil ===", session.Do(I18N.Close));
        Assert.Contains("entry \"Adresse e-mail\": jean@dupont.be (locked)", session.Menu("Mon profil"));
    }

    [Fact]
    public void ChangingTheMobileNumberReturnsToTheMainScreenAndTooManyWrongCodesToo()
    {
        using var session = SignedIn("Modifier votre GSM");
        Assert.Contains("Votre numéro de gsm est incorrect", session.Type("Nouveau numéro de GSM", "0375 11 22 33"));
        session.Type("Nouveau numéro de GSM", "0475 11 22 33");
        session.Type("picker", "1");
        session.Tap("button (Valider)");
        session.Type("entry \"\"", session.LastCode);
        Assert.Contains(I18N.ChangePhone_Success, session.Tap("(Ok)"));
        session.Do(I18N.Close);
        Assert.Contains("entry \"Numéro de GSM\": 0475 11 22 33 (locked)", session.Menu("Mon profil"));

        // This is a second change in the same session. After too many wrong codes the app goes
        // back to the main screen rather than login, and the phone keeps its earlier value because
        // the service changes it only after a valid code.
        OpenEditScreen(session, "Modifier votre GSM");
        session.Type("Nouveau numéro de GSM", "0476 00 00 00");
        session.Type("picker", "0");
        session.Tap("button (Valider)");
        Assert.Contains(I18N.ChangePhone_MaxTryAttempt, SendWrongCodes(session));
        Assert.Contains("=== Accueil ===", session.Do(I18N.Close));
        Assert.Equal("0475 11 22 33", session.Server.Accounts["DUPONT01"].Phone);
    }

    [Fact]
    public void DeletingTheAccountAsksFirstThenEndsItsSignIn()
    {
        using var session = SignedIn();
        session.Tap("toolbar: Editer le profil");
        // Answering No returns to the edit screen without a DeleteAccount call; Yes deletes the
        // account, which is then refused with the same error as a wrong password.
        Assert.Contains(I18N.DeleteAccount_Title, session.Tap("Supprimer le compte"));
        Assert.Contains("=== Edition du profil ===", session.Do(I18N.No));
        Assert.DoesNotContain("DeleteAccount", session.Server.Calls);

        session.Tap("Supprimer le compte");
        Assert.Contains(I18N.DeleteAccount_Success.Trim(), session.Do(I18N.Yes));
        Assert.Contains("=== Login ===", session.Do(I18N.Ok));
        Assert.Contains("Nom d'utilisateur ou mot de passe incorrect", session.SignIn("DUPONT01", "Maison2024!"));
    }
}
