// FontTemplate's assembly attributes; FontBuilder.MakeAssemblyInfo adds its version.
using System.Reflection;

[assembly: AssemblyTitle("FontTemplate")]
