/*
 * Loads missions through the generic list service and replaces each mission's keyword with the
 * matching keyword object from the keyword service, so missions share those instances.
 */
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class MissionService : GenericService<Mission, MissionRepository>
    {
        /// <summary>Gets the service type.</summary>
        /// <value>The service type.</value>
        public override GenericServiceType ServiceType
        {
            get
            {
                return GenericServiceType.Mission;
            }
        }

        protected override void BeginGetList()
        {
            base.BeginGetList();
            var keywords = ServiceFactory.Get<KeywordService>();
            var repos = keywords.GetList(false);
            // Both waits block until the keyword list and this service's own list are loaded, so
            // the loop below sees complete data.
            keywords.WaitForListLoaded.WaitOne();
            WaitForListLoaded.WaitOne();

            foreach (var mission in Repository)
            {
                if (mission.Keyword != null)
                {
                    var kw = repos.GetById(mission.Keyword.Id);
                    if (kw != null)
                    {
                        // A keyword with no match by id keeps the mission's own object.
                        mission.Keyword = kw;
                    }
                }
            }
        }
    }
}
