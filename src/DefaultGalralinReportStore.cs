/*
 * Turns report definitions from the definition manager into GalralinReportInfo and
 * GalralinReportGroup objects, and serves report template text from the content provider.
 * FindAsync and GetListAsync read through GetValidReportsAsync, which rebuilds the info list and
 * passes it to the report checker inside a fresh service scope. GetPermissionsAsync and
 * GetGroupsAsync build from the definitions directly, without that check. GetAsync first resolves
 * a report by normalized name, then fetches its content and wraps it as a UTF-8 stream.
 * InsertAsync and UpdateAsync both write the stream to the content provider under the report name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting
{
    [Dependency(ReplaceServices = true)]
    public class DefaultGalralinReportStore : IGalralinReportStore, ITransientDependency, IServiceProviderAccessor
    {
        protected IGalralinReportNormalizer ReportNormalizer { get; }
        protected IGalralinReportChecker ReportChecker { get; }
        protected GalralinReportingOptions Options { get; }
        /// <summary>
        /// The constructor does not set ServiceProvider. GetValidReportsAsync calls CreateScope on
        /// it, so it must be assigned before FindAsync, GetAsync or GetListAsync run.
        /// </summary>
        public IGalralinLazyServiceProvider LazyServiceProvider { get; set; }
        public IServiceProvider ServiceProvider { get; set; }
        private readonly IReportDefinitionManager reportDefinitionManager;
        private readonly IReportContentProvider reportContentProvider;

        public DefaultGalralinReportStore(IReportDefinitionManager reportDefinitionManager,
            IReportContentProvider reportContentProvider, IGalralinReportNormalizer reportNormalizer,
            IGalralinReportChecker reportChecker, IOptions<GalralinReportingOptions> options)
        {
            this.reportDefinitionManager = reportDefinitionManager;
            this.reportContentProvider = reportContentProvider;
            ReportNormalizer = reportNormalizer;
            ReportChecker = reportChecker;
            Options = options.Value;
        }


        /// <summary>
        /// The match is an exact string comparison against names produced by
        /// ReportNormalizer.NormalizeName. The caller must pass an already normalized name, and
        /// null is returned when no checked report matches.
        /// </summary>
        public virtual async Task<GalralinReportInfo> FindAsync(
            string normalizedName,
            CancellationToken cancellationToken = default)
        {
            return (await GetValidReportsAsync())
                .FirstOrDefault(x => x.NormalizedName == normalizedName);
        }

        /// <summary>
        /// Reads the unchecked report list, keeps reports whose provider type name equals the given
        /// string, and returns their non-blank permission names. Duplicates are kept as they occur.
        /// </summary>
        public virtual async Task<string[]> GetPermissionsAsync(
            string reportProviderTypeName,
            CancellationToken cancellationToken = default)
        {
            return (await GetReportsAsync())
                .Where(x => x.ReportProviderTypeName == reportProviderTypeName)
                .Where(x => !string.IsNullOrWhiteSpace(x.PermissionName))
                .Select(x => x.PermissionName)
                .ToArray();
        }

        public virtual async Task<(GalralinReportInfo, Stream)> GetAsync(string normalizedName,
            CancellationToken cancellationToken = default)
        {
            // An unknown name, or one the checker leaves out, makes FindAsync return null and ends
            // here with a GalralinException.
            var report = await FindAsync(normalizedName, cancellationToken);

            if (report == null)
            {
                throw new GalralinException("Could not find the requested Report '" + normalizedName + "'!");
            }

            // Content is first requested with the default culture handling. Only if that yields
            // null is it requested again with useCurrentCultureIfCultureNameIsNull set to false.
            var content = await reportContentProvider.GetContentOrNullAsync(report.Name, tryDefaults: true) ??
                          await reportContentProvider.GetContentOrNullAsync(report.Name, tryDefaults: true,
                              useCurrentCultureIfCultureNameIsNull: false);

            // Missing content gives a null stream alongside the report, so callers must handle
            // (report, null).
            return content == null
                ? (report, null)
                : (report, new MemoryStream(Encoding.UTF8.GetBytes(content)));
        }

        /// <summary>
        /// Each group's reports are converted with ToReportInfo and added to the group. When
        /// includeEmpty is false, groups that end up with no reports are dropped.
        /// </summary>
        public virtual async Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(
            bool includeEmpty = false,
            CancellationToken cancellationToken = default)
        {
            var groups = new List<GalralinReportGroup>();
            foreach (var groupDef in await reportDefinitionManager.GetGroupsAsync())
            {
                var group = ToGroupInfo(groupDef);
                groups.Add(group);
                foreach (var reportInfo in groupDef.Reports.Select(x => ToReportInfo(x)))
                {
                    group.AddReport(reportInfo);
                }
            }

            if (!includeEmpty)
            {
                groups = groups.Where(x => x.Reports.Any()).ToList();
            }

            return groups;
        }

        private GalralinReportGroup ToGroupInfo(ReportGroupDefinition groupDef)
        {
            var group = new GalralinReportGroup(groupDef.Name)
            {
                PermissionName = groupDef.PermissionName,
                ModuleName = groupDef.ModuleName,
                Icon = groupDef.Icon,
            };
            // Only a LocalizableString display name is copied, as its key and resource name rather
            // than localized text. Any other kind leaves DisplayName and LocalizationResourceName
            // unset.
            if (groupDef.DisplayName is LocalizableString localizableDisplayName)
            {
                group.DisplayName = localizableDisplayName.Name;
                group.LocalizationResourceName = localizableDisplayName.ResourceName;
            }

            return group;
        }

        /// <summary>
        /// The first tuple item holds the requested page and the second the count of all checked
        /// reports before paging. For example, 25 reports with skip 10 and max 10 give items 11 to
        /// 20 and a count of 25. A null skip means 0, and a null max means int.MaxValue.
        /// </summary>
        public virtual async Task<(IReadOnlyList<GalralinReportInfo> TotalCount, long Count)> GetListAsync(
            int? skipCount = null,
            int? maxResultCount = null,
            bool includeDetails = false,
            CancellationToken cancellationToken = default)
        {
            var reports = await GetValidReportsAsync();
            return (reports.Skip(skipCount ?? 0).Take(maxResultCount ?? int.MaxValue).ToList(), reports.Count);
        }

        private async Task<List<GalralinReportInfo>> GetValidReportsAsync()
        {
            // The scope is disposed when the method returns, after the checker has finished.
            using var scope = ServiceProvider.CreateScope();
            var reports = await GetReportsAsync();
            // The same list instance is passed to the checker and then returned, so any filtering
            // the checker does must happen on that list in place.
            await ReportChecker.CheckPermissionsAsync(scope.ServiceProvider, reports);
            return reports;
        }

        private async Task<List<GalralinReportInfo>> GetReportsAsync()
        {
            return (await reportDefinitionManager.GetAllAsync())
                .Select(x => ToReportInfo(x)).ToList();
        }

        /// <summary>
        /// A null definition yields null. The normalized name computed here is the value FindAsync
        /// compares against.
        /// </summary>
        private GalralinReportInfo ToReportInfo(ReportDefinition definition)
        {
            if (definition == null)
            {
                return null;
            }

            return new GalralinReportInfo(
                definition.Name,
                definition.ReportProviderType.AssemblyQualifiedName,
                definition.InputType.AssemblyQualifiedName,
                definition.OutputType.AssemblyQualifiedName,
                ReportNormalizer.NormalizeName(definition.Name),
                definition.DefaultReportName
            )
            {
                Icon = definition.Icon,
                PermissionName = definition.PermissionName,
                LocalizationResourceName = (definition.DisplayName as LocalizableString)?.ResourceName
            };
        }

        public virtual async Task InsertAsync(string name, string reportProviderTypeName, string inputTypeName,
            string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            await reportContentProvider.WriteContentAsync(name, stream, cancellationToken);
        }

        public virtual async Task UpdateAsync(string name, string reportProviderTypeName, string inputTypeName,
            string outputTypeName, string normalizedName, Stream stream, CancellationToken cancellationToken = default)
        {
            await reportContentProvider.WriteContentAsync(name, stream, cancellationToken);
        }
    }
}
