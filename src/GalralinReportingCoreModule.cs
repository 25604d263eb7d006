/*
 * A module that adds no services or configuration of its own.
 */
using Ixtetor.Galralin.Modularity;

namespace Ixtetor.Galralin.Reporting;

public class GalralinReportingCoreModule : GalralinModule
{
}
