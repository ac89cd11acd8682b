/*
 * Fixed identity of the client build: app id, version and runtime platform.
 */
namespace Common
{
    public static class ClientVersion
    {
        public const string AppId = "1";
        public const string AppVer = "1.0.0";
        public const string AppRuntimePlatform = "Android";
    }
}
