/*
 * Gathers compile-time constants for the plugin: an integer module identifier, a PIN string, two
 * URL strings, and release and naming labels.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string IikoUserPin = "<iiko-user-pin>";
        public const string SentryDsn = "https://<sentry-public-key>@sentry.logging-vendor.example/49";
        public const string ElkUrl = "https://crm4rest.elk.logging-vendor.example";
        /// <summary>
        /// As const values, these are copied into referencing assemblies at compile time, so
        /// changing one means rebuilding those callers.
        /// </summary>
        public const string ReleaseVersion = "0.5.30";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";
        public const string PluginName = "IxtanoPlugin";
    }
}
