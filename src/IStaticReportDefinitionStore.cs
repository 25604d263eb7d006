/*
 * Store contract implemented by StaticReportDefinitionStore: name lookup that returns null when
 * the name is absent, plus report and group listings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Ixtetor.Galralin.Reporting;
public interface IStaticReportDefinitionStore
{
    Task<ReportDefinition> GetOrNullAsync(string name);

    Task<IReadOnlyList<ReportDefinition>> GetReportsAsync();

    Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync();
}
