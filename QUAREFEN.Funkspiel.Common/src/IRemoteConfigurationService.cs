using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Interface for saving and loading the configuration of the server.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required), 
     ServiceKnownType(typeof(State)), 
     ServiceKnownType(typeof(StateRepository))]
    public interface IRemoteConfigurationService
    {
        /// <summary>
        /// Sets a configuration value.
        /// </summary>
        /// <param name="key">Key of the configuration.</param>
        /// <param name="value">Value of the configuration.</param>
        [OperationContract(Name = "OldSet")]
        void Set(string key, string value);

        /// <summary>
        /// Sets a configuration value.
        /// </summary>
        /// <param name="key">Key of the configuration.</param>
        /// <param name="value">Value of the configuration.</param>
        [OperationContract]
        void Set(ConfigurationKey key, string value);

        /// <summary>
        /// Gets the configuration value for the given key.
        /// </summary>
        /// <param name="key">Key of configuration where the value is wanted.</param>
        /// <returns>The value of configuration.</returns>
        [OperationContract(Name = "OldGet")]
        string Get(string key);

        /// <summary>
        /// Gets the configuration value for the given key.
        /// </summary>
        /// <param name="key">Key of configuration where the value is wanted.</param>
        /// <returns>The value of configuration.</returns>
        [OperationContract]
        string Get(ConfigurationKey key);
    }
}
