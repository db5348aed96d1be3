using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("ZenroTra")]
[assembly: AssemblyProduct("ZenroTra")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Tests")]
