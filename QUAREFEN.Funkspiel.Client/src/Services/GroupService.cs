/*
 * Client-side service for groups on top of GenericService, keeping group members consistent with
 * the user list held by UserService. After the list is loaded and after each change notification,
 * every member is updated from the user with the same id in that list. Before a group or a
 * repository of groups is saved, users removed from a group are first sent to the server through
 * the group remote service.
 */
namespace QUAREFEN.Funkspiel.Client.Services
{
    using System.Collections.Generic;
    using QUAREFEN.Funkspiel.Common;

    public class GroupService : GenericService<Group, GroupRepository>
    {
        /// <summary>
        /// Gets the type of the service.
        /// </summary>
        /// <value>
        /// The type of the service.
        /// </value>
        public override GenericServiceType ServiceType
        {
            get { return GenericServiceType.Group; }
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        public new IRemoteGroupService Service
        {
            get { return base.Service as IRemoteGroupService; }
        }

        protected override void BeginGetList()
        {
            base.BeginGetList();
            UserService userService = ServiceFactory.Get<UserService>();
            // WaitOne waits at most 10 seconds and its result is ignored, so after a timeout the
            // user list is read in whatever state it has.
            userService.WaitForListLoaded.WaitOne(10000);
            UserRepository users = userService.GetList(false);
            // The same bounded wait for this service's own list, so RefreshUsers walks a loaded
            // repository.
            this.WaitForListLoaded.WaitOne(10000);
            this.RefreshUsers(users);
        }

        protected override bool BeginSave(Group item)
        {
            // Removed members go to the server before the group is saved; if RemoveUser throws,
            // the base save is not reached.
            this.RemoveUser(item.Users.RemovedItems, item.Id);
            return base.BeginSave(item);
        }

        protected override bool BeginSave(GroupRepository repository)
        {
            foreach (Group item in repository)
            {
                this.RemoveUser(item.Users.RemovedItems, item.Id);
            }

            return base.BeginSave(repository);
        }

        private void RemoveUser(IEnumerable<User> usersToRemove, int groupId)
        {
            var list = new List<User>();

            foreach (User removedUser in usersToRemove)
            {
                // Only the Simple form of each removed user is sent.
                list.Add(removedUser.Simple);
            }

            this.Service.RemoveUser(list, groupId);
        }

        private void RefreshUsers(UserRepository users)
        {
            foreach (Group group in this.Repository)
            {
                for (int i = 0; i < group.Users.Count; i++)
                {
                    User user = group.Users[i];
                    // A member with no matching id in the reference list is left unchanged.
                    User refUser = users.GetById(user.Id);

                    if (refUser != null)
                    {
                        user.Update(refUser);
                        user.AcceptChanges();
                    }
                }
            }
        }

        public override void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type)
        {
            // Unlike BeginGetList, this uses UserService.Repository as it stands, without waiting
            // for it to load.
            base.OnCollectionChanged(info, type);
            UserService userService = ServiceFactory.Get<UserService>();
            this.RefreshUsers(userService.Repository);
        }
    }
}
