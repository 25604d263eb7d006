/*
 * Collects report groups by name while definition providers run. AddGroup and RemoveGroup reject a
 * duplicate or unknown name with a GalralinException, while GetGroupOrNull returns null for an
 * unknown name.
 */
using System;
using System.Collections.Generic;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting
{
    public class ReportDefinitionContext : IReportDefinitionContext
    {
        /// <summary>
        /// Keys use the default string comparer, so "General" and "general" are separate groups.
        /// </summary>
        internal Dictionary<string, ReportGroupDefinition> Groups { get; }

        public ReportDefinitionContext()
        {
            Groups = new Dictionary<string, ReportGroupDefinition>();
        }

        public ReportGroupDefinition AddGroup(
            string name,
            ILocalizableString displayName = null,
            Type localizationResource = null,
            string moduleName = null,
            string permissionName = null)
        {
            Check.NotNull(name, nameof(name));
            // Adding a name twice throws; use the GetOrAddGroup extension to reuse an existing
            // group.
            if (Groups.ContainsKey(name))
            {
                throw new GalralinException("There is already an existing report group with name: " + name);
            }

            return Groups[name] = new ReportGroupDefinition(name, displayName, localizationResource, moduleName,
                permissionName);
        }

        public ReportGroupDefinition GetGroupOrNull(string name)
        {
            Check.NotNull(name, nameof(name));
            return !Groups.ContainsKey(name) ? null : Groups[name];
        }

        public void RemoveGroup(string name)
        {
            Check.NotNull(name, nameof(name));
            if (!Groups.ContainsKey(name))
            {
                throw new GalralinException("Undefined report group: '" + name + "'.");
            }

            Groups.Remove(name);
        }
    }
}
