/*
 * Holds a named report group with its display, permission and localization settings and the
 * reports added to it. The reports are exposed read-only, so AddReport is the only way to add one,
 * and it keeps duplicates as given.
 */
using System.Collections.Generic;

namespace Ixtetor.Galralin.Reporting;

public class GalralinReportGroup
{
    public string Name { get; }

    public string DisplayName { get; set; }

    public string LocalizationResourceName { get; set; }

    public string PermissionName { get; set; }

    public string ModuleName { get; set; }

    public string Icon { get; set; }

    private readonly List<GalralinReportInfo> _reports = new();
    public IReadOnlyList<GalralinReportInfo> Reports => _reports;

    public GalralinReportGroup(string name)
    {
        Name = name;
    }

    public void AddReport(GalralinReportInfo report)
    {
        _reports.Add(report);
    }
}
