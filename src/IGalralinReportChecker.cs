using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.Reporting;

public interface IGalralinReportChecker
{
    /// <summary>Removes from <paramref name="reports"/>, in place, each report whose permission is not granted.</summary>
    Task CheckPermissionsAsync(IServiceProvider serviceProvider, List<GalralinReportInfo> reports);
}
