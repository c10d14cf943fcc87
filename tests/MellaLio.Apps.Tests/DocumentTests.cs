/*
 * Drives a signed-in session through the documents screens and checks both what the app shows and
 * what the replacement service was asked. Loan and general documents are listed with their counts.
 * A loan document comes through RequestDoc and is saved byte for byte under FileStorage.Folder,
 * while a general one comes through RequestDocForAll. A refused document, or one whose name leaves
 * no usable file name, ends in the download-failed alert. Each test makes its own Session and
 * disposes it.
 */
using MellaLio.Apps.Common;
using MellaLio.Host;
using Xunit;

namespace MellaLio.Apps.Tests;

public class DocumentTests
{
    [Fact]
    public void ALoanDocumentIsDownloadedSavedAndShown()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        var index = session.Menu("Mes documents");
        Assert.Contains("Crédit Achat 12/03/2015 · 4 documents disponibles", index);
        Assert.Contains("Crédit Ecoprêt 18/06/2021 · 1 document disponible", index);
        Assert.Contains("Autres documents · 2 documents disponibles", index);

        var documents = session.Tap("Crédit Achat");
        Assert.Contains("-- Avis d'échéance --", documents);
        Assert.Contains("-- Contrat --", documents);
        Assert.Contains("Tableau d'amortissement · 12/03/2015 (42 Ko)", documents);

        // The expected file name is the title without its apostrophe, accented letters, hyphen and
        // slash ("Avis d'échéance-01/2024" gives Avisdchance012024); deleting it first means the
        // byte comparison below proves a fresh download.
        var path = Path.Combine(FileStorage.Folder, "Avisdchance012024");
        File.Delete(path);
        Assert.Contains($"pdf view: {path}", session.Tap("Avis d'échéance-01/2024"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "docs", "101.pdf")), File.ReadAllBytes(path));
        Assert.Equal("RequestDoc", session.Server.Calls[^1]);
    }

    [Fact]
    public void AGeneralDocumentComesThroughRequestDocForAll()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        session.Menu("Mes documents");
        session.Tap("Autres documents");
        Assert.Contains("Conditionsgnrales", session.Tap("Conditions générales"));
        Assert.Equal("RequestDocForAll", session.Server.Calls[^1]);
    }

    [Fact]
    public void ARefusedDocumentOrOneWithNoUsableFileNameShowsDownloadFailed()
    {
        using var session = new Session();
        // Changed on the server before sign-in, so the app receives this Greek name, which keeps
        // no usable characters for a file name.
        session.Server.Accounts["DUPONT01"].Data.Dossiers[0].Prets[0].DataDocuments[2].Nom = "Σύμβαση";
        session.SignIn("DUPONT01", "Maison2024!");
        session.Menu("Mes documents");
        session.Tap("Crédit Achat");
        Assert.Contains(I18N.DownloadFailed, session.Tap("Attestation fiscale 2024"));
        session.Do(I18N.Close);
        Assert.Contains(I18N.DownloadFailed, session.Tap("Σύμβαση"));
    }

    [Fact]
    public void ALoanWithoutDocumentsShowsTheNoticeAndNoOthersRowWithoutGeneralDocuments()
    {
        using var session = new Session();
        session.SignIn("DUPONT01", "Maison2024!");
        session.Menu("Mes documents");
        Assert.Contains("Aucun document disponible pour le moment", session.Tap("Crédit Rénovation"));

        using var other = new Session();
        other.SignIn("SIMON05", "Etoile2021!");
        Assert.DoesNotContain("Autres", other.Menu("Mes documents"));
    }
}
