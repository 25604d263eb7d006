/*
 * Declares a hook that receives a report definition, its group and the two attributes describing
 * them.
 */
namespace Ixtetor.Galralin.Reporting;
public interface IDefaultReportDefinitionProviderProcessor
{
    void Process(ReportDefinition report, ReportGroupDefinition group, ReportNameAttribute reportNameAttribute, ReportGroupAttribute reportGroupAttribute);
}
