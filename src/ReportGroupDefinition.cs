/*
 * Holds the reports of one group and derives defaults from the group's name, module and
 * localization resource. Display names, descriptions and permission names not supplied by the
 * caller are built from these values. Reports can only be added through AddReport.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting;

public class ReportGroupDefinition
{
    public string Name { get; }

    public Dictionary<string, object> Properties { get; }

    private ILocalizableString _displayName;

    public ILocalizableString DisplayName
    {
        get => _displayName;
        set => _displayName = Check.NotNull(value, nameof(value));
    }

    private readonly List<ReportDefinition> _reports;
    /// <summary>
    /// Each read builds a new immutable snapshot, so changes to it never reach the group.
    /// </summary>
    public IReadOnlyList<ReportDefinition> Reports => _reports.ToImmutableList();

    public Type LocalizationResource { get; set; }

    public string PermissionName { get; set; }

    public string ModuleName { get; set; }
    public string Icon { get; set; }

    public object this[string name]
    {
        get => Properties.GetOrDefault(name);
        set => Properties[name] = value;
    }

    protected internal ReportGroupDefinition(
        string name,
        ILocalizableString displayName = null,
        Type localizationResource = null,
        string moduleName = null,
        string permissionName = null,
        string icon = null)
    {
        Name = name;
        LocalizationResource = localizationResource;
        // Without a display name, the group name is used as a localization key when a resource is
        // set, otherwise as fixed text.
        DisplayName = displayName ?? GetDisplayName(Name, LocalizationResource);
        ModuleName = moduleName;
        PermissionName = permissionName ?? GetPermissionName(moduleName, Name);
        Icon = icon;
        Properties = new Dictionary<string, object>();
        _reports = new List<ReportDefinition>();
    }

    private string GetPermissionName(string moduleName, string name)
    {
        // Module "Reports" with group "General" gives "Reports.General". A blank module, or one
        // equal to the group name, gives just "General".
        if (string.IsNullOrWhiteSpace(moduleName) || moduleName == Name)
        {
            return Name;
        }

        return moduleName + "." + Name;
    }

    /// <summary>
    /// Defaults are built from the group. In group permission "Reports.General", report "Sales"
    /// gets permission "Reports.General.Sales". With a resource, it also gets display key
    /// "Report:Sales" and description key "Report:Sales:Description".
    /// </summary>
    public virtual ReportDefinition AddReport(
        string name,
        Type reportProviderType,
        Type inputType,
        Type outputType,
        ILocalizableString displayName = null,
        ILocalizableString description = null,
        string defaultCultureName = null,
        string permissionName = null,
        string icon = null)
    {
        var report = new ReportDefinition(
            name,
            reportProviderType,
            inputType,
            outputType,
            displayName ?? GetReportDisplayName(name, LocalizationResource),
            description ?? GetReportDescriptionOrNull(name, LocalizationResource),
            defaultCultureName,
            permissionName ?? PermissionName + "." + name,
            icon);
        _reports.Add(report);
        return report;
    }

    public virtual ReportGroupDefinition WithProperty(string key, object value)
    {
        Properties[key] = value;
        return this;
    }

    public override string ToString()
    {
        return $"[{nameof(ReportGroupDefinition)} {Name}]";
    }

    #region Private helpers

    private static ILocalizableString GetReportDisplayName(string name, Type localizationResource)
    {
        return GetDisplayName(name, localizationResource, "Report");
    }

    private static ILocalizableString GetDisplayName(string name, Type localizationResource, string pre = null)
    {
        if (localizationResource != null)
        {
            // A blank prefix adds nothing, so group names are used as keys as they stand, while
            // reports get "Report:" in front.
            return new LocalizableString(localizationResource, (string.IsNullOrWhiteSpace(pre) ? "" : pre + ":") + name);
        }

        return new FixedLocalizableString(name);
    }

    private static ILocalizableString GetReportDescriptionOrNull(string name, Type localizationResource)
    {
        if (localizationResource != null)
        {
            return new LocalizableString(localizationResource, "Report:" + name + ":Description");
        }

        // Without a resource, a report has no description by default.
        return null;
    }

    #endregion
}
