/*
 * Adds two integers, logs them with the executing AppDomain's name, and returns the sum.
 */
using System;
using CommonLib;
namespace Module1
{
    /// <summary>
    /// MarshalByRefObject lets other AppDomains call through a proxy, so Calc runs in this object's
    /// domain.
    /// </summary>
    public class Calculater : MarshalByRefObject, ICalculater
    {
        public int Calc(int a, int b)
        {
            int c = a + b;
            Console.WriteLine("Add {0} and {1}, result: {2} [run in {3}]", a, b, c, AppDomain.CurrentDomain.FriendlyName);
            return c;
        }

    }
}
