/*
 * A content provider that stores nothing. Every read completes with null content, and every write
 * completes without keeping the stream. With it, DefaultGalralinReportStore.GetAsync always
 * returns a null stream.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    [Dependency(TryRegister = true)]
    public class NullReportContentProvider : IReportContentProvider, ISingletonDependency
    {
        public Task<string> GetContentOrNullAsync(string reportName, string cultureName = null, bool tryDefaults = true,
            bool useCurrentCultureIfCultureNameIsNull = true)
        {
            return Task.FromResult<string>(null);
        }

        public Task<string> GetContentOrNullAsync(ReportDefinition reportDefinition, string cultureName = null,
            bool tryDefaults = true, bool useCurrentCultureIfCultureNameIsNull = true)
        {
            return Task.FromResult<string>(null);
        }

        public Task WriteContentAsync(string reportName, Stream stream, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task WriteContentAsync(ReportDefinition reportDefinition, Stream stream,
            CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }
    }
}
