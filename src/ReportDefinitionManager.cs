/*
 * Looks up report definitions across a static and a dynamic store. Lookups by name try the static
 * store first. The list methods return static entries first, followed by dynamic entries whose
 * name the static store does not already use.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    public class ReportDefinitionManager : IReportDefinitionManager, ISingletonDependency
    {
        protected IStaticReportDefinitionStore StaticStore;
        protected IDynamicReportDefinitionStore DynamicStore;

        public ReportDefinitionManager(IStaticReportDefinitionStore staticStore,IDynamicReportDefinitionStore dynamicStore)
        {
            StaticStore = staticStore;
            DynamicStore = dynamicStore;
        }

        public virtual async Task<ReportDefinition> GetAsync(string name)
        {
            var report = await GetOrNullAsync(name);
            if (report == null)
            {
                // Unlike GetOrNullAsync, an unknown name here is an error.
                throw new GalralinException("Undefined report: " + name);
            }

            return report;
        }

        public virtual async Task<ReportDefinition> GetOrNullAsync(string name)
        {
            // A null name throws before either store is queried.
            Check.NotNull(name, nameof(name));

            var report = await StaticStore.GetOrNullAsync(name);
            if (report == null)
            {
                report = await DynamicStore.GetOrNullAsync(name);
            }

            return report;
        }
        

        public virtual async Task<IReadOnlyList<ReportDefinition>> GetAllAsync()
        {
            var staticReports = await StaticStore.GetReportsAsync();
            // Static names collected into a set to drop same-named dynamic entries. For example,
            // static A,B plus dynamic B,C gives A,B,C, with B taken from the static store.
            var staticReportNames = staticReports.Select(p => p.Name).ToImmutableHashSet();

            var dynamicReports = await DynamicStore.GetReportsAsync();

            return staticReports
                .Concat(dynamicReports.Where(d => !staticReportNames.Contains(d.Name)))
                .ToImmutableList();
        }
        
        public virtual async Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync()
        {
            var staticGroups = await StaticStore.GetGroupsAsync();
            // Groups are merged by name in the same way as reports, with the static group kept on
            // a clash.
            var staticGroupNames = staticGroups.Select(p => p.Name).ToImmutableHashSet();

            var dynamicGroups = await DynamicStore.GetGroupsAsync();

            return staticGroups
                .Concat(dynamicGroups.Where(d => !staticGroupNames.Contains(d.Name)))
                .ToImmutableList();
        }
    }
}
