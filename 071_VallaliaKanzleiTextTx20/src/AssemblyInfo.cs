using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle ( "Vallalia.Kanzlei.Text.TxDll.25" )]
[assembly: AssemblyDescription ( "" )]
[assembly: AssemblyConfiguration ( "" )]
[assembly: AssemblyCompany ( "CYLALIA GmbH" )]
[assembly: AssemblyProduct ( "Vallalia.Kanzlei.Text.TxDll.25" )]
[assembly: AssemblyCopyright ( "Copyright ©  2021" )]
[assembly: AssemblyVersion ( "1.0.0.0" )]
[assembly: AssemblyFileVersion ( "1.0.0.0" )]

// Setzen Sie ComVisible auf FALSE, um diese Assembly unsichtbar für COM-Komponenten zu machen.
// Markieren Sie die Typelib-ID zum Zugreifen auf diese Typelib, wenn
// diese Assembly von COM aus zugänglich gemacht wird.
[assembly: ComVisible ( false ), Guid ( "8626537c-76e1-44bc-9942-72b7dd6738c1" )]
