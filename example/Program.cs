// A short host program: it starts the reporting module through the framework stand-in and uses it.
using Ixtetor.Galralin;
using Ixtetor.Galralin.Authorization.Permissions;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reporting;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;

// Starts the module chain from ExampleApplicationModule and returns the built container that every
// later call resolves from.
var services = GalralinApplication.Start<ExampleApplicationModule>();
var store = services.GetRequiredService<IGalralinReportStore>();

Console.WriteLine("Groups:");
foreach (var group in await store.GetGroupsAsync())
{
    Console.WriteLine($"  {group.Name} (display name '{group.DisplayName}', permission {group.PermissionName})");
    foreach (var report in group.Reports)
    {
        Console.WriteLine($"    {report.Name}: permission {report.PermissionName}");
    }
}

// Without paging this lists the granted reports with their total, and the permission filter drops
// SalesByRegion.
var (reports, count) = await store.GetListAsync();
Console.WriteLine($"Reports granted ({count}): {string.Join(", ", reports.Select(x => x.Name))}");

// The store looks reports up by normalized name, so "sales" becomes "SALES" here.
var normalizedName = services.GetRequiredService<IGalralinReportNormalizer>().NormalizeName("sales");
var found = await store.FindAsync(normalizedName);
Console.WriteLine($"Found by '{normalizedName}': {found.Name}, default report name {found.DefaultReportName}");

// This is keyed by the provider's assembly-qualified name; the Finance definition also points at
// IStockReportProvider, so Finance.StockValuation is expected among these.
var permissions = await store.GetPermissionsAsync(typeof(IStockReportProvider).AssemblyQualifiedName);
Console.WriteLine($"Permissions of IStockReportProvider: {string.Join(", ", permissions)}");

// Nothing stores content for Sales here, so the stream is null and "none" is printed.
var (salesReport, content) = await store.GetAsync(normalizedName);
Console.WriteLine($"Content of {salesReport.Name}: {(content == null ? "none" : "a stream")}");
try
{
    // A normalized name that no report has makes GetAsync throw GalralinException instead of
    // returning null.
    await store.GetAsync("MISSING");
}
catch (GalralinException exception)
{
    Console.WriteLine($"Unknown report: {exception.Message}");
}

var resolver = services.GetRequiredService<IGalralinReportProviderResolver>();
Console.WriteLine($"Provider of StockLevels: {(await resolver.ResolveProviderTypeByOutputTypeAsync(typeof(StockLevels))).Name}");

/// <summary>
/// Depending on the abstractions module makes it start before this one.
/// </summary>
[DependsOn(typeof(GalralinReportingAbstractionsModule))]
public class ExampleApplicationModule : GalralinModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.Configure<GalralinReportingOptions>(options =>
        {
            // Registers this assembly, so its two provider interfaces become reports, with
            // ExampleResource as their localization resource.
            options.AddModule<ExampleApplicationModule>();
            options.DefaultLocalizationResource = typeof(ExampleResource);
        });
        // Every report permission but Example.Regional.SalesByRegion.
        context.Services.Configure<PermissionCheckerOptions>(options =>
            options.GrantedPermissions.UnionWith(new[] { "General.Sales", "Example.Warehouse.Stock", "Finance.StockValuation" }));
    }
}

public class ExampleResource
{
}

/// <summary>
/// Inputs and outputs of the provider interfaces; the resolver maps StockLevels back to
/// IStockReportProvider.
/// </summary>
public record SalesFilter(DateTime From, DateTime To);

public record SalesSummary(decimal Total);

public record StockFilter(string Warehouse);

public record StockLevels(int Items);

// Two names: the default "Sales", and "SalesByRegion" in a group of its own.
[ReportName("SalesByRegion", Group = "Regional")]
public interface ISalesReportProvider : IGalralinReportProvider<SalesFilter, SalesSummary>
{
}

/// <summary>
/// Moves the default Stock report into Warehouse, so its permission becomes
/// Example.Warehouse.Stock, which the granted list matches.
/// </summary>
[ReportGroup("Warehouse")]
public interface IStockReportProvider : IGalralinReportProvider<StockFilter, StockLevels>
{
}

/// <summary>
/// A report defined in code: group Finance is given no module name, so the permission is
/// Finance.StockValuation, and the report reuses IStockReportProvider.
/// </summary>
public class FinanceReportDefinitionProvider : ReportDefinitionProvider
{
    public override void Define(IReportDefinitionContext context)
    {
        context.AddGroup("Finance")
            .AddReport("StockValuation", typeof(IStockReportProvider), typeof(StockFilter), typeof(StockLevels));
    }
}
