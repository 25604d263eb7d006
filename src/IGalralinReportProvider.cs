namespace Ixtetor.Galralin.Reporting;

/// <summary>
/// The interface that a report-provider interface extends; ReportName and ReportGroup attributes sit on
/// such interfaces.
/// </summary>
public interface IGalralinReportProvider<TInput, TOutput>
{
}
