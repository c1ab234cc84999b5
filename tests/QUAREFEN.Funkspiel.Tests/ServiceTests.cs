/*
 * Calls client services obtained from ServiceFactory against the shared server process. Each test
 * class instance first makes sure a successful login exists. Server results arrive asynchronously,
 * so tests poll with ServerFixture.Until instead of asserting right after a call. The alert and
 * export checks read the server's printed output or DataFolder to confirm what actually reached
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;
using Xunit;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// Server settings, messages, weather and the warning export, through ServiceFactory.
    /// </summary>
    [Collection("Server")]
    public class ServiceTests
    {
        private readonly ServerFixture fixture;

        public ServiceTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            // xunit builds a new instance for every test, and EnsureLoggedIn logs in only when no
            // successful login remains.
            fixture.EnsureLoggedIn();
        }

        [Fact]
        public void SettingsAreKeptByKeyAndByNameAndNotificationsRunInOrder()
        {
            var configuration = ServiceFactory.Get<ConfigurationService>();
            configuration.Set(ConfigurationKey.HomeCaption, "Leitstelle");
            // A name outside ConfigurationKey is kept as a plain string setting.
            configuration.Set("Eigener Wert", "42");

            Assert.Equal("Leitstelle", configuration.Get(ConfigurationKey.HomeCaption));
            // The enum key and its name string resolve to the same stored value.
            Assert.Equal("Leitstelle", configuration.Get("HomeCaption"));
            Assert.Equal("42", configuration.Get("Eigener Wert"));
            // HomeText was never set here, so Get returns null rather than an empty string.
            Assert.Null(configuration.Get(ConfigurationKey.HomeText));

            var calls = new List<string>();
            // Two handlers on one name are both kept and run in the order they were added.
            configuration.AddNotification("HomeCaption", (key, value) => calls.Add("first " + key + " " + value));
            configuration.AddNotification("HomeCaption", (key, value) => calls.Add("second " + key));
            configuration.OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Replace, "Leitstelle", new List<string> { "HomeCaption", "HomeText" }));
            // This change lists HomeText first and carries the value "x"; the expected list below
            // shows it adds no calls, while the first change triggered both handlers.
            configuration.OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Replace, "x", new List<string> { "HomeText", "HomeCaption" }));
            Assert.Equal(new[] { "first HomeCaption Leitstelle", "second HomeCaption" }, calls);
            Assert.Throws<ArgumentNullException>(() => configuration.OnCollectionChanged(null));
        }

        [Fact]
        public void AlertsComeBackAsNewMessagesAndEmptyOnesAreNotSent()
        {
            var messages = ServiceFactory.Get<MessageService>();
            var received = new List<string>();
            // The handler can run on another thread, so received is locked on both sides.
            EventHandler<QUAREFEN.Core.EventArgs<string>> handler = (sender, e) => { lock (received) received.Add(e.Value); };
            messages.NewMessage += handler;
            try
            {
                // A baseline count, so alert lines printed by earlier tests don't affect the final
                // comparison.
                int calls = fixture.Count(line => line.StartsWith("Alert"));
                messages.AlertTeamSpeak("", TeamspeakAlertMode.Mission);
                // The empty TeamSpeak text and the null mission produce no server call; the final
                // count of baseline plus 3 covers only the three alerts below.
                messages.Alert(null);

                messages.Alert(new Mission { Keyword = new Keyword(1, "B3 Wohnungsbrand") });
                Assert.True(ServerFixture.Until(() => { lock (received) return received.Contains("B3 Wohnungsbrand"); }));
                messages.AlertTeamSpeak("Probealarm", TeamspeakAlertMode.TS3Only);
                Assert.True(ServerFixture.Until(() => { lock (received) return received.Contains("Probealarm"); }));
                // The two text parts arrive joined as "Status 3".
                messages.AlertTeamSpeak("Status", "3", TeamspeakAlertMode.MissionStatusReport);
                Assert.True(ServerFixture.Until(() => { lock (received) return received.Contains("Status 3"); }));
                Assert.Equal(calls + 3, fixture.Count(line => line.StartsWith("Alert")));
            }
            finally
            {
                messages.NewMessage -= handler;
            }
        }

        [Fact]
        public void WeatherModeAndLocalAreKeptOnTheServer()
        {
            var weather = ServiceFactory.Get<WeatherService>();
            weather.SetMode(WeatherMode.Local);
            weather.SetLocal("10637");

            // Polled because the server may apply the mode and local value after the setters
            // return.
            Assert.True(ServerFixture.Until(() => weather.GetMode() == WeatherMode.Local));
            Assert.True(ServerFixture.Until(() => weather.GetLocal() == "10637"));
        }

        [Fact]
        public void ExportHandsTheWrittenFileNameToTheCallback()
        {
            string fileName = null;
            // The callback receives the name of the HTML file written under export; the image is
            // saved beside it under the same name with a .png extension.
            ServiceFactory.Get<WarningService>().Export("<p>Sturm</p>", new byte[] { 1, 2, 3 }, name => fileName = name);

            Assert.True(ServerFixture.Until(() => fileName != null));
            Assert.Equal("<p>Sturm</p>", File.ReadAllText(Path.Combine(fixture.DataFolder, "export", fileName)));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(fixture.DataFolder, "export", Path.ChangeExtension(fileName, ".png"))));
        }
    }
}
