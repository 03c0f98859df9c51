/*
 * Checks shortcut.CreateShortcut and AddShortcut by reading the link files back as text. This
 * works because WshShortcut here writes the target path, working directory and description on
 * separate lines.
 */
using System;
using System.IO;
using Xunit;

namespace SmartTool2Installer.Tests
{
    public class ShortcutTests
    {
        [Fact]
        public void CreateShortcutWritesTheDesktopShortcut()
        {
            var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The desktop folder may not exist on a test machine, and the link could not be
            // written there.
            Directory.CreateDirectory(desktop);
            var link = desktop + Path.DirectorySeparatorChar + StringResource.SmarttoolExeName;

            shortcut.CreateShortcut(@"C:\Applications\SmartTool2\SmartTool2.exe", @"C:\Applications\SmartTool2\");

            var lines = File.ReadAllLines(link);
            // Deleting before asserting means a failed assertion leaves no link behind.
            File.Delete(link);
            Assert.Equal(@"C:\Applications\SmartTool2\SmartTool2.exe", lines[0]);
            // The second line is the working directory, the folder that holds the exe.
            Assert.Equal(@"C:\Applications\SmartTool2\", lines[1]);
        }

        [Fact]
        public void AddShortcutWritesTheStartMenuShortcut()
        {
            var link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu),
                StringResource.ProgrammsDirectoryName, StringResource.SmarttoolExeName, StringResource.SmarttoolExeName);

            shortcut.AddShortcut(@"C:\Applications\SmartTool2\SmartTool2.exe");

            var lines = File.ReadAllLines(link);
            File.Delete(link);
            Assert.Equal(@"C:\Applications\SmartTool2\SmartTool2.exe", lines[0]);
            // The third line is the description, which must equal the exe name.
            Assert.Equal(StringResource.SmarttoolExeName, lines[2]);
        }
    }
}
