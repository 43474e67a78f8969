/*
 * Reads two integers from the console, creates a separate application domain, loads a calculator
 * type from the Module1 assembly into it and runs it once. A command loop then lets the user
 * delete the Module1 file, unload that domain, or create a fresh domain and run the calculation
 * again with the same numbers, until "quit" is entered.
 */
using System;

using System.IO;
using CommonLib;

namespace MainServer {
    class Program {
        static void Main(string[] args) {
            Console.WriteLine("current domain: {0}", AppDomain.CurrentDomain.FriendlyName + Environment.NewLine);

            Console.WriteLine("input two data to calc: ");
            
            Console.Write("a: ");
            // Non-numeric input makes Convert.ToInt32 throw a FormatException, which nothing
            // catches.
            var a = Convert.ToInt32(Console.ReadLine());
            Console.Write("b: ");
            var b = Convert.ToInt32(Console.ReadLine());

            var appDomain = AppDomain.CreateDomain("domin #calc");

            // The instance is created inside the new domain and handed back as an object cast to
            // the CommonLib interface, so Calc runs in that domain.
            ICalculater processor = (ICalculater)appDomain.CreateInstanceAndUnwrap( "Module1", "Module1.Calculater" );
            processor.Calc( a, b );

            string cmd;
            do {
                cmd = Console.ReadLine();

                switch (cmd.ToLower()) {
                    case "del_calc":
                        TryDelete("Module1.dll");
                        Console.WriteLine();
                        break;
                    case "unload_calc":
                        UnloadDomain(appDomain);
                        Console.WriteLine();
                        break;
                    case "reload_and_run_calc":
                        AppDomain newAppDomain;
                        // The calculator is created and run only when a new domain was obtained.
                        if(ReloadDomain(out newAppDomain)){
                            var newProcessor = ( ICalculater )newAppDomain.CreateInstanceAndUnwrap( "Module1", "Module1.Calculater" );
                            newProcessor.Calc( a, b );
                        }
                        Console.WriteLine();
                        break;
                    default:break;
                }
            } while (cmd.ToLower() != "quit");
        }

        static void TryDelete(string fileName) {
            try {
                // The file is looked up in the application's base directory; any failure is
                // reported by message, not rethrown.
                var filePath = AppDomain.CurrentDomain.BaseDirectory + fileName;

                File.Delete(filePath);
                Console.WriteLine("delete file: {0} success.", fileName);
            }
            catch (Exception ex) {
                Console.WriteLine("delete file: {0} failed. - {1}", fileName, ex.Message);
            }


        }


        static void UnloadDomain(AppDomain appDomain) {
            if (appDomain == null)
                return;
            // The name is read before unloading because an unloaded domain can no longer be
            // queried.
            string name = appDomain.FriendlyName;

            AppDomain.Unload(appDomain);

            Console.WriteLine("appDomain {0} unloaded", name);
        }


        static bool ReloadDomain(out AppDomain appDomain) {
            try {
                appDomain = AppDomain.CreateDomain("domin reload #calc");
                Console.WriteLine("domain reloaded, name: domin reload #calc");
                return true;
            }
            catch (Exception) {
                // The out parameter must be assigned on every path, so failure yields null
                // alongside false.
                appDomain = null;
                return false;
            }
        }
    }
}
