/*
 * Tests the client's file synchronization, the updater, error reporting, call tracing and the
 * local settings file against the shared server fixture. Each test starts logged in because the
 * constructor calls EnsureLoggedIn. The tests run in declaration order: the update tests depend on
 * ServiceFactory no longer returning an UpdateService after the first check. Server effects are
 * observed through files in fixture.DataFolder and through the server's log lines, using WaitFor
 * and Count. Files and proxies that the tests change are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.ServiceModel;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.UpdateSystem;
using Xunit;
using FileInfo = QUAREFEN.Funkspiel.Common.FileInfo;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// Shared files, updates, error reports, call timings and the local settings file.
    /// </summary>
    [Collection("Server")]
    [TestCaseOrderer("QUAREFEN.Funkspiel.Tests.DeclarationOrderer", "QUAREFEN.Funkspiel.Tests")]
    public class FileAndUpdateTests
    {
        private readonly ServerFixture fixture;

        public FileAndUpdateTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            // xUnit creates the class again for each test, so each test starts logged in even when
            // an earlier one ended with a failed login.
            fixture.EnsureLoggedIn();
        }

        [Fact]
        public void FilesAreListedUploadedAndSynchronized()
        {
            var synchronizer = ServiceFactory.Get<SynchronizerService>();
            // Deleting the local update.config removes the stored time of the last
            // synchronization, so the first Synchronize below treats the server files as new.
            File.Delete(QUAREFEN.Core.ConfigurationBase.ApplicationData + @"\files\update.config");
            FileInfoRepository files = synchronizer.GetFiles();
            Assert.Equal(new[] { "Alarmplan.txt", "FMS.Skin.dll", "DME.Skin.dll" }, files.Select(file => file.Name));
            // AvailableSpace is the value the server reports with the listing.
            Assert.Equal(10240, files.AvailableSpace);

            // A unique name keeps repeated runs from colliding with an earlier upload in the
            // server's files folder.
            string upload = Path.Combine(Path.GetTempPath(), "Funkplan-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(upload, "Kanal 4");
            synchronizer.Upload(upload);
            string uploaded = Path.Combine(fixture.DataFolder, "files", Path.GetFileName(upload));
            // The upload completes asynchronously, so the test polls until the server-side copy
            // exists with the same text.
            Assert.True(ServerFixture.Until(() => File.Exists(uploaded) && File.ReadAllText(uploaded) == "Kanal 4"));

            var states = new List<SynchronizerState>();
            // State changes may be raised on another thread, so the list is only touched under its
            // lock.
            synchronizer.PropertyChanged += (sender, e) => { if (e.PropertyName == "State") lock (states) states.Add(synchronizer.State); };
            synchronizer.Synchronize();
            // The test waits until the synchronizer reports Finished with two files loaded.
            Assert.True(ServerFixture.Until(() => synchronizer.State == SynchronizerState.Finished && synchronizer.FilesLoaded == 2));
            Assert.Equal("Kanal 4", File.ReadAllText(FileInfo.ConvertToDisk(upload)));
            Assert.Equal(File.ReadAllText(Path.Combine(fixture.DataFolder, "files", "Alarmplan.txt")), File.ReadAllText(FileInfo.ConvertToDisk("Alarmplan.txt")));
            lock (states)
                Assert.Contains(SynchronizerState.Synchronize, states);

            // The time of this synchronization was kept: nothing is newer now.
            lock (states)
                states.Clear();
            // The second run starts from the time stored by the first, so the server has no files
            // to send.
            synchronizer.Synchronize();
            Assert.True(ServerFixture.Until(() => { lock (states) return states.Contains(SynchronizerState.Finished); }));
            Assert.Equal(0, synchronizer.FilesToLoad);
        }

        /// <summary>
        /// Writes a VersionInfo in the data contract namespace of QUAREFEN.UpdateSystem with only a
        /// Date, which is what the updater compares against the server's version.
        /// </summary>
        private static string VersionFile(string date)
        {
            string file = Path.Combine(Path.GetTempPath(), "version-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, $"<VersionInfo xmlns=\"http://schemas.datacontract.org/2004/07/QUAREFEN.UpdateSystem\"><Date>{date}</Date></VersionInfo>");
            return file;
        }

        [Fact]
        public void UpdaterChecksDownloadsAndStartsTheUpdate()
        {
            UpdateService connection = ServiceFactory.Get<UpdateService>();
            // The same date as the server's version.xml means no update is available.
            var current = new Updater(connection, VersionFile("2026-12-01T00:00:00"));
            Updater.State last = Updater.State.Checking;
            current.StateChanged += (sender, e) => last = e.State;
            Assert.False(current.IsNewUpdateAvailable());
            Assert.Equal(Updater.State.NoUpdateAvailable, last);
            // After the check the factory hands out no UpdateService, which is why the next test
            // takes the connection from CommonService.
            Assert.Null(ServiceFactory.Get<UpdateService>());

            // An earlier date than the server's makes an update available.
            var updater = new Updater(connection, VersionFile("2026-01-01T00:00:00"));
            var states = new List<UpdateStateChangedEventArgs>();
            updater.StateChanged += (sender, e) => { lock (states) states.Add(e); };
            Assert.True(updater.IsNewUpdateAvailable());
            Assert.True(updater.DownloadUpdate());
            lock (states)
                Assert.Equal(Enumerable.Range(1, 100), states.Where(e => e.State == Updater.State.Downloading).Select(e => e.Percent).Skip(1));
            Assert.Equal(File.ReadAllBytes(Path.Combine(fixture.DataFolder, "update", "update.exe")), File.ReadAllBytes(updater.LocalUpdateFile));

            // The package is a Windows installer: here it can't be started, which is the error branch.
            updater.ExtractUpdate();
            Assert.Equal(Updater.State.ErrorExtract, states.Last().State);
            Assert.Equal(Resources("StateErrorExtract"), states.Last().Message);
        }

        /// <summary>
        /// Reads the expected message from the UpdateSystem assembly's own resources, so the
        /// comparison uses the text for the current culture.
        /// </summary>
        private static string Resources(string name)
        {
            return new System.Resources.ResourceManager("QUAREFEN.UpdateSystem.Properties.Resources", typeof(Updater).Assembly).GetString(name);
        }

        [Fact]
        public void StartUpdateRunsTheStepsAndAFailedDownloadIsErrorDownload()
        {
            // UpdateCallback is cast to UpdateService because ServiceFactory stopped returning one
            // after the previous test's check.
            UpdateService connection = (UpdateService)ServiceFactory.Services.OfType<CommonService>().Single().UpdateCallback;
            var updater = new Updater(connection, VersionFile("2026-01-01T00:00:00"));
            var states = new List<Updater.State>();
            updater.StateChanged += (sender, e) => { lock (states) states.Add(e.State); };
            updater.StartUpdate();
            // Reaching ErrorExtract shows that StartUpdate ran the check and the download first.
            Assert.True(ServerFixture.Until(() => { lock (states) return states.Contains(Updater.State.ErrorExtract); }));

            string package = Path.Combine(fixture.DataFolder, "update", "update.exe");
            string moved = Path.Combine(fixture.DataFolder, "update.exe.weg");
            // Moving the package out of the update folder makes the download fail; finally moves
            // it back for later tests.
            File.Move(package, moved);
            try
            {
                Assert.False(updater.DownloadUpdate());
                Assert.Equal(Updater.State.ErrorDownload, states.Last());
            }
            finally
            {
                File.Move(moved, package);
            }
        }

        [Fact]
        public void AnUpdaterErrorGoesToTheLogger()
        {
            // A null VersionInfo makes IsNewUpdateAvailable fail internally; it returns false and
            // passes the NullReferenceException to the Logger, which sends it to the server.
            var updater = new Updater(new UpdateService(), (VersionInfo)null) { Logger = ServiceFactory.Get<ErrorReportService>() };
            Assert.False(updater.IsNewUpdateAvailable());
            Assert.True(fixture.WaitFor(line => line.StartsWith("ErrorService.Send") && line.Contains("NullReferenceException")));
        }

        [Fact]
        public void ErrorsAreReportedAndAnUnreachableErrorServiceGivesFalse()
        {
            var errors = ServiceFactory.Get<ErrorReportService>();
            Assert.True(errors.Log(new InvalidOperationException("Protokoll voll")));
            // The server's log line names the logged-in user and the exception's type name, as in
            // "anna: InvalidOperationException".
            Assert.True(fixture.WaitFor(line => line.StartsWith("ErrorService.Send") && line.Contains("anna: InvalidOperationException") && line.Contains("Protokoll voll")));
            Assert.True(errors.Send(new TimeoutException("Dialog gesendet"), false));
            Assert.True(fixture.WaitFor(line => line.Contains("TimeoutException") && line.Contains("Dialog gesendet")));

            // Without an answer from the gateways the error service is at the "Failure" gateway's address.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            var unreachable = new ErrorReportService();
            try
            {
                // Initialize runs while this proxy is active, so the gateway lookup gets no answer
                // and the address it settles on stays in use after the proxy is restored.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
                unreachable.Initialize();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.False(unreachable.Log(new Exception("verloren")));
        }

        /// <summary>
        /// Subclass that exposes BaseService's ExecuteSafe and its LastErrorReport record to the
        /// test.
        /// </summary>
        private class Probe : BaseService
        {
            public int Tries;

            public void Fail(Exception exception)
            {
                // Each attempt increments Tries before throwing, so Tries counts how often
                // ExecuteSafe retried.
                ExecuteSafe(() => { Tries++; throw exception; });
            }

            public static void Forget()
            {
                // Clears the record of earlier reports, so a report sent by an earlier test cannot
                // hold back the first one here.
                LastErrorReport.Clear();
            }
        }

        [Fact]
        public void ExecuteSafeTriesThreeTimesAndReportsOnceAMinutePerType()
        {
            Probe.Forget();
            var probe = new Probe();
            // A baseline count, because the server log is shared with earlier tests.
            int reports = fixture.Count(line => line.Contains("CommunicationObjectFaultedException"));

            probe.Fail(new CommunicationObjectFaultedException("erster"));
            Assert.Equal(3, probe.Tries);
            Assert.True(fixture.WaitFor(line => line.Contains("CommunicationObjectFaultedException") && line.Contains("erster")));

            probe.Fail(new CommunicationObjectFaultedException("zweiter"));
            // The second failure is tried three times again (Tries goes from 3 to 6), but the
            // count grows by only one because the same type was reported within the minute.
            Assert.Equal(6, probe.Tries);
            Assert.Equal(reports + 1, fixture.Count(line => line.Contains("CommunicationObjectFaultedException")));

            probe.Fail(new EndpointNotFoundException("kein Server"));
            // An EndpointNotFoundException is tried only once, which takes Tries from 6 to 7.
            Assert.Equal(7, probe.Tries);
        }

        [Fact]
        public void TimingsOfTracedCallsReachTheServer()
        {
            // A traced call, whose timing is expected among the traces the client submits.
            ServiceFactory.Get<ConfigurationService>().Get(ConfigurationKey.MissionPrefix);
            Assert.True(fixture.WaitFor(line => line.StartsWith("SubmitTraces") && line.Contains("Get=")));
            Assert.True(fixture.WaitFor(line => line == "Ping"));
            // Ping and SubmitTraces calls are never included in the submitted traces.
            Assert.Equal(0, fixture.Count(line => line.StartsWith("SubmitTraces") && (line.Contains("Ping=") || line.Contains("SubmitTraces="))));
        }

        /// <summary>
        /// The data contract settings class: the constructor sets the default Name, and Load
        /// overwrites it only when the file is read successfully.
        /// </summary>
        [DataContract]
        private class Settings : QUAREFEN.Core.ConfigurationBase
        {
            public Settings(string fileName) : base(fileName, true)
            {
                Name = "Vorgabe";
            }

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public Dictionary<Guid, DateTime> Times { get; private set; } = new Dictionary<Guid, DateTime>();
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAndABrokenFileKeepsTheDefaults()
        {
            // The file sits in a new, unique folder, so the later loads show that Save created the
            // folder and wrote the file there.
            string file = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"), "settings.config");
            var id = Guid.NewGuid();
            var saved = new Settings(file) { Name = "Leitstelle" };
            // A Dictionary keyed by Guid is saved as well, to check that it reads back with its
            // DateTime value.
            saved.Times[id] = new DateTime(2026, 12, 13, 10, 0, 0);
            saved.Save();

            var loaded = new Settings(file);
            loaded.Load();
            Assert.Equal("Leitstelle", loaded.Name);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0), loaded.Times[id]);

            // A missing file keeps the constructor's defaults and does not throw.
            var missing = new Settings(file + ".fehlt");
            missing.Load();
            Assert.Equal("Vorgabe", missing.Name);

            // Text that is not valid XML likewise leaves the defaults in place without an
            // exception.
            File.WriteAllText(file, "<kaputt");
            var broken = new Settings(file);
            broken.Load();
            Assert.Equal("Vorgabe", broken.Name);
        }
    }
}
