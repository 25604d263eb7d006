/*
 * Maps a report output type back to the provider interface producing it.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting.Reports;

public interface IGalralinReportProviderResolver
{
    Task<Type> ResolveProviderTypeByOutputTypeAsync(Type outputType);
}
