using System.Reflection;

[assembly: AssemblyTitle(Talmevio.AssemblyInfo.AssemblyTitle)]
[assembly: AssemblyDescription(Talmevio.AssemblyInfo.AssemblyDescription)]
[assembly: AssemblyCompany(Talmevio.AssemblyInfo.AssemblyCompany)]
[assembly: AssemblyProduct(Talmevio.AssemblyInfo.AssemblyProduct)]
[assembly: AssemblyCopyright(Talmevio.AssemblyInfo.AssemblyCopyright)]
[assembly: AssemblyFileVersion(Talmevio.AssemblyInfo.AssemblyFileVersion)]
[assembly: AssemblyInformationalVersion(Talmevio.GitInformation.GitInfo.BuildDescription + "+" + Talmevio.GitInformation.GitInfo.BuildHashShort)]

namespace Talmevio
{
    internal static class AssemblyInfo
    {
        internal const string AssemblyFileVersion = "2.0.3.0";
        internal const string AssemblyTitle = "PRISAVEX Wrapper";
        internal const string AssemblyDescription = "PRISAVEX Wrapper - Module";
        internal const string AssemblyCompany = "Talmevio Technologies GmbH";
        internal const string AssemblyProduct = "PRISAVEX Wrapper - Library";
        internal const string AssemblyCopyright = "Copyright ©  2023";
    }
}
