/*
 * Computes, once, the running executable's directory and the config.json path inside it.
 */
using System.Diagnostics;
using System.IO;

namespace QManagement
{
    public static class Globals
    {
        public static readonly string AppDirPath = Path.GetDirectoryName(Process.GetCurrentProcess()?.MainModule?.FileName);
        public static readonly string ConfigFilePath = AppDirPath + "/config.json";
    }
}
