/*
 * Context handed to definition providers for adding, finding and removing report groups by name,
 * with optional localization, module and permission data.
 */
using System;
using Ixtetor.Galralin.Localization;
namespace Ixtetor.Galralin.Reporting;
public interface IReportDefinitionContext
{
    ReportGroupDefinition AddGroup(string name, ILocalizableString displayName = null, Type localizationResource = null, string moduleName = null, string permissionName = null);

    ReportGroupDefinition GetGroupOrNull(string name);

    void RemoveGroup(string name);
}
