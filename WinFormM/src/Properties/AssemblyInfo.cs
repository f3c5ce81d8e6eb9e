using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("WinFormM")]
[assembly: AssemblyDescription("View, scan and edit images")]
[assembly: AssemblyProduct("WinFormM")]
[assembly: AssemblyCopyright("Copyright ©  WinFormM")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("WinFormM.Tests")]
