/*
 * Starts the test domain module and checks the reporting path end to end. It covers options
 * discovering provider interfaces, definition providers and the definition context,
 * attribute-based definitions, the manager joining static and dynamic reports, and the store's
 * permission filter, paging, normalized lookups and content reads and writes. The expected names
 * and permissions come from the test module's fixtures; SalesByRegion, for one, is defined but
 * missing from every granted list.
 */
using System.Text;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Reporting.Reports;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace Ixtetor.Galralin.Reporting.Tests;

public class ReportingTests
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test, so every test starts its own
    /// container and no state, such as stored content, carries over.
    /// </summary>
    private readonly IServiceProvider _services = GalralinApplication.Start<ReportingTestsDomainModule>();

    private T Get<T>() => _services.GetRequiredService<T>();

    private GalralinReportingOptions ReportingOptions => Get<IOptions<GalralinReportingOptions>>().Value;

    [Fact]
    public async Task Start_lands_the_hosts_definition_provider_beside_the_default_one()
    {
        // Expects the default definition provider first and the module's own provider after it, in
        // that order.
        Assert.Equal(new[] { typeof(DefaultReportDefinitionProvider), typeof(TestReportDefinitionProvider) },
            ReportingOptions.DefinitionProviders);
        var audit = await Get<IReportDefinitionManager>().GetAsync("Audit");
        Assert.Equal(typeof(AuditLog), audit.OutputType);
        Assert.Equal("Code.Audit", audit.PermissionName);
    }

    [Fact]
    public void Options_find_the_report_provider_interfaces_of_a_modules_assembly()
    {
        // Only interfaces count, so the StockReportProvider class in the same assembly is not
        // listed and has no module name.
        Assert.Equal(new[] { typeof(ISalesReportAppService), typeof(IStockReportProvider) },
            ReportingOptions.GetReports().OrderBy(x => x.Name));
        Assert.Equal("ReportingTests", ReportingOptions.GetModuleName(typeof(IStockReportProvider)));
        Assert.Equal(typeof(TestResource), ReportingOptions.GetLocalizationResourceType(typeof(IStockReportProvider)));
        Assert.Equal(typeof(IStockReportProvider), ReportingOptions.GetReportProviderByOutputType(typeof(StockLevels)));
        Assert.Null(ReportingOptions.GetModuleName(typeof(StockReportProvider)));

        // A fresh options object with no DefaultLocalizationResource still takes input and output
        // from the generic arguments, but it gives a null resource.
        var withoutResource = new GalralinReportingOptions();
        withoutResource.AddModule<ReportingTestsDomainModule>();
        var info = withoutResource.GetReportInfos().Single(x => x.ReportProvider == typeof(ISalesReportAppService));
        Assert.Equal((typeof(SalesFilter), typeof(SalesSummary)), (info.Input, info.Output));
        Assert.Null(withoutResource.GetLocalizationResourceType(typeof(ISalesReportAppService)));
    }

    [Fact]
    public async Task Definitions_in_code_follow_the_context_rules()
    {
        var context = new ReportDefinitionContext();
        // A moduleName prefixes the group permission: Shop and Orders give Shop.Orders, and its
        // reports append their name, as in Shop.Orders.Daily.
        var orders = context.AddGroup("Orders", moduleName: "Shop");
        Assert.Same(orders, context.GetGroupOrNull("Orders"));
        Assert.Same(orders, context.GetOrAddGroup("Orders"));
        Assert.Equal("Shop.Orders", orders.PermissionName);
        // AddGroup refuses an existing name, whereas GetOrAddGroup returns the existing group.
        Assert.Throws<GalralinException>(() => context.AddGroup("Orders"));

        var daily = orders.AddReport("Daily", typeof(IStockReportProvider), typeof(SalesFilter), typeof(StockLevels));
        Assert.Equal("Shop.Orders.Daily", daily.PermissionName);
        // DefaultReportName comes from the provider type, not the report name:
        // IStockReportProvider gives Stock for the report Daily.
        Assert.Equal("Stock", daily.DefaultReportName);
        // Without a resource the display name is the report name as a fixed string, and there is
        // no description.
        Assert.Equal("Daily", Assert.IsType<FixedLocalizableString>(daily.DisplayName).Value);
        Assert.Null(daily.Description);

        var named = context.GetOrAddGroup("Named", localizationResource: typeof(TestResource));
        Assert.Equal("Report:Named", Assert.IsType<LocalizableString>(named.DisplayName).Name);
        var keyed = named.AddReport("Keyed", typeof(IStockReportProvider), typeof(SalesFilter), typeof(StockLevels));
        Assert.Equal("Report:Keyed", ((LocalizableString)keyed.DisplayName).Name);
        Assert.Equal("Report:Keyed:Description", ((LocalizableString)keyed.Description).Name);

        // Unlike other groups, the general group's display key is plain General, and its
        // permission is Shop.General.
        var general = context.GetOrAddOrGeneralGroup("Shop", typeof(TestResource));
        Assert.Equal(("General", "Shop.General"), (((LocalizableString)general.DisplayName).Name, general.PermissionName));

        context.RemoveGroup("Orders");
        Assert.Null(context.GetGroupOrNull("Orders"));
        // Removing an absent group throws rather than doing nothing.
        Assert.Throws<GalralinException>(() => context.RemoveGroup("Orders"));

        // The same report name defined twice is refused when the definitions are read.
        var options = new GalralinReportingOptions();
        options.DefinitionProviders.Add(typeof(TestReportDefinitionProvider));
        options.DefinitionProviders.Add(typeof(TestReportDefinitionProvider));
        var store = new StaticReportDefinitionStore(Options.Create(options), _services);
        // Constructing the store succeeds; the exception only surfaces from the first lookup.
        var exception = await Assert.ThrowsAsync<GalralinException>(() => store.GetOrNullAsync("Audit"));
        Assert.Equal("Duplicate report name: Audit", exception.Message);
    }

    [Fact]
    public async Task Definitions_from_attributes_land_in_their_groups()
    {
        // One interface yields three names: its default Sales plus SalesByMonth and SalesByRegion.
        Assert.Equal(new[] { "Sales", "SalesByMonth", "SalesByRegion" },
            ReportNameAttribute.GetReportNames(typeof(ISalesReportAppService)).Select(x => x.Name));

        var groups = (await Get<IReportDefinitionManager>().GetGroupsAsync()).ToDictionary(x => x.Name);
        var general = groups["General"];
        // Reports without a group of their own land in General, in this order.
        Assert.Equal(new[] { "Sales", "SalesByMonth" }, general.Reports.Select(x => x.Name));
        // The General group's display name is keyed into DefaultResource, not the module's
        // TestResource.
        Assert.Equal(typeof(DefaultResource).FullName, ((LocalizableString)general.DisplayName).ResourceName);

        var sales = general.Reports[0];
        // Sales gets the derived keys, the permission General.Sales with no module prefix, and the
        // culture en.
        Assert.Equal(("Report:Sales", "Report:Sales:Description", "General.Sales", "en"),
            (((LocalizableString)sales.DisplayName).Name, ((LocalizableString)sales.Description).Name,
                sales.PermissionName, sales.DefaultCultureName));
        var byMonth = general.Reports[1];
        // SalesByMonth sets its own keys, resolved against TestResource.
        Assert.Equal(("MonthTitle", "MonthDescription", typeof(TestResource).FullName),
            (((LocalizableString)byMonth.DisplayName).Name, ((LocalizableString)byMonth.Description).Name,
                ((LocalizableString)byMonth.DisplayName).ResourceName));

        // A ReportName with its own Group goes there, with the module's name and localization resource.
        var regional = groups["Regional"];
        // Outside General, module, group and report join with dots, and the group's display key is
        // Report:Regional.
        Assert.Equal(("SalesByRegion", "ReportingTests.Regional.SalesByRegion", "Report:Regional"),
            (regional.Reports.Single().Name, regional.Reports.Single().PermissionName,
                ((LocalizableString)regional.DisplayName).Name));

        var stock = groups["Warehouse"].Reports.Single();
        // ReportGroup on the interface moves its default report Stock into Warehouse.
        Assert.Equal(("Stock", "ReportingTests.Warehouse.Stock", typeof(IStockReportProvider), typeof(StockLevels)),
            (stock.Name, stock.PermissionName, stock.ReportProviderType, stock.OutputType));

        // The processor is expected to have seen each attribute-defined report once and no other
        // report; sorting makes the check independent of processing order.
        Assert.Equal(new[]
            {
                "Sales@General:Sales:", "SalesByMonth@General:SalesByMonth:", "SalesByRegion@Regional:SalesByRegion:",
                "Stock@Warehouse:Stock:Warehouse"
            },
            Get<TestReportDefinitionProcessor>().Processed.Order());
    }

    [Fact]
    public async Task Manager_prefers_static_definitions_over_dynamic_ones()
    {
        var manager = Get<IReportDefinitionManager>();
        Assert.Equal("General.Sales", (await manager.GetAsync("Sales")).PermissionName);
        // Archived, with its Dynamic permission prefix, is still found, so lookups reach dynamic
        // definitions too.
        Assert.Equal("Dynamic.Archived", (await manager.GetOrNullAsync("Archived")).PermissionName);
        // An unknown name gives null from GetOrNullAsync but an exception from GetAsync.
        Assert.Null(await manager.GetOrNullAsync("Unknown"));
        var exception = await Assert.ThrowsAsync<GalralinException>(() => manager.GetAsync("Unknown"));
        Assert.Equal("Undefined report: Unknown", exception.Message);

        var all = await manager.GetAllAsync();
        // Static and dynamic reports come back together, each name once, six in all.
        Assert.Equal(new[] { "Archived", "Audit", "Sales", "SalesByMonth", "SalesByRegion", "Stock" },
            all.Select(x => x.Name).Order());

        var groups = await manager.GetGroupsAsync();
        Assert.Equal(new[] { "Archive", "Code", "Empty", "General", "Regional", "Warehouse" },
            groups.Select(x => x.Name).Order());
        // The General group's own permission is plain General, which its reports extend to
        // General.Sales.
        Assert.Equal("General", groups.Single(x => x.Name == "General").PermissionName);
    }

    [Fact]
    public async Task Store_lists_the_granted_reports()
    {
        var store = Get<IGalralinReportStore>();
        var normalizer = Get<IGalralinReportNormalizer>();

        var (reports, count) = await store.GetListAsync();
        // Five of the six defined reports: SalesByRegion is the one left out.
        Assert.Equal(new[] { "Archived", "Audit", "Sales", "SalesByMonth", "Stock" }, reports.Select(x => x.Name).Order());
        // The count is taken after the permission filter, so it is 5, not 6.
        Assert.Equal(5, count);
        var (page, total) = await store.GetListAsync(skipCount: 1, maxResultCount: 2);
        // Paging works on the same ordered list: skip 1 and take 2 give its second and third
        // entries.
        Assert.Equal(reports.Skip(1).Take(2).Select(x => x.Name), page.Select(x => x.Name));
        Assert.Equal(5, total);

        var found = await store.FindAsync(normalizer.NormalizeName("salesByMonth"));
        // The info keeps the original Name, the DefaultReportName Sales from the provider
        // interface, and TestResource's full name.
        Assert.Equal(("SalesByMonth", "SALESBYMONTH", "Sales", typeof(TestResource).FullName),
            (found.Name, found.NormalizedName, found.DefaultReportName, found.LocalizationResourceName));
        // A report that is not granted is not found either, and FindAsync gives null rather than
        // throwing.
        Assert.Null(await store.FindAsync(normalizer.NormalizeName("SalesByRegion")));

        var groups = await store.GetGroupsAsync();
        // Without includeEmpty the Empty group is left out, while Regional stays even though its
        // one report is not granted.
        Assert.Equal(new[] { "Archive", "Code", "General", "Regional", "Warehouse" }, groups.Select(x => x.Name).Order());
        var general = groups.Single(x => x.Name == "General");
        // Here the display name is a plain string, and the resource is kept as a type name.
        Assert.Equal(("General", typeof(DefaultResource).FullName), (general.DisplayName, general.LocalizationResourceName));
        Assert.Equal(new[] { "Sales", "SalesByMonth" }, general.Reports.Select(x => x.Name));
        Assert.Contains("Empty", (await store.GetGroupsAsync(includeEmpty: true)).Select(x => x.Name));

        // Permissions come from every report on IStockReportProvider, including the code-defined
        // Audit and the dynamic Archived.
        Assert.Equal(new[] { "Code.Audit", "Dynamic.Archived", "ReportingTests.Warehouse.Stock" },
            (await store.GetPermissionsAsync(typeof(IStockReportProvider).AssemblyQualifiedName)).Order());
    }

    [Fact]
    public async Task Store_reads_and_writes_content_through_the_content_provider()
    {
        var store = Get<IGalralinReportStore>();
        var stock = typeof(IStockReportProvider).AssemblyQualifiedName;
        // Before any insert the report exists but has no content, so the stream is null.
        Assert.Null((await store.GetAsync("STOCK")).Item2);

        // Null input and output type names are accepted, and the content is stored under the
        // report name Stock, not the normalized key.
        await store.InsertAsync("Stock", stock, null, null, "STOCK", new MemoryStream(Encoding.UTF8.GetBytes("v1")));
        Assert.Equal("v1", Get<TestReportContentProvider>().Contents["Stock"]);
        // Update replaces the stored content, so the next read gives v2.
        await store.UpdateAsync("Stock", stock, null, null, "STOCK", new MemoryStream(Encoding.UTF8.GetBytes("v2")));
        var (report, content) = await store.GetAsync("STOCK");
        Assert.Equal(("Stock", "v2"), (report.Name, await new StreamReader(content).ReadToEndAsync()));

        var exception = await Assert.ThrowsAsync<GalralinException>(() => store.GetAsync("UNKNOWN"));
        Assert.Equal("Could not find the requested Report 'UNKNOWN'!", exception.Message);
    }

    [Fact]
    public async Task Resolver_gives_the_provider_of_an_output_type()
    {
        var resolver = Get<IGalralinReportProviderResolver>();
        Assert.Equal(typeof(IStockReportProvider), await resolver.ResolveProviderTypeByOutputTypeAsync(typeof(StockLevels)));
        // AuditLog gives null although the code-defined Audit report outputs it.
        Assert.Null(await resolver.ResolveProviderTypeByOutputTypeAsync(typeof(AuditLog)));
    }
}
