// Stand-in for the Galralin framework: argument checks.
namespace Ixtetor.Galralin;

public static class Check
{
    public static T NotNull<T>(T value, string parameterName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(parameterName);
        }

        return value;
    }

    public static string NotNullOrWhiteSpace(string value, string parameterName, int maxLength = int.MaxValue)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(parameterName + " can not be null, empty or white space!", parameterName);
        }

        if (value.Length > maxLength)
        {
            throw new ArgumentException(parameterName + " length must be equal to or lower than " + maxLength + "!", parameterName);
        }

        return value;
    }
}
