/*
 * Declares an operation that takes two strings and returns one string.
 */
namespace CommonLib
{
    public interface IStringTool
    {
        string Combin(string a, string b);
    }
}
