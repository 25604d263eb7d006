// Stand-in for the Galralin framework: the markers and attribute of conventional registration.
namespace Ixtetor.Galralin.DependencyInjection;

public interface ITransientDependency
{
}

public interface ISingletonDependency
{
}

[AttributeUsage(AttributeTargets.Class)]
public class DependencyAttribute : Attribute
{
    public bool TryRegister { get; set; }

    public bool ReplaceServices { get; set; }
}

public interface IServiceProviderAccessor
{
    IServiceProvider ServiceProvider { get; }
}
