/*
 * A do-nothing post-processor, registered with TryRegister so that any other registered
 * IDefaultReportDefinitionProviderProcessor takes its place.
 */
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting;

[Dependency(TryRegister = true)]
public class NullDefaultReportDefinitionProviderProcessor : IDefaultReportDefinitionProviderProcessor, ITransientDependency
{
    public void Process(
        ReportDefinition report,
        ReportGroupDefinition group,
        ReportNameAttribute reportNameAttribute,
        ReportGroupAttribute reportGroupAttribute
    )
    {
    }
}
