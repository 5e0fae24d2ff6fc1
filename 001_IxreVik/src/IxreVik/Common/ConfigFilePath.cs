/*
 * Resolves a config path by trying it as given, then, if relative, under the application base
 * directory, and then under the current directory. The last candidate is returned even when
 * missing, after a trace message.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace IxreVik.Common
{
    public class ConfigFilePath
    {
        public static string GetConfigFilePath(string originalFilePath)
        {
            string filePath = originalFilePath;
            if (!File.Exists(filePath) && !Path.IsPathRooted(filePath))
            {
                filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, originalFilePath);
                if (!File.Exists(filePath))
                {
                    // For example, a relative "app.json" found nowhere yields the current
                    // directory combined with "app.json".
                    filePath = Path.Combine(Directory.GetCurrentDirectory(), originalFilePath);
                }
            }
            if (!File.Exists(filePath))
            {
                Trace.WriteLine($"Config File does not exists: {originalFilePath}");
            }
            return filePath;
        }
    }
}
