/*
 * Describes the report names declared on service interfaces and derives each name's display text,
 * description, file path and defaults. GetReportNames reads the attributes from a type and adds
 * one built from GetDefaultReportName at the front when none carries that name. The instance
 * getters pass the attribute and its Name to private static helpers, which pick an explicit value,
 * a localization key built from the name, or null.
 */
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting;

/// <summary>
/// Used to specify reportName for a APP SERVICE.
/// Also used to localize report name and description.
/// By default, report name is the class name without "ReportAppService", "AppService" or "ReportProvider" postfix.
/// </summary>
[AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
public class ReportNameAttribute : Attribute
{
    /// <summary>
    /// Unique report name for an app service/report provider.
    /// </summary>
    public string Name { get; }

    /// <param name="name">And path if not overriden by <see cref="Path"/>. Default value: no path. repx is optional.</param>
    public ReportNameAttribute(string name)
    {
        Name = name;
    }

    public string? DisplayName { get; set; }
    public string? Description { get; set; }

    /// <summary>
    /// Type of the resource (<see cref="DisplayName"/>) to get the localized value..
    /// </summary>
    public Type? LocalizationResource { get; set; }

    /// <summary>
    /// If you set this field, then it will override <see cref="Name"/> for report file path.
    /// </summary>
    public string? Path { get; set; }

    public string? Group { get; set; }
    public string? Icon { get; set; }

    /// <summary>
    /// Returns null for an attribute without a LocalizationResource, even when DisplayName is set.
    /// The default entry made by GetReportNames is one such attribute.
    /// </summary>
    public ILocalizableString? GetDisplayNameOrNull()
    {
        return GetDisplayNameOrNull(this, Name);
    }

    public ILocalizableString? GetDescriptionOrNull()
    {
        return GetDescriptionOrNull(this, Name);
    }

    /// <summary>
    /// Path wins when it is set; otherwise the path is built from Name, so Name "Sales" or
    /// "Sales.repx" gives "/Reports/Sales.repx".
    /// </summary>
    public string GetPathOrDefault(string defaultReportExtension = ".repx")
    {
        return GetPathOrDefault(this, Name, defaultReportExtension);
    }

    public static ReportNameAttribute[] GetReportNames(Type targetType)
    {
        var defaultName = GetDefaultReportName(targetType);

        var reportNames = targetType
            .GetCustomAttributes(true)
            .OfType<ReportNameAttribute>()
            .ToList();

        // Adds the default entry only when no declared attribute already uses that name, so the
        // default name appears once and sits first in the result.
        if (!reportNames.Any(n => n.Name == defaultName))
            reportNames.AddFirst(new ReportNameAttribute(defaultName));

        return reportNames.ToArray();
    }

    public static string GetDefaultReportName(Type targetType)
    {
        var reportName = targetType.Name.RemovePostFix("ReportAppService", "AppService", "ReportProvider");

        if (targetType.IsInterface)
        {
            reportName = reportName.RemovePreFix("I");
        }

        return reportName;
    }

    private static string GetPathOrDefault(ReportNameAttribute? reportNameAttribute,
        string reportName, string defaultReportExtension = ".repx")
    {
        var extension = defaultReportExtension.RemovePreFix(".");
        if (reportNameAttribute?.Path == null)
            return $"/Reports/{reportName.RemovePostFix("." + extension)}.{extension}";

        return reportNameAttribute.Path;
    }

    private static ILocalizableString? GetDisplayNameOrNull(ReportNameAttribute? reportNameAttribute, string reportName)
    {
        if (reportNameAttribute == null)
            return new FixedLocalizableString(reportName);

        // An explicit DisplayName is treated as a key into LocalizationResource rather than shown
        // verbatim.
        if (reportNameAttribute.DisplayName != null && reportNameAttribute.LocalizationResource != null)
            return new LocalizableString(
                reportNameAttribute.LocalizationResource,
                reportNameAttribute.DisplayName
            );

        // With a resource but no DisplayName, the key is built from the report name, for example
        // "Report:Sales".
        if (reportNameAttribute.LocalizationResource != null && reportNameAttribute.DisplayName == null)
            return new LocalizableString(
                reportNameAttribute.LocalizationResource,
                "Report:" + reportName
            );

        return null;
    }

    private static ILocalizableString? GetDescriptionOrNull(ReportNameAttribute? reportNameAttribute, string reportName)
    {
        if (reportNameAttribute == null)
            return new FixedLocalizableString(reportName);

        if (reportNameAttribute.Description != null && reportNameAttribute.LocalizationResource != null)
            return new LocalizableString(
                reportNameAttribute.LocalizationResource,
                reportNameAttribute.Description
            );

        // Uses the same fallback as the display name with a ":Description" suffix, for example
        // "Report:Sales:Description".
        if (reportNameAttribute.LocalizationResource != null && reportNameAttribute.Description == null)
            return new LocalizableString(
                reportNameAttribute.LocalizationResource,
                "Report:" + reportName + ":Description"
            );

        return null;
    }
}
