/*
 * Every registered implementation type assignable to IReportDefinitionProvider is recorded and
 * copied into GalralinReportingOptions.DefinitionProviders, which StaticReportDefinitionStore
 * later reads to find the providers it runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.Modularity;
namespace Ixtetor.Galralin.Reporting;
[DependsOn(typeof(GalralinReportingCoreModule))]
public class GalralinReportingAbstractionsModule : GalralinModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        AutoAddProviders(context.Services);
    }

    private static void AutoAddProviders(IServiceCollection services)
    {
        var definitionProviders = new List<Type>();
        services.OnRegistered(context =>
        {
            if (typeof(IReportDefinitionProvider).IsAssignableFrom(context.ImplementationType))
            {
                definitionProviders.AddIfNotContains(context.ImplementationType);
            }
        });
        // The options delegate runs when options are built, after this method returns, so it
        // copies whatever the captured list holds at that point.
        services.Configure<GalralinReportingOptions>(options =>
        {
            options.DefinitionProviders.AddIfNotContains(definitionProviders);
        });
    }
}
