// Stand-in for the phone: starts the app as the phone's OS does and prints the page it shows.
//   ELSAZA_SERVER=http://127.0.0.1:5080 dotnet run --project stubs/Host
using ElsaZa.Host;

Phone.Start(Path.Combine(AppContext.BaseDirectory, "phone"));
var app = Phone.Launch(() => new ElsaZa.App());
Phone.Settle();

var page = Phone.Run(() => Phone.ShownPage(app));
Console.WriteLine($"Shown: {page.GetType().FullName}, title \"{page.Title}\"");
foreach (var error in Phone.Errors)
{
    Console.Error.WriteLine(error.Message);
}
return Phone.Errors.IsEmpty ? 0 : 1;
