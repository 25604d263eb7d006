// Stand-in for the Galralin framework: a list of types that all derive from TBaseType.
using System.Collections.ObjectModel;

namespace Ixtetor.Galralin.Collections;

public interface ITypeList<TBaseType> : IList<Type>
{
}

public class TypeList<TBaseType> : Collection<Type>, ITypeList<TBaseType>
{
    protected override void InsertItem(int index, Type item)
    {
        base.InsertItem(index, CheckType(item));
    }

    protected override void SetItem(int index, Type item)
    {
        base.SetItem(index, CheckType(item));
    }

    private static Type CheckType(Type item)
    {
        if (!typeof(TBaseType).IsAssignableFrom(item))
        {
            throw new ArgumentException("Given type (" + item.AssemblyQualifiedName + ") should be instance of " + typeof(TBaseType).AssemblyQualifiedName + " ", nameof(item));
        }

        return item;
    }
}
