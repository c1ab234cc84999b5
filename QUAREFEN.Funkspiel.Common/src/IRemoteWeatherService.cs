using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract of weather information service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteGenericCallback),
                     SessionMode = SessionMode.Required)]

    public interface IRemoteWeatherService : IRemoteGenericService2
    {
        /// <summary>
        /// Gets the currently used weather mode.
        /// </summary>
        /// <returns>Weather mode</returns>
        [OperationContract]
        WeatherMode GetMode();

        /// <summary>
        /// Set the weather mode
        /// </summary>
        /// <param name="mode">New weather mode</param>
        [OperationContract]
        void SetMode(WeatherMode mode);

        /// <summary>
        /// Sets the local wether reportingPoint
        /// </summary>
        /// <param name="local">Weather Reporting Point ID</param>
        [OperationContract]
        void SetLocal(string local);

        /// <summary>
        /// Gets the local wether reportingPoint
        /// </summary>
        /// <returns>Weather Reporting Point ID</returns>
        [OperationContract]
        string GetLocal();
    }
}
