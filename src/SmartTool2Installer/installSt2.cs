/*
 * Installs the program by making sure the target directory exists, moving any earlier MSI file
 * there aside, and extracting a zip archive from the temp folder into the directory. Each step
 * reports 0 for success and -1 for failure, and Install stops at the first step that fails.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace SmartTool2Installer
{
    internal class installSt2
    {
        
        private uint parameter;

        private string installationPath;

        
        /// <summary>
        /// Paths are built by plain concatenation, so pathToInstall is expected to end with a
        /// directory separator.
        /// </summary>
        public installSt2(uint parameter, string pathToInstall)
        {
            this.parameter = parameter;
            installationPath = pathToInstall;
        }

        public int Install()
        {
            
            if (CreateTargetDir() == 0)
            {
                if (File.Exists(installationPath + StringResource.SmarttoolMsiName))
                {
                    // The old MSI gets the current millisecond, 0 to 999, appended to its name, so
                    // at 437 ms it becomes the MSI name followed by 437. This frees the original
                    // name.
                    File.Move(installationPath + StringResource.SmarttoolMsiName, installationPath + StringResource.SmarttoolMsiName + DateTime.Now.Millisecond.ToString());
                }
                if (unzip() == 0)
                {
                    return 0;
                }
            }
            
            return -1;
        }

        private int CreateTargetDir()
        {
            if (string.IsNullOrEmpty(installationPath))
            {
                return -1;
            }
            if (Directory.Exists(installationPath))
            {
                return 0;
            }
            DirectoryInfo directoryInfo = null;
            try
            {
                directoryInfo = Directory.CreateDirectory(installationPath);
            }
            catch
            {
            }
            // Exceptions are swallowed here, and the check below alone decides the result.
            if (directoryInfo == null || !Directory.Exists(installationPath))
            {
                return -1;
            }
            return 0;
        }

        
        private int unzip()
        {
            string zipPath = Path.GetTempPath() + StringResource.FileName;
            if (File.Exists(zipPath))
            {
                try
                {
                    // This overload throws when an extracted file already exists in the target,
                    // and that failure yields -1.
                    ZipFile.ExtractToDirectory(zipPath, installationPath);
                    return 0;
                }
                catch (Exception)
                {
                    
                    return -1;
                }
            }
            
            return -1;
        }
    }
}
