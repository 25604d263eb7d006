/*
 * Extension methods that find or create groups on a definition context, choosing the group from
 * report attributes. All creation goes through the plain GetOrAddGroup, which adds a group only
 * when none with that name exists.
 */
using System;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting;

public static class ReportDefinitionContextExtensions
{
    /// <summary>
    /// Chooses the group by precedence: the name attribute's Group first, then the group attribute,
    /// then "General". For example, a name attribute with Group "Sales" wins even when a group
    /// attribute names "Finance".
    /// </summary>
    public static ReportGroupDefinition GetOrAddGroup(this IReportDefinitionContext context,
        ReportGroupAttribute groupAttribute,
        ReportNameAttribute nameAttribute, string moduleName, Type defaultLocalizationResource)
    {
        if (nameAttribute?.Group != null)
        {
            // The display name is passed as null, so with a resource the key becomes "Report:"
            // plus the group name.
            return context.GetOrAddGroup(nameAttribute.Group, null, defaultLocalizationResource, moduleName);
        }

        if (groupAttribute == null)
        {
            return context.GetOrAddOrGeneralGroup(moduleName, defaultLocalizationResource);
        }

        return context
            .GetOrAddGroup(
                groupAttribute.Name,
                groupAttribute.GetDisplayNameOrNull(),
                groupAttribute.LocalizationResource,
                moduleName
            );
    }

    public static ReportGroupDefinition GetOrAddOrGeneralGroup(this IReportDefinitionContext context,
        string moduleName,
        Type defaultLocalizationResource)
    {
        return context.GetOrAddGroup("General", LocalizableString.Create(defaultLocalizationResource, "General"),
            defaultLocalizationResource, moduleName);
    }

    /// <summary>
    /// An existing group is returned unchanged, even when the display name, resource, module or
    /// permission given here differ from its own.
    /// </summary>
    public static ReportGroupDefinition GetOrAddGroup(this IReportDefinitionContext context,
        string name,
        ILocalizableString displayName = null,
        Type localizationResource = null,
        string moduleName = null,
        string permissionName = null)
    {
        var group = context.GetGroupOrNull(name);
        if (group == null)
        {
            group = context
                .AddGroup(
                    name,
                    GetGroupDisplayName(name, displayName, localizationResource),
                    localizationResource,
                    moduleName,
                    permissionName);
        }

        return group;
    }

    private static ILocalizableString GetGroupDisplayName(string name, ILocalizableString displayName,
        Type localizationResource)
    {
        if (displayName != null)
        {
            return displayName;
        }

        if (localizationResource != null)
        {
            // For group "Sales" the key is "Report:Sales".
            return new LocalizableString(localizationResource, "Report:" + name);
        }

        // With neither a display name nor a resource, the group constructor falls back to the
        // fixed text of its name.
        return null;
    }
}
