/*
 * Builds report groups and reports once, on first access, by running every configured definition
 * provider, then serves name lookups and listings from the cached dictionaries. Group creation
 * resolves the providers in a temporary scope and runs them in three passes. Report creation reads
 * the groups and flattens their reports into one dictionary keyed by name, so touching
 * ReportDefinitions always builds the groups first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;
namespace Ixtetor.Galralin.Reporting;
public class StaticReportDefinitionStore : IStaticReportDefinitionStore, ISingletonDependency
{
    private readonly Lazy<Dictionary<string, ReportGroupDefinition>> _lazyReportGroupDefinitions;

    private readonly Lazy<Dictionary<string, ReportDefinition>> _lazyReportDefinitions;

    private readonly IServiceProvider _serviceProvider;

    protected IDictionary<string, ReportGroupDefinition> ReportGroupDefinitions => _lazyReportGroupDefinitions.Value;

    protected IDictionary<string, ReportDefinition> ReportDefinitions => _lazyReportDefinitions.Value;

    protected GalralinReportingOptions Options { get; }

    public StaticReportDefinitionStore(IOptions<GalralinReportingOptions> options, IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        Options = options.Value;
        // With isThreadSafe: true only one thread runs each factory; a factory exception, such as
        // a duplicate report name, is cached by Lazy and rethrown on every later access.
        _lazyReportDefinitions = new Lazy<Dictionary<string, ReportDefinition>>(CreateReportDefinitions, isThreadSafe: true);
        _lazyReportGroupDefinitions = new Lazy<Dictionary<string, ReportGroupDefinition>>(CreateReportGroupDefinitions, isThreadSafe: true);
    }

    public virtual async Task<ReportDefinition> GetAsync(string name)
    {
        // Unlike GetOrNullAsync, a missing name is an error here, and the message includes the
        // name.
        Check.NotNull(name, "name");
        ReportDefinition report = await GetOrNullAsync(name);
        if (report == null)
        {
            throw new GalralinException("Undefined report: " + name);
        }

        return report;
    }

    protected virtual Dictionary<string, ReportDefinition> CreateReportDefinitions()
    {
        Dictionary<string, ReportDefinition> dictionary = new Dictionary<string, ReportDefinition>();
        foreach (ReportGroupDefinition group in ReportGroupDefinitions.Values)
        {
            foreach (ReportDefinition report in group.Reports)
            {
                AddReportToDictionaryRecursively(dictionary, report);
            }
        }

        return dictionary;
    }

    protected virtual void AddReportToDictionaryRecursively(Dictionary<string, ReportDefinition> reports, ReportDefinition report)
    {
        // Report names must be unique across all groups; a second report named, say, "Sales" fails
        // the whole build instead of replacing the first.
        if (reports.ContainsKey(report.Name))
        {
            throw new GalralinException("Duplicate report name: " + report.Name);
        }

        reports[report.Name] = report;
    }

    protected virtual Dictionary<string, ReportGroupDefinition> CreateReportGroupDefinitions()
    {
        ReportDefinitionContext context = new ReportDefinitionContext();
        // Providers are resolved from this scope, which is disposed once all three passes finish,
        // so scoped instances live only for the build.
        using (IServiceScope serviceScope = _serviceProvider.CreateScope())
        {
            List<IReportDefinitionProvider> providers = Options.DefinitionProviders.Select(p => serviceScope.ServiceProvider.GetRequiredService(p) as IReportDefinitionProvider).ToList();
            // Every provider finishes PreDefine before any Define runs, and every Define before
            // any PostDefine, so a PostDefine can see and adjust groups added by providers that
            // come later in the list.
            foreach (IReportDefinitionProvider provider in providers)
            {
                provider.PreDefine(context);
            }

            foreach (IReportDefinitionProvider provider in providers)
            {
                provider.Define(context);
            }

            foreach (IReportDefinitionProvider provider in providers)
            {
                provider.PostDefine(context);
            }
        }

        return context.Groups;
    }

    public virtual Task<ReportDefinition> GetOrNullAsync(string name)
    {
        return Task.FromResult(ReportDefinitions.GetOrDefault(name));
    }

    public virtual Task<IReadOnlyList<ReportDefinition>> GetReportsAsync()
    {
        return Task.FromResult((IReadOnlyList<ReportDefinition>)ReportDefinitions.Values.ToList());
    }

    public virtual Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync()
    {
        return Task.FromResult((IReadOnlyList<ReportGroupDefinition>)ReportGroupDefinitions.Values.ToList());
    }
}
