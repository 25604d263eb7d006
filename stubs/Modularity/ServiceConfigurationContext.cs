// Stand-in for the Galralin framework: what a module configures its services in.
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.Modularity;

public class ServiceConfigurationContext
{
    public ServiceConfigurationContext(IServiceCollection services)
    {
        Services = services;
    }

    public IServiceCollection Services { get; }
}
