/*
 * The name normalization that produces the keys the report store looks up by.
 */
namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReportNormalizer
{
    string NormalizeName(string name);
}
