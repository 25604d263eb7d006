// Stand-in for the Galralin framework: a service provider that resolves each service once and keeps it.
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.DependencyInjection;

public interface IGalralinLazyServiceProvider
{
    T LazyGetRequiredService<T>();
}

public class GalralinLazyServiceProvider : IGalralinLazyServiceProvider
{
    private readonly IServiceProvider _serviceProvider;
    private readonly Dictionary<Type, object> _services = new();

    public GalralinLazyServiceProvider(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public T LazyGetRequiredService<T>()
    {
        if (!_services.TryGetValue(typeof(T), out var service))
        {
            _services[typeof(T)] = service = _serviceProvider.GetRequiredService<T>();
        }

        return (T)service;
    }
}
