// Replacement for the lender's JSON service (.../WCF/ServiceAuth.svc/ep2/<Method>), which can't be had here.
// It answers POST <base>/<Method> for IsAvailable and every method of ServiceReferenceBuilder with the app's DTOs,
// from the accounts of data.json (documents: docs/<id>.pdf). It checks passwords and issues tokens, checks Id and
// Token on every other call, and stands in for the SMS and mail gateway: codes are printed, not sent.
// What the app changes is kept for the life of the process.
using System.Security.Cryptography;
using System.Text.Json;
using MellaLio.Auth.Models;

namespace MellaLio.LoanService;

public class Account
{
    public string Id { get; set; }
    public string Password { get; set; }
    public string Mail { get; set; }
    public string Phone { get; set; }
    public bool ChangePasswordRequired { get; set; }
    public bool CodeRequired { get; set; }
    public string Disclaimer { get; set; }
    public MellaLioData Data { get; set; }

    public string Token { get; set; }
    public string Code { get; set; }
    public int CodeErrors { get; set; }
    public bool Deleted { get; set; }
    public List<string> MovedIn { get; } = new();
}

public class LoanServer
{
    public const int MaxCodeErrors = 3;
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public WebApplication App { get; private set; }
    public string Url => App.Urls.First() + "/WCF/ServiceAuth.svc/ep2/";
    public Dictionary<string, Account> Accounts { get; private set; }
    public string DocumentsFolder { get; private set; }

    /// <summary>The methods called, in order.</summary>
    public List<string> Calls { get; } = new();

    /// <summary>What the SMS and mail gateway "sent": channel, number or address, code.</summary>
    public List<(string Channel, string To, string Code)> Outbox { get; } = new();

