/*
 * Builds a font assembly from a font input file by running a fixed pipeline of external tools and
 * the in-process C# compiler. Run calls the steps in order and stops at the first one that fails.
 * TFConvert turns the input into a tinyfont file, and two of its bytes are then patched in place.
 * A DLL is compiled from template sources with a sequence-numbered AssemblyInfo, and
 * MetaDataProcessor combines that DLL and a copy of the tinyfont into the output file. The steps
 * pass data only through fixed file names in the temp directory, so each run overwrites the
 * previous run's files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.CodeDom.Compiler;
using System.Windows.Forms;

namespace GTTCore.Fonts
{
    class FontBuilder
    {
        private string _Input;

        private string _BaseName;

        /// <summary>
        /// The input must contain a dot, because IndexOf returns -1 without one and Substring then
        /// throws. Only the part before the first dot is kept, so "a.b.ttf" gives "a".
        /// </summary>
        public FontBuilder(string input)
        {
            _Input = input;
            _BaseName = input.Substring(0, _Input.IndexOf("."));
        }

        public bool GenerateTinyFont()
        {
            Console.WriteLine("Generating TinyFont for {0}", _Input);

            // Both paths are quoted so that paths containing spaces reach TFConvert as single
            // arguments.
            string args = string.Format("\"{0}\" \"{1}\" ", _Input, TinyFontFileName);
            string exe = AppDomain.CurrentDomain.BaseDirectory + @"extra/TFConvert.exe";

            ProcessStartInfo startInfo = new ProcessStartInfo(exe, args);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;


            Process process = Process.Start(startInfo);
            // Standard output is read to the end before WaitForExit, so the child cannot block on
            // a full redirected pipe while this process waits for it to exit.
            string output = process.StandardOutput.ReadToEnd();

            process.WaitForExit();

            // On a nonzero exit code, the converter's captured output is shown to the user before
            // the step reports failure.
            if (process.ExitCode != 0)
            {
                MessageBox.Show(output);
                Console.WriteLine("Error");
                return false;
            }
            
            return true;
        }

        public bool PatchFont()
        {
            Console.WriteLine("Patching font");

            // The file is rewritten in place, so it must hold at least 22 bytes, or the indexing
            // throws. It always reports success; a failure can only surface as an exception.
            byte[] data = File.ReadAllBytes(TinyFontFileName);
            data[20] = 250;
            data[21] = 79;
            File.WriteAllBytes(TinyFontFileName, data);

            return true;
        }

        /// <summary>
        /// Returns a number that is persisted in user settings and advances by one on every call,
        /// wrapping within 0 to 15999. The stored value -1 means unset, and it is first replaced by
        /// a random start below 16000. For example, a stored 15999 becomes 16000 % 16000 = 0.
        /// </summary>
        public int GetSeq()
        {
            if (Properties.Settings.Default.Seq == -1)
            {
                Random rand = new Random();
                Properties.Settings.Default.Seq = rand.Next(16000);
                Properties.Settings.Default.Save();
            }

            Properties.Settings.Default.Seq += 1;
            Properties.Settings.Default.Seq = Properties.Settings.Default.Seq % 16000;
            Properties.Settings.Default.Save();

            return Properties.Settings.Default.Seq;
        }

        /// <summary>
        /// Copies the template AssemblyInfo and appends version attributes whose last part is a
        /// fresh sequence number. The result goes to a fixed temp path, which is returned for the
        /// compiler.
        /// </summary>
        public string MakeAssemblyInfo()
        {
            string cd = AppDomain.CurrentDomain.BaseDirectory;
            string input = cd + @"extra/AssemblyInfo.cs";
            string data = File.ReadAllText(input);

            int seq = GetSeq();
            data += String.Format("\r\n[assembly: AssemblyVersion(\"1.0.0.{0}\")]\r\n", seq) ;
            data += String.Format("[assembly: AssemblyFileVersion(\"1.0.0.{0}\")]\r\n", seq) ;

            string output = Path.GetTempPath() + "AssemblyInfo.cs";

            File.WriteAllText(output, data);

            return output;

        }

        public bool CompileFont()
        {
            string assemblyInfo = MakeAssemblyInfo();


            Console.WriteLine("Compiling font to dll");
            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");

            CompilerParameters options = new CompilerParameters();
            string cd = AppDomain.CurrentDomain.BaseDirectory;
            string[] filenames = {cd + @"extra/Resources.Designer.cs", assemblyInfo };

            
            // /nostdlib+ stops the compiler from pulling in the framework's own mscorlib, so the
            // mscorlib from the extra folder referenced below is used instead. The /resource
            // switch embeds the template resources file into the DLL.
            options.OutputAssembly = DllName;
            options.CompilerOptions = "/noconfig /nowarn:1701,1702 /nostdlib+ /errorreport:prompt /warn:4 /define:DEBUG;TRACE  /debug+ /debug:full /optimize- /resource:\"" +
                AppDomain.CurrentDomain.BaseDirectory + "extra/FontTemplate.Properties.Resources.resources\"";

            options.ReferencedAssemblies.Add(AppDomain.CurrentDomain.BaseDirectory +  "extra/Microsoft.SPOT.Graphics.dll");
            options.ReferencedAssemblies.Add(AppDomain.CurrentDomain.BaseDirectory +  "extra/Microsoft.SPOT.Native.dll");
            options.ReferencedAssemblies.Add(AppDomain.CurrentDomain.BaseDirectory +  "extra/mscorlib.dll");

 
            CompilerResults results = provider.CompileAssemblyFromFile(options, filenames);
            foreach (CompilerError error in results.Errors)
            {
                Console.WriteLine(error.ToString());
            }

            // CompilerResults.Errors also holds warnings, so any warning fails this step as well.
            return (results.Errors.Count == 0);
        }

        static public string TinyFontFileName
        {
            get
            {
                return Path.GetTempPath() + "Font.tinyfont";
            }
        }

        static public string DllName
        {
            get
            {
                return Path.GetTempPath() + "FontTemplate.dll";
            }
        }

        static private string TinyResourceFileName
        {
            get
            {
                return Path.GetTempPath() + "FontTemplate.Properties.Resources.tinyresources";
            }
        }

        public bool GeneratePE(string filename)
        {

            // File.Copy throws if the target already exists, so a leftover copy from an earlier
            // run is removed first.
            if (File.Exists(TinyResourceFileName))
                File.Delete(TinyResourceFileName);

            File.Copy(TinyFontFileName, TinyResourceFileName);


            string exe = AppDomain.CurrentDomain.BaseDirectory + @"extra/MetaDataProcessor.exe";
            // The tool is told to parse the compiled DLL, minimize it, import the tinyfont copy as
            // a resource, and compile the result to the caller's filename.
            string args = "-loadHints extra/Microsoft.SPOT.Graphics \"" + AppDomain.CurrentDomain.BaseDirectory + "extra/Microsoft.SPOT.Graphics.dll\" -loadHints extra/Microsoft.SPOT.Native \"" +  
                AppDomain.CurrentDomain.BaseDirectory + "extra/Microsoft.SPOT.Native.dll\" -loadHints mscorlib \"" +  AppDomain.CurrentDomain.BaseDirectory + 
                "extra/mscorlib.dll\" -parse \"" +
                DllName + "\" -minimize -importResource \"" + TinyResourceFileName + "\" -compile \"" + filename + "\"";

            ProcessStartInfo startInfo = new ProcessStartInfo(exe, args);
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = false;


            Process process = Process.Start(startInfo);
            process.WaitForExit();

           
            return (process.ExitCode == 0);
        }

       

        /// <summary>
        /// GeneratePE needs both the DLL made by CompileFont and the patched tinyfont, so the steps
        /// must run in this order. The return value is true only when every step succeeds.
        /// </summary>
        public bool Run(string filename)
        {
            if (GenerateTinyFont() == false)
                return false;
            if (PatchFont() == false)
                return false;

            if(CompileFont() == false)
                return false;

            if(GeneratePE(filename) == false)
                return false;

            return true;
        }
    }
}
