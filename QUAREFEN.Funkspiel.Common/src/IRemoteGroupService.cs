using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Interface for management groups
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteGenericCallback),
                     SessionMode = SessionMode.Required)]
    public interface IRemoteGroupService : IRemoteGenericService2
    {
        /// <summary>
        /// Remove an user from the group.
        /// </summary>
        /// <param name="userList">User which should be removed from group.</param>
        /// <param name="groupId">Group where item should be removed.</param>
        [OperationContract]
        void RemoveUser(IList<User> userList, int groupId);
    }
}
