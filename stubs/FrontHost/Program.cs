// Stand-in for the host program: it does the host's part before loading the plug-in and no more.
// No licence server runs here, so the licence check refuses and EntryPoint is never created.
using System;
using System.Reflection;
using Plugin;
using Resto.Front.Api.Attributes;

var moduleId = typeof(EntryPoint).GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
if (!LicenseCheck.IsLicensed(moduleId))
{
    Console.WriteLine($"Licence refused for module {moduleId}: the plug-in is not loaded.");
}

internal static class LicenseCheck
{
    // Stand-in for the host's licence check: with no licence server to ask, every module is refused.
    public static bool IsLicensed(int moduleId) => false;
}
