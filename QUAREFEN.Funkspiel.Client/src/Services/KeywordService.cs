namespace QUAREFEN.Funkspiel.Client.Services
{
    using QUAREFEN.Funkspiel.Common;
    public class KeywordService : GenericService<Keyword, KeywordRepository>
    {
        /// <summary>
        /// Gets the type of the service.
        /// </summary>
        /// <value>
        /// The type of the service.
        /// </value>
        public override GenericServiceType ServiceType
        {
            // This type selects which remote collection callbacks are routed to the service.
            get { return GenericServiceType.Keyword; }
        }
    }
}