    public static async Task<LoanServer> StartAsync(string urls, string dataPath)
    {
        var server = new LoanServer
        {
            Accounts = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(dataPath), Json).ToDictionary(a => a.Id),
            DocumentsFolder = Path.Combine(Path.GetDirectoryName(dataPath), "docs"),
        };
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(urls);
        server.App = builder.Build();
        server.App.MapPost("/WCF/ServiceAuth.svc/ep2/{method}", server.Answer);
        await server.App.StartAsync();
        return server;
    }

    private async Task<IResult> Answer(string method, HttpRequest request)
    {
        var body = await new StreamReader(request.Body).ReadToEndAsync();
        T Read<T>() => string.IsNullOrWhiteSpace(body) ? default : JsonSerializer.Deserialize<T>(body, Json);
        lock (Accounts)
        {
            Calls.Add(method);
            return method switch
            {
                "IsAvailable" => Results.Json(true),
                "Authentication" => Results.Json(Authentication(Read<AuthenticationParams>())),
                "RequestDoc" => Document(Read<RequestDocParams>(), forAll: false),
                "RequestDocForAll" => Document(Read<RequestDocParams>(), forAll: true),
                _ => Results.Json((object)Call(method, body), Json),
            };
        }
    }

    private AuthenticationResult Authentication(AuthenticationParams args)
    {
        if (args?.Id == null || !Accounts.TryGetValue(args.Id, out var account) || account.Deleted || account.Password != args.Password)
            return new AuthenticationResult { Error = "Nom d'utilisateur ou mot de passe incorrect" };

        account.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        var blocked = account.ChangePasswordRequired || account.CodeRequired || !string.IsNullOrWhiteSpace(account.Disclaimer);
        return new AuthenticationResult
        {
            Token = account.Token,
            ChangePasswordRequired = account.ChangePasswordRequired,
            CodeRequired = account.CodeRequired,
            Disclaimer = account.Disclaimer,
            Mail = account.Mail,
            Phone = account.Phone,
            Data = blocked ? null : account.Data,
        };
    }

    private Account Session(BaseParams args)
    {
        return args?.Id != null && Accounts.TryGetValue(args.Id, out var account) && !account.Deleted && account.Token != null && account.Token == args.Token ? account : null;
    }

    private BaseResult Call(string method, string body)
    {
        var args = JsonSerializer.Deserialize<BaseParams>(body, Json);
        var account = Session(args);
        if (account == null)
            return new BaseResult { Error = "Session expirée. Veuillez vous identifier à nouveau." };

        switch (method)
        {
            case "AuthenticationSendCode":
                var channel = JsonSerializer.Deserialize<AuthenticationSendCodeParams>(body, Json).CodeBy;
                var to = channel == "Sms" ? account.Phone : account.Mail;
                account.Code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
                account.CodeErrors = 0;
                Outbox.Add((channel, to, account.Code));
                Console.WriteLine($"[{channel.ToLowerInvariant()}] to {to}: code {account.Code}");
                return new AuthenticationSendCodeResult();

            case "ChangePassword":
                var password = JsonSerializer.Deserialize<ChangePasswordParams>(body, Json);
                if (password.OldPassword != account.Password)
                    return new ChangePasswordResult { Error = "Votre mot de passe actuel est incorrect" };
                var passwordError = CheckCode(account, password.Code);
                if (passwordError != null)
                    return new ChangePasswordResult { Error = passwordError };
                account.Password = password.NewPassword;
                account.ChangePasswordRequired = false;
                return new ChangePasswordResult();

            case "ChangePhoneOrMail":
                var change = JsonSerializer.Deserialize<ChangePhoneOrMailParams>(body, Json);
                var changeError = CheckCode(account, change.Code);
                if (changeError != null)
                    return new ChangePhoneOrMailResult { Error = changeError };
                account.Phone = change.NewPhone ?? account.Phone;
                account.Mail = change.NewMail ?? account.Mail;
                return new ChangePhoneOrMailResult { Phone = account.Phone, Mail = account.Mail };

            case "ReadMessage":
                var messageId = JsonSerializer.Deserialize<ReadMessageParams>(body, Json).MessageId;
                var message = account.Data?.Messages?.FirstOrDefault(m => m.Id == messageId);
                if (message == null)
                    return new ReadMessageResult { Error = "Message introuvable" };
                message.Read = true;
                return new ReadMessageResult();

            case "AcceptanceDisclaimer":
                account.Disclaimer = null;
                return new AcceptanceDisclaimerResult { Data = account.Data };

            case "HomeIntegreted":
                var pretId = JsonSerializer.Deserialize<HomeIntegretedParams>(body, Json).PretId;
                if (account.Data?.Dossiers?.SelectMany(d => d.Prets).Any(p => p.PretID == pretId) != true)
                    return new HomeIntegretedResult { Error = "Crédit introuvable" };
                account.MovedIn.Add(pretId);
                Console.WriteLine($"[loans] {account.Id} moved into the home of loan {pretId}");
                return new HomeIntegretedResult();

            case "DeleteAccount":
                account.Deleted = true;
                account.Token = null;
                return new DeleteAccountResult();

            default:
                return new BaseResult { Error = $"Méthode inconnue : {method}" };
        }
    }

    /// <summary>Null when the code is the one sent; the error text otherwise, with "max" once too many were wrong.</summary>
    private static string CheckCode(Account account, string code)
    {
        if (account.Code != null && code == account.Code)
        {
            account.Code = null;
            return null;
        }
        if (account.Code == null || ++account.CodeErrors >= MaxCodeErrors)
        {
            account.Code = null;
            return "Nombre max d'essais atteint, demandez un nouveau code";
        }
        return "Le code est incorrect";
    }

    private IResult Document(RequestDocParams args, bool forAll)
    {
        var account = Session(args);
        if (account == null)
            return Results.Unauthorized();
        var documents = forAll ? account.Data?.DataDocumentsForAll : account.Data?.Dossiers?.SelectMany(d => d.Prets).SelectMany(p => p.DataDocuments ?? new());
        var path = Path.Combine(DocumentsFolder, $"{args.DocumentId}.pdf");
        if (documents?.Any(d => d.Id == args.DocumentId) != true || !File.Exists(path))
            return Results.NotFound();
        return Results.File(File.ReadAllBytes(path), "application/pdf");
    }
}
