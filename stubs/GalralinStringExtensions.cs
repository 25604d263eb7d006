// Stand-in for the Galralin framework: string extensions, in namespace System as the framework puts them.
namespace System;

public static class GalralinStringExtensions
{
    public static string RemovePostFix(this string str, params string[] postFixes)
    {
        var postFix = postFixes.FirstOrDefault(str.EndsWith);
        return postFix == null ? str : str.Substring(0, str.Length - postFix.Length);
    }

    public static string RemovePreFix(this string str, params string[] preFixes)
    {
        var preFix = preFixes.FirstOrDefault(str.StartsWith);
        return preFix == null ? str : str.Substring(preFix.Length);
    }
}
