/*
 * Declares the report store: lookups by normalized name, group and report listings with optional
 * paging, permission names per provider type, and insert and update of a report's content stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReportStore
{
    /// <summary>
    /// The tests expect null, not an exception, for a report whose permission is not granted.
    /// </summary>
    Task<GalralinReportInfo> FindAsync(string normalizedName, CancellationToken cancellationToken = default);

    Task<string[]> GetPermissionsAsync(string reportProviderTypeName, CancellationToken cancellationToken = default);

    /// <summary>
    /// The stream is null while no content is stored, and an unknown name throws GalralinException.
    /// </summary>
    Task<(GalralinReportInfo, Stream)> GetAsync(string normalizedName, CancellationToken cancellationToken = default);

    Task<IReadOnlyList<GalralinReportGroup>> GetGroupsAsync(bool includeEmpty = false,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The element named TotalCount holds the page of reports, and Count holds the total before
    /// paging; skipping 1 and taking 2 of five granted reports still gives 5.
    /// </summary>
    Task<(IReadOnlyList<GalralinReportInfo> TotalCount, long Count)> GetListAsync(int? skipCount = null,
        int? maxResultCount = null, bool includeDetails = false, CancellationToken cancellationToken = default);

    Task InsertAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName,
        string normalizedName, Stream stream, CancellationToken cancellationToken = default);

    Task UpdateAsync(string name, string reportProviderTypeName, string inputTypeName, string outputTypeName,
        string normalizedName, Stream stream, CancellationToken cancellationToken = default);
}
