/*
 * Desktop and console helpers. One helper writes an Internet Shortcut (.url) file that points at a
 * local executable, with the desktop as a preset target. The other reads a line from the console
 * while echoing asterisks. Shortcut errors are logged and never thrown.
 */
using TorteRa;
using System;
using System.IO;

namespace IxreVik.Common
{
    public static class CommonHelper
    {
        static LogWrapper log = MyLogManager.GetLogger("IxreVik.Common.CommonHelper", true);

        public static void CreateExeShortcut(string linkName, string exeLocation, string targetLocation)
        {
            try
            {
                string linkFullName = Path.Combine(targetLocation, linkName + ".url");
                // The old link is deleted first, because File.Move below fails when its
                // destination already exists.
                if (File.Exists(linkFullName))
                {
                    File.Delete(linkFullName);
                }
                // The content is written to a temporary file and then moved into place, so the
                // final name is created only once the file is fully written.
                string path = System.IO.Path.GetTempFileName();
                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.WriteLine("[InternetShortcut]");
                    writer.WriteLine("URL=file:///" + exeLocation);
                    writer.WriteLine("IconIndex=0");
                    // Only the icon path gets forward slashes; the URL line uses exeLocation
                    // exactly as passed in.
                    string icon = exeLocation.Replace('\\', '/');
                    writer.WriteLine("IconFile=" + icon);
                }
                File.Move(path, linkFullName);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing target folder or denied access, is logged here
                // and the caller gets no signal.
                log.Error(ex.Message, ex);
            }
        }
        public static void CreateExeShortcutToDesktop(string linkName, string exeLocation)
        {
            CreateExeShortcut(linkName, exeLocation, Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        //密码等隐私内容输入时使用
        public static String ReadPasswordOnConsole()
        {
            string str = string.Empty;
            ConsoleKey key;
            do
            {
                ConsoleKeyInfo keyInfo = Console.ReadKey(true);
                key = keyInfo.Key;

                // Backspace removes one character and erases its asterisk. Backspace on empty
                // input and other control keys such as Enter are ignored, because their characters
                // count as control characters.
                if (key == ConsoleKey.Backspace && str.Length > 0)
                {
                    Console.Write("\b \b");
                    str = str.Substring(0, (str.Length - 1));
                }
                else if (!Char.IsControl(keyInfo.KeyChar))
                {
                    Console.Write("*");
                    str += keyInfo.KeyChar;
                }
            }
            while (key != ConsoleKey.Enter);
            // The Enter key ends the loop, but its character is not part of the returned string.
            return str;
        }

    }
}
