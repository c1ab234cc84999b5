using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Remote managment service contract.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required),
     ServiceKnownType(typeof(ManagementBill))]
    public interface IRemoteManagementService
    {
        /// <summary>
        /// LogIn the user for management.
        /// </summary>
        /// <param name="username">Username of user.</param>
        /// <param name="password">Password of user.</param>
        [OperationContract]
        void ManagementLogin(string username, string password);

        /// <summary>
        /// Gets all managent items.
        /// </summary>
        /// <returns>All managent items.</returns>
        [OperationContract]
        ManagementRepository GetList();

        /// <summary>
        /// Gets the specified management item.
        /// </summary>
        /// <param name="id">The guid of the item to get.</param>
        /// <param name="reload">Indicates if complete infos should be reloaded.</param>
        /// <returns>The searched item or a new item if something went wrong.</returns>
        [OperationContract]
        ManagementObject Get(Guid id, bool reload);

        /// <summary>
        /// Saves the given list of items.
        /// </summary>
        /// <param name="items">The items to save.</param>
        [OperationContract]
        void Save(IList<ManagementObject> items);

        /// <summary>
        /// Saves the given item.
        /// </summary>
        /// <param name="item">The item to save.</param>
        [OperationContract(Name = "SaveItem")]
        void Save(ManagementObject item);

        /// <summary>
        /// Deletes the given item.
        /// </summary>
        /// <param name="item">The item to delete.</param>
        [OperationContract(Name = "DeleteItem")]
        void Delete(ManagementObject item);

        /// <summary>
        /// Deletes the given list of items.
        /// </summary>
        /// <param name="items">The items to delete.</param>
        [OperationContract]
        void Delete(IList<ManagementObject> items);

        /// <summary>
        /// Gets a list of Management ItUsers to create in Funkspiel
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        IList<ManagementUser> GetUserList();
        
        /// <summary>
        /// Clears all uploaded files.
        /// </summary>
        [OperationContract]
        void ClearUploadedFiles();

        /// <summary>
        /// Uploads a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="buffer">Content buffer of the file.</param>
        [OperationContract]
        void UploadFile(string fileName, byte[] buffer);

        /// <summary>
        /// Deploys the host.
        /// </summary>
        /// <param name="id">The id of the host to deploy.</param>
        /// <returns>The join error message or an empty string if all is ok.</returns>
        [OperationContract]
        String Deploy(Guid id);

        /// <summary>
        /// Deploys all hosts.
        /// </summary>
        /// <returns>The join error message or an empty string if all is ok.</returns>
        [OperationContract]
        String DeployAll();

        /// <summary>
        /// Gets the status of how many (0 to 1) from all hosts are deployed
        /// </summary>
        /// <returns>State from 0 to 1</returns>
        [OperationContract]
        double DeployAllStatus();

        /// <summary>
        /// Gets all available versions.
        /// </summary>
        /// <returns>List of versions.</returns>
        [OperationContract]
        ReadOnlyCollection<string> GetVersions();

        /// <summary>
        /// Gets the active connections to the server.
        /// </summary>
        /// <returns>Amount of active connections.</returns>
        [OperationContract]
        int GetActiveConnections();

        /// <summary>
        /// Move the host to server.
        /// </summary>
        /// <param name="id">The id of the host to move.</param>
        [OperationContract]
        void MoveToServer(Guid id);
        
        /// <summary>
        /// Move the host from server.
        /// </summary>
        /// <param name="id">The id of the host to move.</param>
        [OperationContract]
        void MoveFromServer(Guid id);

        /// <summary>
        /// Searchs fo the given submitted string.
        /// </summary>
        /// <param name="shortname">The string to search.</param>
        /// <returns>The found host or <c>null</c>.</returns>
        [OperationContract]
        ManagementObject Search(string shortname);

        /// <summary>
        /// Get the server url of the given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The url of the server of the given id or <c>null</c> if the the given id or modul is unknown.</returns>
        [OperationContract]
        String GetServer(Guid id);
    }
}
