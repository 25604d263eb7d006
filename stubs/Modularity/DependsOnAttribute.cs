// Stand-in for the Galralin framework: the modules that a module depends on.
namespace Ixtetor.Galralin.Modularity;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    public DependsOnAttribute(params Type[] dependedTypes)
    {
        DependedTypes = dependedTypes;
    }

    public Type[] DependedTypes { get; }
}
