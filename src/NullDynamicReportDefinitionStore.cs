/*
 * A dynamic definition store that contributes nothing: any name resolves to null, and the report
 * and group lists are empty. With it, ReportDefinitionManager returns only static definitions.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    public class NullDynamicReportDefinitionStore : IDynamicReportDefinitionStore, ISingletonDependency
    {
        /// <summary>
        /// Completed tasks are cached in static fields and shared by every call, so no new task is
        /// allocated per request.
        /// </summary>
        private static readonly Task<ReportDefinition> CachedReportResult = Task.FromResult((ReportDefinition)null);
        private static readonly Task<IReadOnlyList<ReportDefinition>> CachedReportsResult =
            Task.FromResult<IReadOnlyList<ReportDefinition>>(ImmutableList<ReportDefinition>.Empty);

        private static readonly Task<IReadOnlyList<ReportGroupDefinition>> CachedGroupsResult =
            Task.FromResult<IReadOnlyList<ReportGroupDefinition>>(ImmutableList<ReportGroupDefinition>.Empty);


        public Task<ReportDefinition> GetOrNullAsync(string name)
        {
            return CachedReportResult;
        }

        public Task<IReadOnlyList<ReportDefinition>> GetReportsAsync()
        {
            return CachedReportsResult;
        }

        public Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync()
        {
            return CachedGroupsResult;
        }
    }
}
