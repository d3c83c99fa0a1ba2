using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger.Interfaces;

/// <summary>
/// Adds this machine's system facts (as the runtime reports them) to the analytics session data;
/// the bootstrapper adds its assembly to the MEF catalog.
/// </summary>
[Export(typeof(ISystemInfoCollector))]
internal sealed class SystemInfoCollector : ISystemInfoCollector
{
    public void CollectSystemInfo(ref Dictionary<string, string> infoCollection)
    {
        if (infoCollection == null)
        {
            infoCollection = new Dictionary<string, string>();
        }

        infoCollection["os_version"] = Environment.OSVersion.VersionString;
        infoCollection["clr_version"] = Environment.Version.ToString();
        infoCollection["is_64bit_os"] = Environment.Is64BitOperatingSystem.ToString();
        infoCollection["processor_count"] = Environment.ProcessorCount.ToString();
    }
}
