/*
 * Steps through loading types from three class libraries, pausing for Enter between steps, and
 * logs each assembly load while supplying one library from a subfolder when normal resolution
 * fails. Main registers both handlers before any library type is used, then calls LoadClass1,
 * LoadClass2 and LoadClass3 in turn. Each of those constructs its class and then looks up the same
 * type by its assembly-qualified name. The resolve handler caches what it loads in a shared
 * dictionary keyed by the requested name.
 */
using System;
using System.Collections.Generic;

namespace ClassLoaderTesting {
    class Program {
        // Assemblies already resolved by our event handler, kept so later
        // resolves of the same name return the same assembly.
        private static Dictionary<string, System.Reflection.Assembly> _globalAssemblies = new Dictionary<string, System.Reflection.Assembly>();

        static void Main(string[] args) {
            // Registration comes first because the library types are referenced only inside the
            // LoadClass methods, so their assemblies are not loaded until those methods run.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

            // load AppDomain
            Type typeAppDomain = Type.GetType("System.AppDomain");
            if (typeAppDomain == null)
            {
                Console.WriteLine("Can not load AppDomain by Type.GetType.");
            }

            Console.WriteLine("Press enter to load class1.");
            Console.ReadLine();

            // load class 1
            Type type1 = Type.GetType("ClassLibrary1.Class1, ClassLibrary1");
            // This Type.GetType overload returns null instead of throwing when the assembly or
            // type cannot be found.
            if (type1 == null)
            {
                Console.WriteLine("Can not load Class1 by Type.GetType.");
            }

            LoadClass1();      

            Console.WriteLine("Press enter to load class2.");
            Console.ReadLine();

            LoadClass2();   

            Console.WriteLine("Press enter to load class3.");
            Console.ReadLine();

            LoadClass3();
                
            Console.WriteLine("Press any key to exit.");
            Console.Read();
        }

        static void CurrentDomain_AssemblyLoad(Object sender, AssemblyLoadEventArgs args)
        {
            Console.WriteLine("Assembly '" + args.LoadedAssembly.FullName + "' loaded.");
        }

        static System.Reflection.Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args) {
            // The key is the full requested name string, so the same library requested with a
            // different version or culture string gets its own entry.
            if(_globalAssemblies.ContainsKey(args.Name))
            {
                return _globalAssemblies[args.Name];
            }

            string lib3Path = string.Empty;
            // Only names containing "Library3" are handled: "ClassLibrary3, Version=..." maps to
            // BaseDirectory + "\lib\CL3\ClassLibrary3.dll". Any other name leaves the path empty,
            // and the handler returns null so the load fails as usual.
            if (args.Name.Contains("Library3"))
            {
                lib3Path = AppDomain.CurrentDomain.BaseDirectory + "\\lib\\CL3\\ClassLibrary3.dll";
            }

            var assembly = lib3Path == string.Empty ? null : System.Reflection.Assembly.LoadFrom(lib3Path);

            //Set Global for later resolves
            if (assembly != null)
                _globalAssemblies[args.Name] = assembly;

            return assembly;
        }

        private static void LoadClass1()
        {
            ClassLibrary1.Class1 class1Object = null;

            // Create an instance of the Class1 object.
            class1Object = new ClassLibrary1.Class1();

            // Load the Class1 type.
            Type type1 = Type.GetType("ClassLibrary1.Class1, ClassLibrary1");
            if (type1 == null)
            {
                Console.WriteLine("Can not load Class1 by Type.GetType.");
            }
        }

        private static void LoadClass2()
        {
            ClassLibrary2.Class2 class2Object = null;

            // Create an instance of the Class2 object.
            class2Object = new ClassLibrary2.Class2();

            // Load the Class2 type.
            Type type2 = Type.GetType("ClassLibrary2.Class2, ClassLibrary2");
            if (type2 == null)
            {
                Console.WriteLine("Can not load Class2 by Type.GetType.");
            }
        }

        /// <summary>
        /// Constructing Class3 raises AssemblyResolve. The by-name lookup that follows can raise it
        /// again, and the cache then hands back the same assembly.
        /// </summary>
        private static void LoadClass3()
        {
            ClassLibrary3.Class3 class3Object = null;

            // Create an instance of the Class3 object.
            class3Object = new ClassLibrary3.Class3();

            // Load the Class3 type.
            Type type3 = Type.GetType("ClassLibrary3.Class3, ClassLibrary3");
            if (type3 == null)
            {
                Console.WriteLine("Can not load Class3 by Type.GetType.");
            }

        }
    }
}
