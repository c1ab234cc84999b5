using System;
using System.IO;
using System.ServiceModel;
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
    [TestCaseOrderer("QUAREFEN.Funkspiel.Tests.ByNameOrderer", "QUAREFEN.Funkspiel.Tests")]
    public class ConnectionTests
    {
        private readonly ServerFixture fixture;

        public ConnectionTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void J01_GatewayFindsTheExercisesServer()
        {
            var gateways = ServiceFactory.Get<GatewayService>();

            Assert.Equal($"net.tcp://127.0.0.1:{fixture.TcpPort}/", gateways.Get(fixture.FunkspielId).ForwardTo);
            Assert.Equal("Failure", gateways.Get(Guid.NewGuid()).Name);
            Assert.True(Assert.Single(gateways.GetAll()).IsOnline);
        }

        [Fact]
        public void J02_ServerConfigurationIsRead()
        {
            Assert.Equal(fixture.FunkspielId, ServerConfiguration.FunkspielId);
            Assert.Equal("Funkspiel Musterstadt", ServerConfiguration.FunkspielName);
            Assert.Equal("net.tcp://127.0.0.1:8090/", ServerConfiguration.GetServerUri("Funkspiel"));
            Assert.Equal(string.Empty, ServerConfiguration.GetServerUri("Unbekannt"));
        }

        [Fact]
        public void J03a_UnknownUserOnConnectIsInvalid()
        {
            var common = ServiceFactory.Get<CommonService>();

            // The flag is set when the channel is opened and the stored credentials sent again.
            Assert.Equal(ServiceError.None, fixture.Login("niemand"));
            ConnectionHelper.CloseChannel(common.RemoteService);
            Assert.Equal(ServiceError.None, fixture.Login("niemand"));
            Assert.True(ServerFixture.Until(() => common.IsInvalidUser, 90000));
            Assert.Equal(AuthenticationResultType.Failed, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
        }

        [Fact]
        public void J03b_LoginGoesOnlineAndReconnectsAfterTheChannelCloses()
        {
            var common = ServiceFactory.Get<CommonService>();

            Assert.Equal(ServiceError.None, fixture.Login());
            Assert.Equal(AuthenticationResultType.Success, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
            Assert.False(ServiceFactory.Get<AuthenticationService>().Authentication.IsPremium);
            Assert.True(common.IsOnline);

            // The close handler or, when it closes during a ping, the ping timer logs in again.
            int logins = fixture.Count(line => line.StartsWith("Login anna"));
            ConnectionHelper.CloseChannel(common.RemoteService);
            Assert.True(ServerFixture.Until(() => fixture.Count(line => line.StartsWith("Login anna")) > logins && common.IsOnline, 90000));
            Assert.Equal(CommunicationState.Opened, ((IClientChannel)common.RemoteService).State);
        }

        [Fact]
        public void J03c_OlderClientVersionIsOldVersion()
        {
            var common = ServiceFactory.Get<CommonService>();
            string version = Path.Combine(fixture.DataFolder, "update", "version.xml");
            string current = File.ReadAllText(version);
            File.WriteAllText(version, current.Replace("2026-12-01", "2027-01-01"));
            try
            {
                ConnectionHelper.CloseChannel(common.RemoteService);
                fixture.Login();
                Assert.True(ServerFixture.Until(() => common.IsOldVersion, 90000));
                Assert.Equal(AuthenticationResultType.OldVersion, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
            }
            finally
            {
                File.WriteAllText(version, current);
            }
            Assert.Equal(ServiceError.None, fixture.Login());
            Assert.Equal(AuthenticationResultType.Success, ServiceFactory.Get<AuthenticationService>().Authentication.Type);
        }

        [Fact]
        public void J04_ActivationIsRefusedByTheLicenceServer()
        {
            Assert.Equal(ServiceError.ServerDeactivated, ServiceFactory.Get<ActivationService>().CheckActivation());
            Assert.Null(ServiceFactory.Get<ActivationService>());
        }

        [Fact]
        public void J05_LoginWithoutAnEarlierLoginIsNoLogin()
        {
            var authentication = (AuthenticationService)Activator.CreateInstance(typeof(AuthenticationService));
            Assert.Equal(ServiceError.NoLogin, authentication.Login());
        }

        [Fact]
        public void J15_NewsAreLoadedAndMissingNewsGiveNoNews()
        {
            var common = ServiceFactory.Get<CommonService>();
            File.Delete(Path.Combine(fixture.DataFolder, "news", "shortnews.txt"));

            Assert.Equal("Neue Version: Schleifen lassen sich jetzt sortieren.", common.LoadNewsAsync().Result);
            Assert.Equal("Es existieren keine zugriffsberechtigten Newsmeldungen.", common.LoadShortNewsAsync().Result);
        }
    }
}
