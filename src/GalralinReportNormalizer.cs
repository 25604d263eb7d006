/*
 * Normalizes names by invariant upper-casing, so "salesByMonth" gives "SALESBYMONTH".
 */
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting;

public class GalralinReportNormalizer : IGalralinReportNormalizer, ITransientDependency
{
    public string NormalizeName(string name)
    {
        return name.ToUpperInvariant();
    }
}
