/*
 * Read access to report definitions by name, either strict or null-returning, plus listings of all
 * reports and groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Ixtetor.Galralin.Reporting;
public interface IReportDefinitionManager
{
    Task<ReportDefinition> GetAsync(string name);

    Task<IReadOnlyList<ReportDefinition>> GetAllAsync();

    Task<ReportDefinition> GetOrNullAsync(string name);

    Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync();
}
