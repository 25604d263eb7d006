/*
 * Holds reporting configuration and two lookup tables over ReportTypeInfo entries, one keyed by
 * report provider type and one by output type. AddModule scans a module's assembly for provider
 * types and registers each through AddReport, which fills both tables. The getters then answer by
 * provider or output type, returning null for types that were never added.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Ixtetor.Galralin.Collections;
using Ixtetor.Galralin.Modularity;
namespace Ixtetor.Galralin.Reporting;
public class GalralinReportingOptions
{
    /// <summary>
    /// Keyed by ReportProvider; it backs GetReports, GetReportInfos and the module name and
    /// localization lookups.
    /// </summary>
    private readonly Dictionary<Type, ReportTypeInfo> _reportTypeByType;

    /// <summary>
    /// Keyed by Output; when two providers produce the same output type, only the one added last
    /// stays here.
    /// </summary>
    private readonly Dictionary<Type, ReportTypeInfo> _reportTypeByOutput;

    public Type DefaultLocalizationResource { get; set; }

    public ITypeList<IReportDefinitionProvider> DefinitionProviders { get; }

    public IDictionary<string, Type> RenderingEngines { get; }

    public string DefaultRenderingEngine { get; set; }

    public HashSet<string> DeletedReports { get; }

    public HashSet<string> DeletedReportGroups { get; }

    public GalralinReportingOptions()
    {
        _reportTypeByType = new Dictionary<Type, ReportTypeInfo>();
        _reportTypeByOutput = new Dictionary<Type, ReportTypeInfo>();
        DefinitionProviders = new TypeList<IReportDefinitionProvider>();
        RenderingEngines = new Dictionary<string, Type>();
        DeletedReports = new HashSet<string>();
        DeletedReportGroups = new HashSet<string>();
    }

    /// <summary>
    /// ToImmutableList copies the keys, so callers get a snapshot that later AddReport calls do not
    /// change.
    /// </summary>
    public IReadOnlyList<Type> GetReports()
    {
        return _reportTypeByType.Keys.ToImmutableList();
    }

    public IReadOnlyList<ReportTypeInfo> GetReportInfos()
    {
        return _reportTypeByType.Values.ToImmutableList();
    }

    public void AddModule<T>() where T : GalralinModule
    {
        AddModule(typeof(T));
    }

    public void AddModule<T, TLocalizationResource>() where T : GalralinModule
    {
        AddModule(typeof(T), typeof(TLocalizationResource));
    }

    private void AddModule(Type module, Type localizationResourceType = null)
    {
        foreach (Type reportProvider in GalralinReportProviderHelper.GetReportProviders(module.Assembly))
        {
            AddReport(reportProvider, module, localizationResourceType);
        }
    }

    internal void AddReport(Type reportType, Type module = null, Type localizationResourceType = null)
    {
        AddReport(new ReportTypeInfo(reportType, module, localizationResourceType));
    }

    public void AddReport(ReportTypeInfo reportTypeInfo)
    {
        // Indexer assignment overwrites, so adding the same provider again replaces its entry
        // instead of throwing; the output table is overwritten the same way.
        _reportTypeByType[reportTypeInfo.ReportProvider] = reportTypeInfo;
        _reportTypeByOutput[reportTypeInfo.Output] = reportTypeInfo;
    }

    public string GetModuleName(Type reportType)
    {
        return _reportTypeByType.TryGetValue(reportType, out var value) ? value.ModuleName : null;
    }

    public Type GetLocalizationResourceType(Type reportType)
    {
        return _reportTypeByType.TryGetValue(reportType, out var value) ? value.LocalizationResourceType : null;
    }

    public Type GetReportProviderByOutputType(Type outputType)
    {
        return _reportTypeByOutput.TryGetValue(outputType, out var value) ? value.ReportProvider : null;
    }
}
