/*
 * Async lookup of report definitions by name, plus listings of all reports and groups from a
 * dynamic source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Ixtetor.Galralin.Reporting;
public interface IDynamicReportDefinitionStore
{
    Task<ReportDefinition> GetOrNullAsync(string name);

    Task<IReadOnlyList<ReportDefinition>> GetReportsAsync();

    Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync();
}
