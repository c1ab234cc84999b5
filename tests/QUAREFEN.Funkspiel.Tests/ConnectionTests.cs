/*
 * Runs the client's start-up path against the shared server fixture: gateway lookup with fallback,
 * reading the server configuration, login and reconnect, version and activation checks, and news.
 * The tests share the "Server" collection and run in declaration order, so they rely on state left
 * by earlier tests, such as the ServiceFactory singletons and the login. Some tests change
 * process-wide state, namely WebRequest.DefaultWebProxy and files in fixture.DataFolder. They put
 * it back in finally blocks so that the tests after them still see a working server. Results are
 * checked with fixture.Login, ServerFixture.Until polling and counts of server log lines.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.Gateway.Service;
using Xunit;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// Finding the server, connecting, activation, login and news, as an application does at its start.
    /// </summary>
    [Collection("Server")]
    [TestCaseOrderer("QUAREFEN.Funkspiel.Tests.DeclarationOrderer", "QUAREFEN.Funkspiel.Tests")]
    public class ConnectionTests
    {
        /// <summary>
        /// One fixture instance is shared by the whole collection and injected by xUnit, so its
        /// server, ports and log outlive each test.
        /// </summary>
        private readonly ServerFixture fixture;

        public ConnectionTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GatewayFindsTheExercisesServer()
        {
            var gateways = ServiceFactory.Get<GatewayService>();

            // The configured exercise id resolves to the fixture's own TCP endpoint.
            Assert.Equal($"net.tcp://127.0.0.1:{fixture.TcpPort}/", gateways.Get(fixture.FunkspielId).ForwardTo);
            // An unknown id gives an entry named "Failure" instead of null.
            Assert.Equal("Failure", gateways.Get(Guid.NewGuid()).Name);
            // Assert.Single fails unless exactly one gateway is listed, and that one must be
            // online.
            Assert.True(Assert.Single(gateways.GetAll()).IsOnline);

            // The first gateway server unreachable, answering nothing, or with an element unknown here: the next one is asked.
            IWebProxy stub = WebRequest.DefaultWebProxy;
            // The try/finally puts the previous proxy back even when an assertion fails; otherwise
            // every later test would send its gateway requests to the dead listener.
            try
            {
                // Null makes the proxy point at a closed port, the empty string gives an empty 200
                // body, and the XML gives a body with an extra element.
                foreach (string answer in new[] { null, string.Empty, "<Gateway><Name>Alt</Name><Region>Süd</Region></Gateway>" })
                {
                    WebRequest.DefaultWebProxy = new FirstGatewayProxy(stub, answer);
                    // Each time the result equals the unproxied one, which shows that the lookup
                    // moved on to the next gateway server.
                    Assert.Equal($"net.tcp://127.0.0.1:{fixture.TcpPort}/", gateways.Get(fixture.FunkspielId).ForwardTo);
                    // A newly constructed GatewayService is checked as well, so the fallback also
                    // holds for an instance not taken from ServiceFactory.
                    Assert.True(Assert.Single(new GatewayService().GetAll()).IsOnline);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = stub;
            }
        }

        [Fact]
        public void ServerConfigurationIsRead()
        {
            Assert.Equal(fixture.FunkspielId, ServerConfiguration.FunkspielId);
            Assert.Equal("Funkspiel Musterstadt", ServerConfiguration.FunkspielName);
            Assert.Equal("net.tcp://127.0.0.1:8090/", ServerConfiguration.GetServerUri("Funkspiel"));
            // An unknown server name gives an empty string rather than null or an exception.
            Assert.Equal(string.Empty, ServerConfiguration.GetServerUri("Unbekannt"));
        }

        [Fact]
        public void UnknownUserOnConnectIsInvalid()
        {
            var common = ServiceFactory.Get<CommonService>();

            // The flag is set when the channel is opened and the stored credentials sent again.
            Assert.Equal(ServiceError.None, fixture.Login("niemand"));
            // Closing the channel makes the next call reopen it, and reopening is when the stored
            // "niemand" credentials are checked.
            ConnectionHelper.CloseChannel(common.RemoteService);
            Assert.Equal(ServiceError.None, fixture.Login("niemand"));
            // The flag appears only after that reconnect, hence the polling with a 90000 limit
            // instead of an immediate assert.
            Assert.True(ServerFixture.Until(() => common.IsInvalidUser, 90000));
            Assert.Equal(AuthenticationResultType.Failed, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
        }

        [Fact]
        public void LoginGoesOnlineAndReconnectsAfterTheChannelCloses()
        {
            var common = ServiceFactory.Get<CommonService>();

            // The default login is the user that the server logs as "Login anna".
            Assert.Equal(ServiceError.None, fixture.Login());
            Assert.Equal(AuthenticationResultType.Success, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
            Assert.False(ServiceFactory.Get<AuthenticationService>().Authentication.IsPremium);
            Assert.True(common.IsOnline);

            // The close handler or, when it closes during a ping, the ping timer logs in again.
            int logins = fixture.Count(line => line.StartsWith("Login anna"));
            // The baseline count comes first so that only a login after this close makes the count
            // grow.
            ConnectionHelper.CloseChannel(common.RemoteService);
            Assert.True(ServerFixture.Until(() => fixture.Count(line => line.StartsWith("Login anna")) > logins && common.IsOnline, 90000));
            // The channel now held by RemoteService must be open, not just the IsOnline flag set.
            Assert.Equal(CommunicationState.Opened, ((IClientChannel)common.RemoteService).State);
        }

        [Fact]
        public void OlderClientVersionIsOldVersion()
        {
            var common = ServiceFactory.Get<CommonService>();
            string version = Path.Combine(fixture.DataFolder, "update", "version.xml");
            string current = File.ReadAllText(version);
            // Moving the server's version date forward makes the running client count as older. If
            // the literal date is absent, nothing changes and the wait at the next step times out.
            File.WriteAllText(version, current.Replace("2026-12-01", "2027-01-01"));
            try
            {
                // The channel is closed so that the login after it goes through a reconnect, which
                // performs the version check.
                ConnectionHelper.CloseChannel(common.RemoteService);
                fixture.Login();
                Assert.True(ServerFixture.Until(() => common.IsOldVersion, 90000));
                Assert.Equal(AuthenticationResultType.OldVersion, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
            }
            finally
            {
                // The file is restored in finally, because every later test's login would be
                // refused as OldVersion otherwise.
                File.WriteAllText(version, current);
            }
            // With the original date back, the same client logs in successfully again.
            Assert.Equal(ServiceError.None, fixture.Login());
            Assert.Equal(AuthenticationResultType.Success, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
        }

        [Fact]
        public void ActivationIsRefusedByTheLicenceServer()
        {
            Assert.Equal(ServiceError.ServerDeactivated, ServiceFactory.Get<ActivationService>().CheckActivation());
            // After the refusal the factory no longer hands out an ActivationService.
            Assert.Null(ServiceFactory.Get<ActivationService>());
        }

        [Fact]
        public void LoginWithoutAnEarlierLoginIsNoLogin()
        {
            // Activator.CreateInstance gives an instance that has never logged in, so it holds no
            // credentials to resend.
            var authentication = (AuthenticationService)Activator.CreateInstance(typeof(AuthenticationService));
            Assert.Equal(ServiceError.NoLogin, authentication.Login());
        }

        [Fact]
        public void NewsAreLoadedAndMissingNewsGiveNoNews()
        {
            var common = ServiceFactory.Get<CommonService>();
            // Deleting the short news file selects the fallback text in the second assert; .Result
            // blocks until each load completes.
            File.Delete(Path.Combine(fixture.DataFolder, "news", "shortnews.txt"));

            Assert.Equal("Neue Version: Schleifen lassen sich jetzt sortieren.", common.LoadNewsAsync().Result);
            Assert.Equal("Es existieren keine zugriffsberechtigten Newsmeldungen.", common.LoadShortNewsAsync().Result);
        }

        /// <summary>
        /// Sends the first gateway server's requests to a listener that answers each with the given text,
        /// or to a closed port when there is none, and all others to the stand-in.
        /// </summary>
        private sealed class FirstGatewayProxy : IWebProxy
        {
            /// <summary>
            /// Proxy that was active before; it handles every destination except the first gateway
            /// host.
            /// </summary>
            private readonly IWebProxy stub;
            /// <summary>
            /// Loopback address of this proxy's own listener.
            /// </summary>
            private readonly Uri first;

            public FirstGatewayProxy(IWebProxy stub, string answer)
            {
                this.stub = stub;
                // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                first = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                // For a null answer the listener stops at once, so connections to that port are
                // refused.
                if (answer == null)
                {
                    listener.Stop();
                    return;
                }

                byte[] content = Encoding.UTF8.GetBytes(answer);
                // Content-Length counts UTF-8 bytes rather than characters: "Süd" is 3 characters
                // but 4 bytes, because ü takes two.
                byte[] response = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                // A background thread does not keep the test process alive; it answers each
                // connection in turn.
                new Thread(() =>
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            var reader = new StreamReader(stream, Encoding.ASCII);
                            // Request lines are read until the blank line that ends the headers,
                            // or until the stream ends (null); any body is ignored.
                            while (!string.IsNullOrEmpty(reader.ReadLine()))
                            {
                            }

                            // The status line and headers go out before the body, and disposing
                            // the client closes the connection as "Connection: close" promises.
                            stream.Write(response, 0, response.Length);
                            stream.Write(content, 0, content.Length);
                        }
                    }
                }) { IsBackground = true }.Start();
            }

            public ICredentials Credentials { get; set; }

            /// <summary>
            /// Requests to the first gateway host go to the listener; all other destinations keep
            /// the earlier proxy's choice.
            /// </summary>
            public Uri GetProxy(Uri destination) => destination.Host == "gateway-one.example" ? first : stub.GetProxy(destination);

            /// <summary>
            /// Nothing is bypassed, so every request is passed through GetProxy.
            /// </summary>
            public bool IsBypassed(Uri host) => false;
        }
    }
}
