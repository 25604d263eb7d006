/*
 * Three-phase contract; StaticReportDefinitionStore calls each phase on every provider before
 * starting the next.
 */
namespace Ixtetor.Galralin.Reporting;
public interface IReportDefinitionProvider
{
    void PreDefine(IReportDefinitionContext context);

    void Define(IReportDefinitionContext context);

    void PostDefine(IReportDefinitionContext context);
}
