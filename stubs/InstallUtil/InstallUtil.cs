// Stands in for the .NET Framework's InstallUtil.exe, the host that runs an assembly's [RunInstaller(true)]
// installers: Install then Commit (Rollback if Install fails), or Uninstall with /u, each installer's Context
// holding the /Name=value parameters (the assembly path last). Mono's own installutil passes no parameters and
// never calls Uninstall.
// Build and run with Mono: mcs -r:System.Configuration.Install.dll -out:InstallUtil.exe InstallUtil.cs
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace InstallUtil
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The assembly comes last (an absolute path here starts with '/' like an option).
            bool uninstall = false;
            string assemblyPath = args[args.Length - 1];
            InstallContext context = new InstallContext();
            for (int i = 0; i < args.Length - 1; i++)
            {
                string arg = args[i];
                int eq = arg.IndexOf('=');
                if (arg == "/u" || arg == "/uninstall")
                {
                    uninstall = true;
                }
                else
                {
                    context.Parameters[eq < 0 ? arg.Substring(1) : arg.Substring(1, eq - 1)] = eq < 0 ? "true" : arg.Substring(eq + 1);
                }
            }

            try
            {
                foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
                {
                    RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                    if (!type.IsSubclassOf(typeof(Installer)) || run == null || !run.RunInstaller)
                    {
                        continue;
                    }
                    Installer installer = (Installer)Activator.CreateInstance(type);
                    installer.Context = context;
                    Hashtable state = new Hashtable();
                    if (uninstall)
                    {
                        installer.Uninstall(state);
                        continue;
                    }
                    try
                    {
                        installer.Install(state);
                    }
                    catch
                    {
                        installer.Rollback(state);
                        throw;
                    }
                    installer.Commit(state);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
        }
    }
}
