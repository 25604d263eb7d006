// Stand-in for the Galralin framework: strings that a localization resource translates.
namespace Ixtetor.Galralin.Localization;

public interface ILocalizableString
{
}

public interface IHasNameWithLocalizableDisplayName
{
    string Name { get; }

    ILocalizableString DisplayName { get; }
}

/// <summary>A key into a localization resource; ResourceName is the resource type's full name, null without one.</summary>
public class LocalizableString : ILocalizableString
{
    public LocalizableString(Type resource, string name)
    {
        ResourceName = resource?.FullName;
        Name = name;
    }

    public string ResourceName { get; }

    public string Name { get; }

    public static LocalizableString Create(Type resource, string name)
    {
        return new LocalizableString(resource, name);
    }
}

/// <summary>A string shown as it is, not localized.</summary>
public class FixedLocalizableString : ILocalizableString
{
    public FixedLocalizableString(string value)
    {
        Value = value;
    }

    public string Value { get; }
}
