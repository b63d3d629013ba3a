/*
 * Compile-time constants for the plugin: a license module id, a user PIN key, two service URLs,
 * and release, project, source and plugin name strings.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        /// <summary>
        /// Const values are copied into each assembly that uses them at build time, so those
        /// assemblies must be rebuilt after a change.
        /// </summary>
        public const int PluginLicenseModuleId = 21016318;

        public const string IikoUserPin = "USER_PIN";

        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.braleria.example/49";

        public const string ElkUrl = "https://crm4rest.elk.braleria.example";

        public const string ReleaseVersion = "0.5.50.3";

        public const string ReleaseType = "official";

        public const string ProjectName = "iiko-ixtano";

        public const string SourceName = "plugin";

        public const string PluginName = "IxtanoPlugin";
    }
}
