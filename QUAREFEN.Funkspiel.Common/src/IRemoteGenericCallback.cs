using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Callback for generic service.
    /// </summary>
    public interface IRemoteGenericCallback
    {
        /// <summary>
        /// Tells the clients which subscribed to this service that something changed.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="type"></param>
        [OperationContract(IsOneWay = true)]
        [ServiceKnownType(typeof(GroupRepository)),
         ServiceKnownType(typeof(Group)),
         ServiceKnownType(typeof(Keyword)),
         ServiceKnownType(typeof(KeywordRepository)),
         ServiceKnownType(typeof(LstStateRepository)),
         ServiceKnownType(typeof(State)),
         ServiceKnownType(typeof(StateRepository)),
         ServiceKnownType(typeof(ManagementObject)),
         ServiceKnownType(typeof(ManagementRepository)),
         ServiceKnownType(typeof(UserRepository)),
         ServiceKnownType(typeof(User)),
         ServiceKnownType(typeof(Right)),
         ServiceKnownType(typeof(RightRepository)),
         ServiceKnownType(typeof(VehicleRepository)),
         ServiceKnownType(typeof(Vehicle)),
         ServiceKnownType(typeof(WarningRepository)),
         ServiceKnownType(typeof(Warning)),
         ServiceKnownType(typeof(MissionRepository)),
         ServiceKnownType(typeof(Mission))]
        void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type);
    }
}
