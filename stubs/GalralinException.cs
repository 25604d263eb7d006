// Stand-in for the Galralin framework: its base exception.
namespace Ixtetor.Galralin;

public class GalralinException : Exception
{
    public GalralinException(string message)
        : base(message)
    {
    }
}
