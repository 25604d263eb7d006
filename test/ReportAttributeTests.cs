/*
 * Checks the naming rules of the report attributes without starting any module: default report
 * names derived from a type name, report paths built from a name, and the localization keys that
 * display names and descriptions become. Keys only exist against a localization resource, so
 * without one the getters give null even when DisplayName or Description is set.
 */
using Ixtetor.Galralin.Localization;
using Xunit;

namespace Ixtetor.Galralin.Reporting.Tests;

public class ReportAttributeTests
{
    /// <summary>
    /// A class, not an interface, so only the postfix goes: InventoryReportProvider gives
    /// Inventory.
    /// </summary>
    private class InventoryReportProvider
    {
    }

    [Fact]
    public void Default_name_drops_the_postfix_and_an_interfaces_prefix()
    {
        Assert.Equal("Sales", ReportNameAttribute.GetDefaultReportName(typeof(ISalesReportAppService)));
        Assert.Equal("Inventory", ReportNameAttribute.GetDefaultReportName(typeof(InventoryReportProvider)));
    }

    [Fact]
    public void Path_is_built_from_the_name_unless_set()
    {
        Assert.Equal("/Reports/Sales.repx", new ReportNameAttribute("Sales").GetPathOrDefault());
        // A name already ending in .repx gets no second extension; an explicit Path wins over both
        // forms.
        Assert.Equal("/Reports/Sales.repx", new ReportNameAttribute("Sales.repx").GetPathOrDefault());
        Assert.Equal("/custom/x.repx", new ReportNameAttribute("Sales") { Path = "/custom/x.repx" }.GetPathOrDefault());
    }

    [Fact]
    public void Display_name_and_description_are_keys_into_the_resource_or_null()
    {
        var keyed = new ReportNameAttribute("Sales")
            { LocalizationResource = typeof(TestResource), DisplayName = "Title", Description = "About" };
        Assert.Equal("Title", Assert.IsType<LocalizableString>(keyed.GetDisplayNameOrNull()).Name);
        Assert.Equal("About", Assert.IsType<LocalizableString>(keyed.GetDescriptionOrNull()).Name);
        Assert.Equal(typeof(TestResource).FullName, ((LocalizableString)keyed.GetDisplayNameOrNull()).ResourceName);

        var byName = new ReportNameAttribute("Sales") { LocalizationResource = typeof(TestResource) };
        // Without explicit keys the display name falls back to Report:{name} and the description
        // to Report:{name}:Description.
        Assert.Equal("Report:Sales", Assert.IsType<LocalizableString>(byName.GetDisplayNameOrNull()).Name);
        Assert.Equal("Report:Sales:Description", Assert.IsType<LocalizableString>(byName.GetDescriptionOrNull()).Name);

        var noResource = new ReportNameAttribute("Sales") { DisplayName = "Title", Description = "About" };
        Assert.Null(noResource.GetDisplayNameOrNull());
        Assert.Null(noResource.GetDescriptionOrNull());

        // ReportGroupAttribute follows the same rules, with Report:{group name} as its fallback
        // and null without a resource.
        Assert.Equal("Title", ((LocalizableString)new ReportGroupAttribute("Orders")
            { LocalizationResource = typeof(TestResource), DisplayName = "Title" }.GetDisplayNameOrNull()).Name);
        Assert.Equal("Report:Orders", ((LocalizableString)new ReportGroupAttribute("Orders")
            { LocalizationResource = typeof(TestResource) }.GetDisplayNameOrNull()).Name);
        Assert.Null(new ReportGroupAttribute("Orders") { DisplayName = "Title" }.GetDisplayNameOrNull());
    }
}
