/*
 * Sets up a test module that registers its assembly's reports with the reporting options, grants a
 * fixed set of permission names and supplies in-memory doubles. Reports are declared three ways
 * here: attributes on provider interfaces, a definition provider that adds groups in code, and a
 * dynamic store that builds its groups in its constructor. The processor records each report it is
 * handed as a formatted string. The content provider keeps written content in a dictionary keyed
 * by report name.
 */
using System.Text;
using Ixtetor.Galralin.Authorization.Permissions;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.Reporting.Tests;

/// <summary>The tests' host module: its assembly's services join the module as a host's do.</summary>
[DependsOn(typeof(GalralinReportingAbstractionsModule))]
public class ReportingTestsDomainModule : GalralinModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.Configure<GalralinReportingOptions>(options =>
        {
            options.AddModule<ReportingTestsDomainModule, TestResource>();
            options.DefaultLocalizationResource = typeof(DefaultResource);
        });
        // All but ReportingTests.Regional.SalesByRegion.
        context.Services.Configure<PermissionCheckerOptions>(options => options.GrantedPermissions.UnionWith(new[]
            { "General.Sales", "General.SalesByMonth", "ReportingTests.Warehouse.Stock", "Code.Audit", "Dynamic.Archived" }));
    }
}

public class TestResource
{
}

public class DefaultResource
{
}

public record SalesFilter;

public record SalesSummary;

public record StockLevels;

public record AuditLog;

/// <summary>
/// Two ReportName attributes on one interface declare two reports for the same provider type. Only
/// the first names a localization resource with display name and description keys, and only the
/// second sets a group.
/// </summary>
[ReportName("SalesByMonth", LocalizationResource = typeof(TestResource), DisplayName = "MonthTitle", Description = "MonthDescription")]
[ReportName("SalesByRegion", Group = "Regional")]
public interface ISalesReportAppService : IGalralinReportProvider<SalesFilter, SalesSummary>
{
}

/// <summary>
/// The group is given once at interface level rather than per report name.
/// </summary>
[ReportGroup("Warehouse")]
public interface IStockReportProvider : IGalralinReportProvider<SalesFilter, StockLevels>
{
}

/// <summary>A class that implements a report provider; it must not give the report a second time.</summary>
public class StockReportProvider : IStockReportProvider
{
}

public class TestReportDefinitionProvider : ReportDefinitionProvider
{
    public override void Define(IReportDefinitionContext context)
    {
        // Audit reuses IStockReportProvider as its provider but passes AuditLog as its result
        // type, not the StockLevels of that interface's generic arguments.
        context.GetOrAddGroup("Code").AddReport("Audit", typeof(IStockReportProvider), typeof(SalesFilter), typeof(AuditLog));
        // The returned group is discarded, so Empty exists with no reports.
        context.GetOrAddGroup("Empty");
    }
}

public class TestDynamicReportDefinitionStore : IDynamicReportDefinitionStore, ISingletonDependency
{
    /// <summary>
    /// Order matters, because the constructor reaches each group by index right after adding it.
    /// </summary>
    private readonly List<ReportGroupDefinition> _groups = new();

    public TestDynamicReportDefinitionStore()
    {
        var context = new ReportDefinitionContext();
        // Both groups carry the permission name "Dynamic". Among the module's granted names,
        // "Dynamic.Archived" is the only one starting with "Dynamic.".
        _groups.Add(context.AddGroup("General", permissionName: "Dynamic"));
        _groups[0].AddReport("Sales", typeof(IStockReportProvider), typeof(SalesFilter), typeof(AuditLog));
        _groups.Add(context.AddGroup("Archive", permissionName: "Dynamic"));
        _groups[1].AddReport("Archived", typeof(IStockReportProvider), typeof(SalesFilter), typeof(AuditLog));
    }

    public Task<ReportDefinition> GetOrNullAsync(string name)
    {
        // Scans reports group by group and returns the first with a matching name, so a duplicate
        // in a later group is never found. If nothing matches, FirstOrDefault gives null.
        return Task.FromResult(_groups.SelectMany(x => x.Reports).FirstOrDefault(x => x.Name == name));
    }

    public Task<IReadOnlyList<ReportDefinition>> GetReportsAsync()
    {
        // Flattens all groups into a new list on each call.
        return Task.FromResult<IReadOnlyList<ReportDefinition>>(_groups.SelectMany(x => x.Reports).ToList());
    }

    public Task<IReadOnlyList<ReportGroupDefinition>> GetGroupsAsync()
    {
        // Returns the live list itself, not a copy.
        return Task.FromResult<IReadOnlyList<ReportGroupDefinition>>(_groups);
    }
}

public class TestReportDefinitionProcessor : IDefaultReportDefinitionProviderProcessor, ISingletonDependency
{
    public List<string> Processed { get; } = new();

    public void Process(ReportDefinition report, ReportGroupDefinition group, ReportNameAttribute reportNameAttribute,
        ReportGroupAttribute reportGroupAttribute)
    {
        // For report "Stock" in group "Warehouse" with attribute names "Stock" and "Warehouse",
        // this records "Stock@Warehouse:Stock:Warehouse". A null group attribute leaves the part
        // after the last colon empty. The name attribute is dereferenced directly, so it must not
        // be null.
        Processed.Add($"{report.Name}@{group.Name}:{reportNameAttribute.Name}:{reportGroupAttribute?.Name}");
    }
}

/// <summary>Report contents kept in memory, as a library caller's content provider would keep them elsewhere.</summary>
public class TestReportContentProvider : IReportContentProvider, ISingletonDependency
{
    public Dictionary<string, string> Contents { get; } = new();

    public Task<string> GetContentOrNullAsync(string reportName, string cultureName = null, bool tryDefaults = true,
        bool useCurrentCultureIfCultureNameIsNull = true)
    {
        // Culture and fallback arguments are ignored; an unknown name gives null.
        return Task.FromResult(Contents.GetValueOrDefault(reportName));
    }

    public Task<string> GetContentOrNullAsync(ReportDefinition reportDefinition, string cultureName = null,
        bool tryDefaults = true, bool useCurrentCultureIfCultureNameIsNull = true)
    {
        return GetContentOrNullAsync(reportDefinition.Name);
    }

    public async Task WriteContentAsync(string reportName, Stream stream, CancellationToken cancellationToken = default)
    {
        // Reads the stream from its current position to the end as UTF-8 and replaces any earlier
        // content under the same name.
        Contents[reportName] = await new StreamReader(stream, Encoding.UTF8).ReadToEndAsync(cancellationToken);
    }

    public Task WriteContentAsync(ReportDefinition reportDefinition, Stream stream,
        CancellationToken cancellationToken = default)
    {
        return WriteContentAsync(reportDefinition.Name, stream, cancellationToken);
    }
}
