using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. The About box shows product, version, copyright, company and description.
[assembly: AssemblyTitle("Evvedex OPC Server Configurator")]
[assembly: AssemblyDescription("Configures the data sources, tag groups and tags of the Evvedex OPC Server, and monitors and writes tag values online.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("HMS")]
[assembly: AssemblyProduct("Evvedex OPC Server Configurator")]
[assembly: AssemblyCopyright("Copyright © HMS")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.
[assembly: ComVisible(false)]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

// The NUnit tests reach the internal classes.
[assembly: InternalsVisibleTo("MelmeVia.Tests")]
