/*
 * Checks the loan screens of a signed-in session: the home list with each loan's mood icon,
 * account state and the lender's contact actions; a loan's figures, movements and branch
 * information; and the inbox, where unread messages come first and opening one is reported to the
 * service once.
 */
using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class LoanTests
{
    [Fact]
    public void HomeListsEveryLoanWithItsMoodAndTheLenderWhosePhoneDialsAndSiteOpens()
    {
        using var session = new Session();
        var home = session.SignIn("DUPONT01", "Maison2024!");
        Assert.Contains("Crédit Achat 12/03/2015 · (fa-smile-o) · Etat du compte : En ordre", home);
        Assert.Contains("Crédit Rénovation 05/09/2019 · (fa-frown-o) · Etat du compte : Retard de paiement", home);
        Assert.Contains("Crédit Ecoprêt 18/06/2021", home);
        Assert.Contains("Société Exemplaire du Crédit Social (SECS)", home);
        Assert.Contains("8h30 - 12h00  13h00 - 16h30", home);

        session.Tap("(fa-phone)");
        session.Tap("(fa-globe)");
        Assert.Contains("[dialer] call 02 000 00 00", session.Printed.ToString());
        Assert.Contains("[browser] open https://www.credit.example/", session.Printed.ToString());
    }

    [Fact]
    public void ALoanShowsItsFiguresAndMovementsAndItsInfoReachesTheBranch()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        var loan = session.Tap("Crédit Achat");
        Assert.Contains("Mon crédit n°P-1001-1", loan);
        Assert.Contains("Mensualités restantes  96", loan);
        Assert.Contains("TAEG  2,31 %", loan);
        Assert.Contains($"-- {I18N.Produit_OperationType} --", loan);
        Assert.Contains("Remboursement anticipé · 15/10/2024 · -2.000,00 €", loan);

        var info = session.Tap("toolbar: Information du crédit");
        Assert.Contains("N° de crédit P-1001-1", info);
        // The trailing line break checks that the branch name stands alone on its line.
        Assert.Contains("Guichet de Namur\r\n", info);
        session.Tap("081 00 00 00");
        session.Tap("namur@credit.be");
        Assert.Contains("[dialer] call 081 00 00 00", session.Printed.ToString());
        Assert.Contains("[e-mail] new message to namur@credit.be", session.Printed.ToString());
    }

    [Fact]
    public void BlankMovementSlotsAreLeftOutAndNoneLeavesNoGroup()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        var loan = session.Tap("Crédit Rénovation");
        // Rows carry the slot numbers [2] and [3], and no [4] row may appear, since blank slots
        // are left out.
        Assert.Contains("[2] Libération de fonds · 20/11/2024 · 6.000,00 €", loan);
        Assert.Contains("[3] Mensualité · 01/11/2024 · -310,00 €", loan);
        Assert.DoesNotContain("[4]", loan);

        session.Do("back");
        // Crédit Ecoprêt has no movements, so not even the operation-type heading is expected.
        Assert.DoesNotContain(I18N.Produit_OperationType, session.Tap("Crédit Ecoprêt"));
    }

    [Fact]
    public void TheBranchBlockIsBuiltOnlyWhenTheBranchHasANameAddressOrLocality()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        session.Tap("Crédit Ecoprêt");
        var info = session.Tap("toolbar: Information du crédit");
        // Without a branch name, address or locality no Guichet block is built, yet the branch
        // phone is still listed.
        Assert.DoesNotContain("Guichet", info);
        Assert.Contains("065 00 00 00", info);
    }

    [Fact]
    public void MessagesShowUnreadFirstAndOpeningOneMarksItReadOnce()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        var inbox = session.Menu("Ma messagerie");
        // In each envelope line the second field after " · " is the subject; the first two are the
        // unread ones, since one stays unread after opening the first.
        var lines = inbox.Split('\n').Where(l => l.Contains("(fa-envelope")).ToList();
        Assert.Equal(new[] { "Changement d'horaires", "Nouvel avis d'échéance", "Rappel de paiement", "Bienvenue" }, lines.Select(l => l.Split(" · ")[1]));

        var message = session.Tap("Changement d'horaires");
        Assert.Contains("html: <p>Nos guichets sont <b>fermés</b> le 15 août.</p>", message);
        // Opening an unread message calls ReadMessage exactly once, and the app's own copy in
        // Singleton.Current.Data keeps one unread message, which the menu counter shows as (1).
        Assert.Single(session.Server.Calls, "ReadMessage");
        Assert.Single(Singleton.Current.Data.Messages, m => !m.Read);
        Assert.Contains("Ma messagerie · (1)", session.Do("back", "menu"));

        session.Do("back");
        // An already read message shows as plain text and sends no second ReadMessage.
        Assert.Contains("Votre mensualité de novembre est en retard.", session.Tap("Rappel de paiement"));
        Assert.DoesNotContain("html:", session.Screen);
        Assert.Single(session.Server.Calls, "ReadMessage");
    }

    [Fact]
    public void AnAccountWithNoMessagesSeesTheNotice()
    {
        using var session = new Session();
        session.SignIn("SIMON05", "Etoile2021!");
        Assert.Contains(I18N.Message_NoMessage, session.Menu("Ma messagerie"));
    }
}
