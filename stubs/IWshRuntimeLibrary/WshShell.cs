// Stands in for the Windows Script Host (IWshRuntimeLibrary), which exists only on Windows.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string pathLink;

        public WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }

        public void Save()
        {
            // Writes three plain text lines, unlike Windows Script Host, which writes a binary
            // shell link.
            File.WriteAllLines(pathLink, new[] { TargetPath, WorkingDirectory, Description });
        }
    }
}
