/*
 * Tests change tracking on the repository types. New entities start dirty and AcceptChanges clears
 * the flag. A property named in IgnoreProperties marks nothing, while edits to child collections
 * still mark the owner. Removed items stay in RemovedItems until accepted, Update copies
 * everything except UpdateIgnoreProperties, and entity repositories assign ids above the highest
 * one seen.
 */
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.Repository;
using Xunit;

namespace QUAREFEN.Funkspiel.Tests
{
    public class RepositoryTests
    {
        [Fact]
        public void PropertyChangeMarksDirtyUnlessIgnoredAndAcceptChangesClearsIt()
        {
            var keyword = new Keyword(1, "Brand");
            // A freshly built Keyword counts as dirty, so AcceptChanges must run before a later
            // edit can show that it marks the entity again.
            Assert.True(keyword.IsDirty);
            keyword.AcceptChanges();
            Assert.False(keyword.IsDirty);
            keyword.Info = "B2";
            Assert.Equal(ChangeState.Dirty, keyword.ChangeState);

            var group = new Group(1, "Schleife 1");
            group.AcceptChanges();
            // Ignoring "Name" suppresses only that property, so adding to Users just below still
            // marks the group dirty.
            group.IgnoreProperties.Add("Name");
            group.Name = "Schleife 2";
            Assert.False(group.IsDirty);
            group.Users.Add(new User { Id = 3, Name = "anna" });
            Assert.True(group.IsDirty);
        }

        [Fact]
        public void RemovedItemsAreKeptUntilAcceptChanges()
        {
            var repository = new KeywordRepository();
            var keyword = new Keyword(1, "Brand");
            repository.Add(keyword);
            repository.AcceptChanges();
            Assert.False(repository.IsDirty);

            repository.Remove(keyword);
            Assert.True(repository.IsDirty);
            // Remove keeps the same instance rather than a copy, so a later save can still see
            // what was deleted.
            Assert.Same(keyword, Assert.Single(repository.RemovedItems));

            repository.AcceptChanges();
            Assert.Empty(repository.RemovedItems);
            Assert.False(repository.IsDirty);
        }

        [Fact]
        public void UpdateCopiesButLeavesOutUpdateIgnoreProperties()
        {
            var target = new Group(1, "alt");
            var source = new Group(2, "neu") { AlertAll = true };
            source.Users.Add(new User { Id = 5, Name = "ben" });
            target.UpdateIgnoreProperties.Add("Name");

            target.Update(source);

            Assert.Equal(2, target.Id);
            Assert.True(target.AlertAll);
            Assert.Equal("alt", target.Name);
            Assert.Equal(5, Assert.Single(target.Users).Id);
            // Replacing the target's users with the source's records no removals on the target
            // collection.
            Assert.Empty(target.Users.RemovedItems);
        }

        [Fact]
        public void EntityRepositoryGivesNewIdsAboveTheHighestSeen()
        {
            var repository = new UserRepository();
            repository.Add(new User { Id = 7 });
            var added = new User { Name = "neu" };
            // Id is left at its default, so Add assigns one: 7 is the highest seen, so this gets
            // 8, and the next GenerateNewId yields 9.
            repository.Add(added);

            Assert.Equal(8, added.Id);
            Assert.Same(added, repository.GetById(8));
            Assert.Equal(9, repository.GenerateNewId());
        }
    }
}
