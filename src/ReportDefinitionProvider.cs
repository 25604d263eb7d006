using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting
{
    /// <summary>
    /// Base for classes that add groups and reports to a definition context. Define must be
    /// implemented, while PreDefine and PostDefine are empty hooks to override.
    /// </summary>
    public abstract class ReportDefinitionProvider : IReportDefinitionProvider, ITransientDependency
    {
        public abstract void Define(IReportDefinitionContext context);

        public virtual void PreDefine(IReportDefinitionContext context)
        {
        }

        public virtual void PostDefine(IReportDefinitionContext context)
        {
        }
    }
}
