// Stand-in for the .NET Micro Framework's MetaDataProcessor.exe: reads the -parse assembly and the
// -importResource file and writes the -compile file from them: the assembly's full name, then the
// assembly and the resource, each behind its length. Other options are taken and passed over.
using System;
using System.IO;
using System.Reflection;

namespace MetaDataProcessor
{
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                string assembly = args[Array.IndexOf(args, "-parse") + 1];
                byte[] resource = File.ReadAllBytes(args[Array.IndexOf(args, "-importResource") + 1]);
                byte[] code = File.ReadAllBytes(assembly);
                using (BinaryWriter writer = new BinaryWriter(File.Create(args[Array.IndexOf(args, "-compile") + 1])))
                {
                    writer.Write(AssemblyName.GetAssemblyName(assembly).FullName);
                    writer.Write(code.Length);
                    writer.Write(code);
                    writer.Write(resource.Length);
                    writer.Write(resource);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("MetaDataProcessor: " + ex.Message);
                return 1;
            }
        }
    }
}
