/*
 * Describes one report provider type: its input and output types, its owning module, a trimmed
 * module name and an optional localization resource, all fixed at construction.
 */
using System;
using System.Linq;
using Ixtetor.Galralin.Modularity;
namespace Ixtetor.Galralin.Reporting;
public class ReportTypeInfo
{
    public Type ReportProvider { get; }

    public Type Input { get; }

    public Type Output { get; }

    public Type Module { get; }

    public string ModuleName { get; }

    public Type LocalizationResourceType { get; }

    internal ReportTypeInfo(Type reportType, Type module, Type localizationResourceType = null)
    {
        // Without an explicit module, the first type in the provider's assembly that is assignable
        // to GalralinModule is used; when there is none, Module and ModuleName stay null.
        if (module == null)
        {
            module = reportType.Assembly.GetTypes().FirstOrDefault(x => typeof(GalralinModule).IsAssignableFrom(x));
        }

        var (inputType, outputType) = GalralinReportProviderHelper.GetArgTypes(reportType);
        ReportProvider = reportType;
        Input = inputType;
        Output = outputType;
        Module = module;
        LocalizationResourceType = localizationResourceType;
        ModuleName = module?.Name.RemovePostFix("DomainModule", "ApplicationModule", "ApplicationContractsModule");
    }
}
