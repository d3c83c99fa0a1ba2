using System;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Technician.Windows.Services
{
    /// <summary>
    /// Where technician reports are uploaded and the key they carry. The address comes from the
    /// environment (a run points it at this machine); the key is read from the registry. Neither
    /// has a built-in value.
    /// </summary>
    public static class TechnicianApiStringProvider
    {
        internal const string RemoteUrlVariable = "RALNOVAN_TECHNICIAN_REPORT_URL";
        internal const string ApiKeyRegistryPath = "Software\\RalnoVan\\Technician";
        internal const string ApiKeyName = "ReportApiKey";

        public static string GetRemoteUrl()
        {
            return Environment.GetEnvironmentVariable(RemoteUrlVariable);
        }

        public static string GetApiKey(IRegistryIO registryIO)
        {
            return registryIO?.ReadFromRegistry(ApiKeyRegistryPath, ApiKeyName);
        }
    }
}
