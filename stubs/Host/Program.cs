// The stand-in phone's console: shows the app's screen as text and reads the typed commands on the UI thread.
// MELLALIO_SERVICE_URL points the app at the service (e.g. the replacement in stubs/LoanService).
using MellaLio.Host;

var phone = Phone.Start(Environment.GetEnvironmentVariable("MELLALIO_SERVICE_URL"));
Console.WriteLine(Phone.Help);
Console.Write(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine($"> {line}");
    Console.Write(phone.Do(line));
}
phone.Dispose();
