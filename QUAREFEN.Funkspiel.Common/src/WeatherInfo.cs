/*
 * Holds one weather report as plain text values, exchanged through the generic service contracts.
 */
namespace QUAREFEN.Funkspiel.Common
{
    public class WeatherInfo : EntityBase
    {
        #region Properties

        /// <summary>
        /// These values are stored as strings with no parsing, so their units and format come from
        /// whoever fills them.
        /// </summary>
        public string Min { get; set; }
        public string Max { get; set; }
        public string Current { get; set; }
        public string Humidity { get; set; }
        public string Wind { get; set; }
        public string Icon { get; set; }
        public string Code { get; set; }

        #endregion Properties
    }
}
