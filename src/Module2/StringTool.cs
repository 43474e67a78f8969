/*
 * Concatenates two strings and prints the inputs, the result and the current application domain's
 * name.
 */
using System;
using CommonLib;

namespace Module2
{
    public class StringTool : MarshalByRefObject, IStringTool
    {
        public string Combin(string a, string b)
        {
            string result = a + b;
            // Being a MarshalByRefObject, cross-domain calls run here, so this names the
            // instance's domain, not the caller's.
            Console.WriteLine("Combin '{0}' and '{1}', result: '{2}' [run in {3}]", a, b, result, AppDomain.CurrentDomain.FriendlyName);
            return result;
        }
    }
}
