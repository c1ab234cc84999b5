/*
 * Drives the client's list services through ServiceFactory against the shared server, the way an
 * application uses them. Load asks a service for its list and waits on WaitForListLoaded.
 * SaveLoadDelete saves an item, reloads it and deletes it, confirming each step by polling or by
 * the server log. A second duplex channel plays another application, whose saves and deletes the
 * server pushes back as collection changes. Some tests call OnCollectionChanged directly to check
 * how duplicates, mismatched removals and Reset are handled. The constructor ensures a login
 * before each test.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using QUAREFEN.Core;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;
using Xunit;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// The list services and the server's live changes, through ServiceFactory as an application uses them.
    /// </summary>
    [Collection("Server")]
    [TestCaseOrderer("QUAREFEN.Funkspiel.Tests.DeclarationOrderer", "QUAREFEN.Funkspiel.Tests")]
    public class ListTests
    {
        private readonly ServerFixture fixture;

        public ListTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            fixture.EnsureLoggedIn();
        }

        /// <summary>
        /// GetList returns the repository at once and fills it asynchronously, and reload forces a
        /// fresh request; WaitForListLoaded is waited on with a 10000 limit so that the repository
        /// is complete when it is returned.
        /// </summary>
        private static TRepository Load<TModel, TRepository>(GenericService<TModel, TRepository> service, bool reload = false)
            where TModel : EntityBase where TRepository : EntityRepository<TModel>, new()
        {
            TRepository repository = service.GetList(reload);
            Assert.True(service.WaitForListLoaded.WaitOne(10000));
            return repository;
        }

        private void SaveLoadDelete<TModel, TRepository>(GenericService<TModel, TRepository> service, TModel item)
            where TModel : EntityBase where TRepository : EntityRepository<TModel>, new()
        {
            // The list is loaded first, so Save works on a repository that already exists.
            Load(service);
            service.Save(item);
            // The server's new id (Id > 0) and a cleared IsDirty flag arrive asynchronously, hence
            // the polling; the message names the failing service.
            Assert.True(ServerFixture.Until(() => item.Id > 0 && !item.IsDirty), service.ServiceType + " not saved");
            Assert.Contains(item, Load(service, true));

            service.Delete(item);
            // The server logs "DeleteItem", the service type and the item's text, so a delete of
            // the wrong item is not mistaken for this one.
            Assert.True(fixture.WaitFor(line => line == $"DeleteItem {service.ServiceType} {item}"));
            Assert.DoesNotContain(item, Load(service, true));
        }

        [Fact]
        public void EachListIsLoadedSavedAndDeleted()
        {
            // The server's user list starts with these three users, in this order.
            Assert.Equal(new[] { "anna", "ben", "carla" }, Load(ServiceFactory.Get<UserService>()).Select(user => user.Name).Take(3));

            SaveLoadDelete(ServiceFactory.Get<UserService>(), new User { Name = "dora" });
            SaveLoadDelete(ServiceFactory.Get<KeywordService>(), new Keyword("Brand 2"));
            // The mission refers to an existing keyword by id and value.
            SaveLoadDelete(ServiceFactory.Get<MissionService>(), new Mission { Keyword = new Keyword(1, "B1") });
            SaveLoadDelete(ServiceFactory.Get<GroupService>(), new Group("Schleife A"));
            SaveLoadDelete(ServiceFactory.Get<VehicleService>(), new Vehicle { Position = 1 });
            SaveLoadDelete(ServiceFactory.Get<StateService>(), new State { Position = 2 });
            // LstStateService uses the same State type as StateService and is tested separately.
            SaveLoadDelete(ServiceFactory.Get<LstStateService>(), new State { Position = 3 });
            SaveLoadDelete(ServiceFactory.Get<WarningService>(), new Warning { Position = 4 });
            SaveLoadDelete(ServiceFactory.Get<WeatherService>(), new WeatherInfo { Current = "12", Position = 5 });
        }

        [Fact]
        public void RepositorySaveSendsChangesAndRemovalsAndNothingWhenUnchanged()
        {
            var service = ServiceFactory.Get<KeywordService>();
            KeywordRepository keywords = Load(service);
            // AddEmpty puts a new keyword in the repository; the parameterless Save sends the
            // repository's changes.
            Keyword keyword = keywords.AddEmpty();
            service.Save();
            Assert.False(keyword.IsDirty);
            Assert.True(fixture.WaitFor(line => line == $"Save Keyword 1"));

            int calls = fixture.Count(line => line.StartsWith("Save Keyword"));
            // Nothing has changed since the last Save, so no save line may follow; after Remove
            // the next Save sends a delete instead.
            service.Save();
            keywords.Remove(keyword);
            service.Save();
            Assert.Equal(calls, fixture.Count(line => line.StartsWith("Save Keyword")));
            Assert.True(fixture.WaitFor(line => line == "Delete Keyword 1"));
            // The removed items are forgotten once their delete has been sent, so another Save
            // sends it again only if the item is removed again.
            Assert.Empty(keywords.RemovedItems);
            Assert.DoesNotContain(keyword, Load(service, true));
        }

        [Fact]
        public void MissionsGetTheKeywordOfTheKeywordList()
        {
            var keywords = ServiceFactory.Get<KeywordService>();
            Keyword keyword = Load(keywords).AddEmpty();
            keywords.Save();
            var missions = ServiceFactory.Get<MissionService>();
            // The mission is given a copy of the keyword, not the list's instance.
            var mission = new Mission { Keyword = new Keyword(keyword.Id, keyword.Value) };
            Load(missions).Add(mission);
            missions.Save();

            Load(missions, true);
            // After the reload the mission's Keyword is the very instance held by the keyword
            // list, which ReferenceEquals checks.
            Assert.True(ServerFixture.Until(() => missions.Repository.Any(item => ReferenceEquals(item.Keyword, keyword))));
        }

        [Fact]
        public void GroupMembersAreRefreshedAndRemovedMembersSent()
        {
            var users = Load(ServiceFactory.Get<UserService>());
            var service = ServiceFactory.Get<GroupService>();
            Group group = Load(service).AddEmpty();
            // Members are added in their Simple form, and the group is saved with both.
            group.Users.Add(users[0].Simple);
            group.Users.Add(users[1].Simple);
            service.Save();

            Group loaded = null;
            Load(service, true);
            // The reloaded group may first show members without names, so the test polls until all
            // names are filled in.
            Assert.True(ServerFixture.Until(() => (loaded = service.Repository.GetById(group.Id)) != null && loaded.Users.All(user => user.Name != null)));
            Assert.Equal(new[] { users[0].Name, users[1].Name }, loaded.Users.Select(user => user.Name));
            // Filling in the member names must not mark the group as changed.
            Assert.False(loaded.IsDirty);

            loaded.Users.RemoveAt(0);
            service.Save();
            // Removing the first member sends RemoveUser with the group's id and that user's id.
            Assert.True(fixture.WaitFor(line => line == $"RemoveUser {group.Id}: {users[0].Id}"));
        }

        /// <summary>A second client, as another application would be.</summary>
        private IRemoteCommonService OtherClient()
        {
            // Opens a duplex channel with the app's binding to the fixture's CommonService;
            // SilentCallback ignores whatever the server pushes to it.
            var factory = new DuplexChannelFactory<IRemoteCommonService>(new InstanceContext(new SilentCallback()), ConnectionHelper.Binding, $"net.tcp://127.0.0.1:{fixture.TcpPort}/CommonService");
            return factory.CreateChannel();
        }

        [Fact]
        public void ChangesOfAnotherClientArriveAsCollectionChanged()
        {
            var service = ServiceFactory.Get<KeywordService>();
            KeywordRepository keywords = Load(service);
            var changes = new List<CollectionChangedInfo>();
            // The server's pushes arrive on another thread, so the list is only touched under its
            // lock.
            EventHandler<EventArgs<CollectionChangedInfo>> handler = (sender, e) => { lock (changes) changes.Add(e.Value); };
            service.CollectionChanged += handler;
            IRemoteCommonService other = OtherClient();
            try
            {
                // The id comes from the server through GetNewId, as a real client would get it.
                var keyword = new Keyword(other.GetNewId(GenericServiceType.Keyword), "Von nebenan");
                other.Save(keyword, GenericServiceType.Keyword);
                Assert.True(ServerFixture.Until(() => keywords.GetById(keyword.Id) != null));
                Keyword local = keywords.GetById(keyword.Id);

                keyword.Info = "geändert";
                other.Save(keyword, GenericServiceType.Keyword);
                // The change is applied to the existing local item, and the next assert checks
                // that the list still holds that same instance.
                Assert.True(ServerFixture.Until(() => local.Info == "geändert"));
                Assert.Same(local, keywords.GetById(keyword.Id));

                other.Delete(keyword, GenericServiceType.Keyword);
                Assert.True(ServerFixture.Until(() => keywords.GetById(keyword.Id) == null));
                Assert.True(ServerFixture.Until(() => { lock (changes) return changes.Count >= 3; }));
                lock (changes)
                {
                    // The three pushes arrive as Add, Replace and Remove, and the Replace carries
                    // the local instance.
                    Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove },
                        changes.Select(change => change.Action));
                    Assert.Same(local, changes[1].Item);
                }
            }
            finally
            {
                // The handler is removed and the channel closed even on failure, so later tests
                // receive no extra events.
                service.CollectionChanged -= handler;
                ((IClientChannel)other).Close();
            }
        }

        [Fact]
        public void AddOfAHeldItemAndRemoveWithAnotherIdChangeNothingAndResetClears()
        {
            var service = ServiceFactory.Get<VehicleService>();
            VehicleRepository vehicles = Load(service);
            // The vehicle is added only locally, with an id that the next push repeats.
            var vehicle = new Vehicle { Id = 900 };
            vehicles.Add(vehicle);
            int count = vehicles.Count;
            int raised = 0;
            EventHandler<EventArgs<CollectionChangedInfo>> handler = (sender, e) => raised++;
            service.CollectionChanged += handler;

            // An Add for an id the list already holds leaves the count unchanged.
            service.OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Add, 0, new Vehicle { Id = 900 }), GenericServiceType.Vehicle);
            Assert.Equal(count, vehicles.Count);

            // The index points at the held vehicle, but the pushed id 901 differs, so nothing is
            // removed.
            service.OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Remove, vehicles.IndexOf(vehicle), new Vehicle { Id = 901 }), GenericServiceType.Vehicle);
            Assert.Contains(vehicle, vehicles);

            service.OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Reset, null), GenericServiceType.Vehicle);
            Assert.Empty(vehicles);
            // The event is raised for all three pushes, even the two that left the list unchanged.
            Assert.Equal(3, raised);
            service.CollectionChanged -= handler;
        }

        /// <summary>
        /// Empty callback for the second client; its pushes are not under test.
        /// </summary>
        private class SilentCallback : IRemoteCommonCallback
        {
            public void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type) { }
            public void Inform(string message) { }
            public void PartSuccessfull(byte[] part, int partNumber) { }
            public void Part(byte[] part) { }
            public void Finished(string fileName, bool isLastFile) { }
        }
    }
}
