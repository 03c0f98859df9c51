/*
 * Tests installSt2.Install against a zip package built at the temp-folder path it reads from,
 * installing into a fresh random folder. xUnit makes a new instance per test, so the constructor
 * and Dispose delete the package and Dispose removes the folder, leaving no package or folder for
 * the next test. The cases cover unpacking into a new folder, keeping an older MSI under another
 * name, and a result of -1 when no package exists.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace SmartTool2Installer.Tests
{
    public class InstallTests : IDisposable
    {
        private readonly string package = Path.GetTempPath() + StringResource.FileName;
        /// <summary>
        /// "N" gives 32 hex digits without hyphens. The trailing separator is needed because file
        /// names are appended by plain concatenation.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public InstallTests()
        {
            // Clears any leftover package so that InstallFailsWithoutThePackage really runs
            // without one.
            File.Delete(package);
        }

        public void Dispose()
        {
            File.Delete(package);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private void WritePackage()
        {
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                // Each entry holds "new " plus its name, so the tests can tell unpacked files
                // apart from the "old" file written beforehand.
                foreach (var name in new[] { StringResource.SmarttoolMsiName, "SmartTool2.exe" })
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write("new " + name);
            }
        }

        [Fact]
        public void InstallUnpacksThePackageIntoANewFolder()
        {
            WritePackage();

            Assert.Equal(0, new installSt2(0, folder).Install());

            Assert.Equal("new SmartTool2.exe", File.ReadAllText(folder + "SmartTool2.exe"));
            Assert.Equal("new SmartTool2.msi", File.ReadAllText(folder + StringResource.SmarttoolMsiName));
        }

        [Fact]
        public void InstallKeepsTheOlderMsiUnderANewName()
        {
            WritePackage();
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + StringResource.SmarttoolMsiName, "old");

            Assert.Equal(0, new installSt2(0, folder).Install());

            Assert.Equal("new SmartTool2.msi", File.ReadAllText(folder + StringResource.SmarttoolMsiName));
            // The kept copy is any file whose name starts with the MSI name but differs from it.
            // If there is none, Array.Find gives null and ReadAllText throws, failing the test.
            var kept = Array.Find(Directory.GetFiles(folder, StringResource.SmarttoolMsiName + "*"),
                file => Path.GetFileName(file) != StringResource.SmarttoolMsiName);
            Assert.Equal("old", File.ReadAllText(kept));
        }

        [Fact]
        public void InstallFailsWithoutThePackage()
        {
            Assert.Equal(-1, new installSt2(0, folder).Install());
        }
    }
}
