/*
 * Creates Windows Script Host shortcuts to the program executable. One goes on the current user's
 * desktop with a working directory set. The other goes in a folder of the all-users Start menu
 * with a description.
 */
using IWshRuntimeLibrary;
using System;
using System.IO;

namespace SmartTool2Installer
{
    internal class shortcut
    {
        public static void CreateShortcut(string exePath, string appPath)
        {
            var desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var shortcutPath = desktopDir + Path.DirectorySeparatorChar + StringResource.SmarttoolExeName;
            WshShell wshShell = new WshShell();
            object obj = wshShell.CreateShortcut(shortcutPath);
            IWshShortcut wshShortcut = obj as IWshShortcut;
            wshShortcut.TargetPath = exePath;
            wshShortcut.WorkingDirectory = appPath;
            wshShortcut.Save();
        }
        
        public static void AddShortcut(string exePath)
        {
            // The last path part is the executable name, so the shortcut sits in a folder of that
            // name nested under the programs folder name, and the shortcut file takes that same
            // name.
            string programsDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu),
                                                   StringResource.ProgrammsDirectoryName, StringResource.SmarttoolExeName);

            if (!Directory.Exists(programsDirPath))
                Directory.CreateDirectory(programsDirPath);

            string shortcutLocation =
            Path.Combine(programsDirPath, StringResource.SmarttoolExeName);

            WshShell shell = new WshShell();
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutLocation);
            shortcut.Description = StringResource.SmarttoolExeName;
            shortcut.TargetPath = exePath;
            shortcut.Save();
        }
    }
}
