/*
 * Declares a calculation that takes two integers and returns an integer.
 */
namespace CommonLib
{
    public interface ICalculater
    {
        int Calc(int a, int b);
    }
}
