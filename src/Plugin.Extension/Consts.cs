/*
 * Holds compile-time constants for the plugin: a license module id, a user PIN, service endpoints,
 * and release and project identifiers.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string IikoUserPin = "<iiko-user-pin>";
        public const string SentryDsn = "https://<sentry-key>@sentry.braleria.example/49";
        public const string ElkUrl = "https://crm4rest.elk.braleria.example";
        /// <summary>
        /// Being const, these values are copied into referencing assemblies when those assemblies
        /// compile, so a change needs those callers rebuilt.
        /// </summary>
        public const string ReleaseVersion = "0.5.1.128";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";
        public const string PluginName = "IxtanoPlugin";
    }
}
