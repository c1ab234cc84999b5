using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Generic service contract.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteGenericCallback),
                     SessionMode = SessionMode.Required), 
	 ServiceKnownType(typeof(Group)),
	 ServiceKnownType(typeof(List<Group>)),
	 ServiceKnownType(typeof(GroupRepository)),
	 ServiceKnownType(typeof(Keyword)),
	 ServiceKnownType(typeof(List<Keyword>)),
	 ServiceKnownType(typeof(KeywordRepository)),
	 ServiceKnownType(typeof(State)),
	 ServiceKnownType(typeof(List<State>)),
	 ServiceKnownType(typeof(StateRepository)),
     ServiceKnownType(typeof(LstStateRepository)),
	 ServiceKnownType(typeof(ManagementObject)),
	 ServiceKnownType(typeof(List<ManagementObject>)),
     ServiceKnownType(typeof(ManagementRepository)),
	 ServiceKnownType(typeof(User)),
	 ServiceKnownType(typeof(List<User>)),
	 ServiceKnownType(typeof(UserRepository)),
	 ServiceKnownType(typeof(Right)),
	 ServiceKnownType(typeof(RightRepository)),
	 ServiceKnownType(typeof(Vehicle)),
	 ServiceKnownType(typeof(List<Vehicle>)),
	 ServiceKnownType(typeof(VehicleRepository)),
	 ServiceKnownType(typeof(Warning)),
	 ServiceKnownType(typeof(List<Warning>)),
     ServiceKnownType(typeof(WarningRepository)),
     ServiceKnownType(typeof(WeatherInfo)),
     ServiceKnownType(typeof(List<WeatherInfo>)),
     ServiceKnownType(typeof(WeatherInfoRepository)),
     ServiceKnownType(typeof(Mission)),
     ServiceKnownType(typeof(List<Mission>)),
     ServiceKnownType(typeof(MissionRepository))]

    public interface IRemoteGenericService2
    {
        /// <summary>
        /// Get a new Id for the service type over all
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        [OperationContract]
        int GetNewId(GenericServiceType type);
        
        /// <summary>
        /// Get the list, with the given generic types.
        /// </summary>
        /// <param name="type">Type of needed list.</param>
        /// <returns><see cref="System.Collections.ObjectModel.ObservableCollection&lt;EntityBase&gt;"/>Object where type depend on input parameter.</returns>
        [OperationContract]
        object GetList(GenericServiceType type);
        
        /// <summary>
        /// Save a list of generic type.
        /// </summary>
        /// <param name="items">List of generic types.</param>
        /// <param name="type">The type of the list</param>
        /// <returns><value>True</value> when the save works.</returns>
        [OperationContract]
        bool Save(System.Collections.IList items, GenericServiceType type);

        /// <summary>
        /// Save a object of generic type.
        /// </summary>
        /// <param name="item">Object which should be saved.</param>
        /// <param name="type">Type of the deleted object.</param>
        /// <returns><value>True</value> when the save works.</returns>
        [OperationContract(Name = "SaveItem")]
        bool Save(object item, GenericServiceType type);

        /// <summary>
        /// Delete a object of generic type.
        /// </summary>
        /// <param name="item">The item to delete.</param>
        /// <param name="type">Type of the deleted object.</param>
        [OperationContract]
        void Delete(object item, GenericServiceType type);

        /// <summary>
        /// Delete a list of generic type.
        /// </summary>
        /// <param name="items">List of generic type.</param>
        /// <param name="type">Type of the deleted object.</param>
        [OperationContract(Name = "DeleteItems")]
        void Delete(System.Collections.IList items, GenericServiceType type);
    }
}
