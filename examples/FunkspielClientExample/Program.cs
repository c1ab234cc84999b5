/*
 * Runs the calls a client makes at start-up and prints each result in turn: activation, login, the
 * user and keyword lists, saving one new keyword, a TeamSpeak alert answered by a server message,
 * and the news texts.
 */
using System;
using System.IO;
using System.Threading;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;

// What an application does at its start, printing each result as it comes.
// Start stubs/FunkspielServer first and run this with http_proxy=http://127.0.0.1:8091 (see README).
string userName = args.Length > 0 ? args[0] : "anna";

// ServerConfiguration reads server.config beside the client assembly, under this exact name.
File.Copy(Path.Combine(AppContext.BaseDirectory, "server.config"),
    Path.GetDirectoryName(typeof(ServiceFactory).Assembly.Location) + @"\server.config", true);

ServiceFactory factory = ServiceFactory.Instance;
Console.WriteLine("Activation: " + ServiceFactory.Get<ActivationService>().CheckActivation());

var authentication = ServiceFactory.Get<AuthenticationService>();
Console.WriteLine("Login " + userName + ": " + authentication.Login(new User { Name = userName })
    + ", " + authentication.Authentication?.Type + ", online: " + ServiceFactory.Get<CommonService>().IsOnline);

var users = ServiceFactory.Get<UserService>();
users.GetList();
// WaitForListLoaded is set when the load ends, including on failure. The WaitOne result is not
// checked, so after 10 seconds the list is printed as far as it got.
users.WaitForListLoaded.WaitOne(10000);
Console.WriteLine("Users: " + string.Join(", ", users.Repository));

var keywords = ServiceFactory.Get<KeywordService>();
keywords.GetList();
keywords.WaitForListLoaded.WaitOne(10000);
Console.WriteLine("Keywords: " + string.Join(", ", keywords.Repository));

Keyword keyword = keywords.Repository.AddEmpty();
keywords.Save();
Console.WriteLine("Saved keyword: " + keyword + " (id " + keyword.Id + ")");

var messages = ServiceFactory.Get<MessageService>();
// The handler sets this event so the main thread can wait up to 10 seconds for the message the
// alert brings back; the program goes on either way.
var received = new ManualResetEvent(false);
messages.NewMessage += (sender, e) => { Console.WriteLine("Message from the server: " + e.Value); received.Set(); };
messages.AlertTeamSpeak("Probealarm", TeamspeakAlertMode.TS3Only);
received.WaitOne(10000);

Console.WriteLine("News: " + ServiceFactory.Get<CommonService>().LoadNewsAsync().Result);
Console.WriteLine("Short news: " + ServiceFactory.Get<CommonService>().LoadShortNewsAsync().Result);
// Exit ends the process even while other threads are still running.
Environment.Exit(0);
