/*
 * Identifier, display name and version used to register the plugin.
 */
namespace GalleDor
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "GalleDor";
        public const string PLUGIN_NAME = "GalleDor";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
