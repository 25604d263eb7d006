/*
 * Finds which report provider produces a given output type by reading the output table in
 * GalralinReportingOptions, and wraps the synchronous answer in a completed task; null means no
 * provider is registered for that output.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;
namespace Ixtetor.Galralin.Reporting.Reports;
[Dependency(ReplaceServices = true)]
public class GalralinReportProviderResolver : IGalralinReportProviderResolver, ITransientDependency
{
    protected GalralinReportingOptions Options { get; }

    public GalralinReportProviderResolver(IOptions<GalralinReportingOptions> options)
    {
        Options = options.Value;
    }

    public Task<Type> ResolveProviderTypeByOutputTypeAsync(Type outputType)
    {
        return Task.FromResult(Options.GetReportProviderByOutputType(outputType));
    }
}
