// Stand-in for the Galralin framework: the module start. It orders the modules by DependsOn, lets them
// configure their services, registers the conventional services of each module's assembly and builds
// the service provider.
using System.Reflection;
using Ixtetor.Galralin.Authorization.Permissions;
using Ixtetor.Galralin.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixtetor.Galralin.Modularity;

public static class GalralinApplication
{
    private static readonly Type[] DependencyMarkers = { typeof(ITransientDependency), typeof(ISingletonDependency) };

    public static IServiceProvider Start<TStartupModule>() where TStartupModule : GalralinModule
    {
        var services = new ServiceCollection();
        services.AddOptions();
        services.AddTransient<IGalralinLazyServiceProvider, GalralinLazyServiceProvider>();
        services.AddTransient<IPermissionChecker, PermissionChecker>();

        var moduleTypes = new List<Type>();
        AddModuleType(typeof(TStartupModule), moduleTypes);
        var modules = moduleTypes.Select(x => (GalralinModule)Activator.CreateInstance(x)).ToList();
        var context = new ServiceConfigurationContext(services);
        foreach (var module in modules)
        {
            module.PreConfigureServices(context);
        }

        var assemblies = new HashSet<Assembly>();
        foreach (var module in modules)
        {
            if (assemblies.Add(module.GetType().Assembly))
            {
                AddConventionalServices(services, module.GetType().Assembly);
            }

            module.ConfigureServices(context);
        }

        return services.BuildServiceProvider();
    }

    /// <summary>Adds the module's dependencies depth first, then the module, each once.</summary>
    private static void AddModuleType(Type moduleType, List<Type> moduleTypes)
    {
        if (moduleTypes.Contains(moduleType))
        {
            return;
        }

        foreach (var dependedType in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(x => x.DependedTypes))
        {
            AddModuleType(dependedType, moduleTypes);
        }

        moduleTypes.Add(moduleType);
    }

    private static void AddConventionalServices(IServiceCollection services, Assembly assembly)
    {
        var types = assembly.GetTypes()
            .Where(x => x.IsClass && !x.IsAbstract && DependencyMarkers.Any(m => m.IsAssignableFrom(x)));
        foreach (var type in types)
        {
            var lifetime = typeof(ISingletonDependency).IsAssignableFrom(type)
                ? ServiceLifetime.Singleton
                : ServiceLifetime.Transient;
            var dependency = type.GetCustomAttribute<DependencyAttribute>(true) ?? new DependencyAttribute();
            foreach (var serviceType in type.GetInterfaces().Except(DependencyMarkers).Prepend(type))
            {
                // A singleton serves the one instance registered for the class itself under all its service types.
                var descriptor = lifetime == ServiceLifetime.Singleton && serviceType != type
                    ? ServiceDescriptor.Singleton(serviceType, sp => sp.GetRequiredService(type))
                    : ServiceDescriptor.Describe(serviceType, sp => CreateService(sp, type), lifetime);
                if (dependency.ReplaceServices)
                {
                    services.RemoveAll(serviceType);
                }

                if (dependency.TryRegister)
                {
                    services.TryAdd(descriptor);
                }
                else
                {
                    services.Add(descriptor);
                }
            }

            foreach (var registrationAction in services.GetRegistrationActionList())
            {
                registrationAction(new OnServiceRegistredContext(type));
            }
        }
    }

    /// <summary>Builds the service, then fills its public settable properties that are still null from the container.</summary>
    private static object CreateService(IServiceProvider serviceProvider, Type type)
    {
        var service = ActivatorUtilities.CreateInstance(serviceProvider, type);
        var properties = type.GetProperties()
            .Where(x => x.GetSetMethod() != null && x.GetIndexParameters().Length == 0 && x.GetValue(service) == null);
        foreach (var property in properties)
        {
            property.SetValue(service, serviceProvider.GetService(property.PropertyType));
        }

        return service;
    }
}
