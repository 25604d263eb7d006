/*
 * Reads the report-group mark from a type and turns it into a display label that can be localized.
 * GetOrNull finds the attribute, and GetDisplayNameOrNull then picks a localization key from
 * DisplayName, LocalizationResource and Name, or returns null.
 */
using Ixtetor.Galralin.Localization;
using System;
using System.Linq;

namespace Ixtetor.Galralin.Reporting;

/// <summary>
/// AllowMultiple is false, so GetOrNull can rely on finding at most one mark per interface.
/// </summary>
[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
public class ReportGroupAttribute : Attribute
{
    /// <summary>
    ///     Unique name of the group for a service.
    /// </summary>
    public string Name { get; }

    /// <summary>
    ///     The name of the report in the localization file, to be displayed in the UI.
    /// </summary>
    public string? DisplayName { get; set; }

    /// <summary>
    ///     The type of resource to get localized value of <see cref="DisplayName"/>.
    /// </summary>
    public Type? LocalizationResource { get; set; }

    public ReportGroupAttribute(string name)
    {
        Name = name;
    }

    public static ReportGroupAttribute? GetOrNull<T>()
    {
        return GetOrNull(typeof(T));
    }

    public static ReportGroupAttribute? GetOrNull(Type targetType)
    {
        Check.NotNull(targetType, nameof(targetType));

        // Returns the first matching attribute, or null when the type carries none.
        return targetType
            .GetCustomAttributes(true)
            .OfType<ReportGroupAttribute>()
            .FirstOrDefault();
    }

    public ILocalizableString? GetDisplayNameOrNull()
    {
        // Passes itself, so the result depends only on DisplayName and LocalizationResource.
        return GetDisplayNameOrNull(this, Name);
    }   

    private static ILocalizableString? GetDisplayNameOrNull(
        ReportGroupAttribute? reportGroupAttribute,
        string name)
    {
        if (reportGroupAttribute == null)
        {
            // With no attribute, the raw name is shown as a fixed, non-localized string.
            return new FixedLocalizableString(name);
        }

        // If both the resource and name is provided, then localize the name using the containing resource.
        if (reportGroupAttribute.DisplayName != null &&
            reportGroupAttribute.LocalizationResource != null)
        {
            return new LocalizableString(reportGroupAttribute.LocalizationResource, reportGroupAttribute.DisplayName);
        }

        if (reportGroupAttribute.LocalizationResource != null &&
            reportGroupAttribute.DisplayName == null)
        {
            // Example: Name "Orders" with a resource but no DisplayName gives the key
            // "Report:Orders".
            return new LocalizableString(reportGroupAttribute.LocalizationResource, "Report:" + name);
        }

        // A DisplayName without a resource, or neither set, yields null, so callers must handle a
        // missing label.
        return null;
    }
}
