/*
 * Supplies the built-in report definitions. Define adds the "General" group. PostDefine walks
 * every provider type listed in the reporting options and adds one report per ReportNameAttribute
 * on that type into the group the attributes select. Options and the post-processor are resolved
 * through the lazy service provider at call time, not in the constructor.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting;

public class DefaultReportDefinitionProvider : ReportDefinitionProvider
{
    private readonly IServiceProvider serviceProvider;
    private readonly IGalralinLazyServiceProvider _lazyServiceProvider;

    public DefaultReportDefinitionProvider(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
        _lazyServiceProvider = serviceProvider.GetRequiredService<IGalralinLazyServiceProvider>();
    }

    public override void Define(IReportDefinitionContext context)
    {
        var galralinReportingOptions = _lazyServiceProvider
            .LazyGetRequiredService<IOptions<GalralinReportingOptions>>()
            .Value;
        context.AddGroup(
            name: "General",
            displayName: LocalizableString.Create(
                resource: galralinReportingOptions.DefaultLocalizationResource,
                name: "General"
            ),
            localizationResource: galralinReportingOptions.DefaultLocalizationResource
        );
    }

    public override void PostDefine(IReportDefinitionContext context)
    {
        var galralinReportingOptions = _lazyServiceProvider
            .LazyGetRequiredService<IOptions<GalralinReportingOptions>>()
            .Value;
        var processor = _lazyServiceProvider.LazyGetRequiredService<IDefaultReportDefinitionProviderProcessor>();
        // For each provider type, the argument types, the group attribute, the module name and the
        // localization resource are read once. They are then shared by all of its name attributes.
        foreach (var report in galralinReportingOptions.GetReports())
        {
            var (inputType, outputType) = GalralinReportProviderHelper.GetArgTypes(report);
            var reportGroupAttribute = ReportGroupAttribute.GetOrNull(report);
            var reportNameAttributes = ReportNameAttribute.GetReportNames(report);
            // Without a module name from the options, "Reports" is used, which also feeds the
            // group's permission prefix.
            var moduleName = galralinReportingOptions.GetModuleName(report) ?? "Reports";
            var localizationResourceType = galralinReportingOptions.GetLocalizationResourceType(report) ??
                                           galralinReportingOptions.DefaultLocalizationResource;
            // A provider type carrying several name attributes becomes several report definitions,
            // and these may land in different groups.
            foreach (var reportNameAttribute in reportNameAttributes)
            {
                // The "General" group from Define is reused here when selected, because
                // GetOrAddGroup looks a group up before adding one.
                var group = context.GetOrAddGroup(
                    reportGroupAttribute, reportNameAttribute,
                    moduleName,
                    localizationResourceType
                );
                // The permission name is passed as null, so AddReport derives it as the group
                // permission plus "." plus the report name. The culture name is passed as "en".
                var reportDefinition = group.AddReport(
                    name: reportNameAttribute.Name,
                    reportProviderType: report,
                    inputType: inputType,
                    outputType: outputType,
                    reportNameAttribute.GetDisplayNameOrNull(),
                    reportNameAttribute.GetDescriptionOrNull(),
                    "en",
                    permissionName: null,
                    icon: reportNameAttribute.Icon
                );
                // Hook for extra setup of each new definition; the default registration does
                // nothing.
                processor.Process(reportDefinition, group,reportNameAttribute,reportGroupAttribute);
            }
        }
    }
}
