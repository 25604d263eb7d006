using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ixtetor.Galralin.Reporting;

public static class GalralinReportProviderHelper
{
    /// <summary>
    /// The interfaces of the assembly that extend <see cref="IGalralinReportProvider{TInput,TOutput}"/>;
    /// classes are left out, since a class that implements one would give the same report twice.
    /// </summary>
    public static IEnumerable<Type> GetReportProviders(Assembly assembly)
    {
        return assembly.GetTypes().Where(x => x.IsInterface && x.GetInterfaces().Any(IsReportProvider));
    }

    public static (Type Input, Type Output) GetArgTypes(Type reportProviderType)
    {
        var argTypes = reportProviderType.GetInterfaces().First(IsReportProvider).GetGenericArguments();
        return (argTypes[0], argTypes[1]);
    }

    private static bool IsReportProvider(Type type)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IGalralinReportProvider<,>);
    }
}
