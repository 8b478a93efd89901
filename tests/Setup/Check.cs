// Reads back, through the same APIs the setup uses, what it left on this machine:
//   mono Check.exe cert <file>   "present" if the certificate is in the machine's Root store, else "absent"
//   mono Check.exe reg <name>    the compatibility value of that name, or "absent"
using System;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace SetupCheck
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args[0] == "cert")
            {
                using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadOnly);
                    string thumbprint = new X509Certificate2(args[1]).Thumbprint;
                    Console.WriteLine(store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Count > 0 ? "present" : "absent");
                }
            }
            else
            {
                Console.WriteLine(Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", args[1], "absent") ?? "absent");
            }
        }
    }
}
