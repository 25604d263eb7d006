/*
 * Filters a report list down to the reports the resolved permission checker grants, removing the
 * others from the caller's own list in place rather than returning a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.Authorization.Permissions;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.Reporting;

public class GalralinReportChecker : IGalralinReportChecker, ITransientDependency
{
    public async Task CheckPermissionsAsync(IServiceProvider serviceProvider, List<GalralinReportInfo> reports)
    {
        var permissionChecker = serviceProvider.GetRequiredService<IPermissionChecker>();
        // Iterates a copy, because removing from the list while enumerating that same list would
        // make the foreach throw.
        foreach (var report in reports.ToList())
        {
            // A report with a null, empty or blank permission name is kept without asking the
            // checker.
            if (!string.IsNullOrWhiteSpace(report.PermissionName) &&
                !await permissionChecker.IsGrantedAsync(report.PermissionName))
            {
                reports.Remove(report);
            }
        }
    }
}
