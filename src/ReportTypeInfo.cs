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
        if ((object)module == null)
        {
            module = reportType.Assembly.GetTypes().FirstOrDefault((Type x) => typeof(GalralinModule).IsAssignableFrom(x));
        }

        (Type arg, Type arg2) = GalralinReportProviderHelper.GetArgTypes(reportType);
        ReportProvider = reportType;
        Input = arg;
        Output = arg2;
        Module = module;
        LocalizationResourceType = localizationResourceType;
        ModuleName = ((module != null) ? module.Name.RemovePostFix("DomainModule", "ApplicationModule", "ApplicationContractsModule") : null);
    }
}
