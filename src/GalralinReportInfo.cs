/*
 * Holds a flat report record as the store returns it. Provider, input and output types are kept as
 * type-name strings. The identity fields are fixed at construction, while Icon, PermissionName and
 * LocalizationResourceName can be set afterwards.
 */
namespace Ixtetor.Galralin.Reporting;

public class GalralinReportInfo
{
    public string Name { get; }

    public string ReportProviderTypeName { get; }

    public string InputTypeName { get; }

    public string OutputTypeName { get; }

    /// <summary>
    /// This is the key FindAsync and GetAsync look up by; the tests expect SalesByMonth to carry
    /// SALESBYMONTH.
    /// </summary>
    public string NormalizedName { get; }

    public string DefaultReportName { get; }

    public string Icon { get; set; }

    public string PermissionName { get; set; }

    public string LocalizationResourceName { get; set; }

    public GalralinReportInfo(string name, string reportProviderTypeName, string inputTypeName,
        string outputTypeName, string normalizedName, string defaultReportName)
    {
        Name = name;
        ReportProviderTypeName = reportProviderTypeName;
        InputTypeName = inputTypeName;
        OutputTypeName = outputTypeName;
        NormalizedName = normalizedName;
        DefaultReportName = defaultReportName;
    }
}
