/*
 * Reads and changes the remote weather mode and locale, using the generic weather service's remote
 * interface. Setters run asynchronously and return at once. Getters wait for the call and return a
 * default if it does not assign.
 */
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class WeatherService : GenericService<WeatherInfo, WeatherInfoRepository>
    {
        /// <summary>Gets the service type.</summary>
        /// <value>The service type.</value>
        public override GenericServiceType ServiceType
        {
            get
            {
                return GenericServiceType.WeatherInfo;
            }
        }

        /// <summary>Gets the service.</summary>
        /// <value>The service.</value>
        public new IRemoteWeatherService Service => base.Service as IRemoteWeatherService;

        /// <summary>Gets the mode.</summary>
        public WeatherMode GetMode()
        {
            // Train is what the caller gets if the remote call does not assign a mode.
            WeatherMode mode = WeatherMode.Train;
            ExecuteSafe(delegate
            {
                mode = Service.GetMode();
            });

            return mode;
        }

        /// <summary>Sets the mode.</summary>
        /// <param name="mode">The mode.</param>
        public void SetMode(WeatherMode mode)
        {
            // The call runs asynchronously, so a GetMode right after may still return the old
            // mode.
            ExecuteSafeAsync(delegate
            {
                Service.SetMode(mode);
            });
        }

        /// <summary>Sets the local.</summary>
        /// <param name="local">The local.</param>
        public void SetLocal(string local)
        {
            ExecuteSafeAsync(delegate
            {
                Service.SetLocal(local);
            });
        }

        /// <summary>Gets the local.</summary>
        public string GetLocal()
        {
            // An empty string is returned when the remote call does not assign a value.
            string local = string.Empty;
            ExecuteSafe(delegate
            {
                local = Service.GetLocal();
            });
            return local;
        }
    }
}
