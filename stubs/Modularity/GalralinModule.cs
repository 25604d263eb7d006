// Stand-in for the Galralin framework: the base class of a module.
namespace Ixtetor.Galralin.Modularity;

public abstract class GalralinModule
{
    public virtual void PreConfigureServices(ServiceConfigurationContext context)
    {
    }

    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }
}
