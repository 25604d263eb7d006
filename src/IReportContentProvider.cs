/*
 * Contract for reading a report's content as a string, addressed by name or by definition with
 * optional culture and fallback flags, and for writing that content into a caller-supplied stream
 * with optional cancellation.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Ixtetor.Galralin.Reporting;
public interface IReportContentProvider
{
    Task<string> GetContentOrNullAsync(string reportName, string cultureName = null, bool tryDefaults = true, bool useCurrentCultureIfCultureNameIsNull = true);

    Task<string> GetContentOrNullAsync(ReportDefinition reportDefinition, string cultureName = null, bool tryDefaults = true, bool useCurrentCultureIfCultureNameIsNull = true);

    Task WriteContentAsync(string reportName, Stream stream, CancellationToken cancellationToken = default(CancellationToken));

    Task WriteContentAsync(ReportDefinition reportDefinition, Stream stream, CancellationToken cancellationToken = default(CancellationToken));
}
