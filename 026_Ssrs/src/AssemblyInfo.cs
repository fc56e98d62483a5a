using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("TelriTor.Ssrs")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("TelriTor.example")]
[assembly: AssemblyProduct("TelriTor SSRS Library")]
[assembly: AssemblyCopyright("Copyright © 2015 TelriTor")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2025.12.17.11217")]
[assembly: AssemblyFileVersion("2025.12.17.11217")]
