/*
 * Registers the installed program in the Windows uninstall list under the local machine registry
 * hive. GetVersion downloads a version list from the update server named in the app settings and
 * extracts the current version from it. CreateUninstaller calls GetVersion first, then writes that
 * version under a subkey named by the given GUID, along with the display name, icon, uninstall
 * commands and install metadata.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;

namespace SmartTool2Installer
{
    internal class Uninstall
    {
        /// <summary>
        /// Download and file errors propagate to the caller. A missing tag makes IndexOf or
        /// Substring throw into the empty catch, so the result is an empty string. For text with
        /// the start tag followed by 2.1&lt;/CurrentVersion&gt; the result is 2.1.
        /// </summary>
        public string GetVersion()
        {
            var myWebClient = new WebClient();
            var tempFile = Path.GetTempPath() + @"CurrentVersions.txt";
            myWebClient.DownloadFile(new Uri(ConfigurationManager.AppSettings["UpdateServer"] + @"CurrentVersions.txt"), tempFile);
            string allVersions = File.ReadAllText(tempFile);
            File.Delete(tempFile);
            // The start tag spans a line break, so it only matches when the CurrentVersion element
            // begins on the line right after the SmartTool element.
            var startTag = @"<SmartTool>
<CurrentVersion>";
            var endTag = @"</CurrentVersion";
            string version = string.Empty;
            try
            {
                int start = allVersions.IndexOf(startTag);
                int end = allVersions.IndexOf(endTag, start);
                version = allVersions.Substring(start + startTag.Length, (end - start) - startTag.Length);
            }
            catch
            {
            }
            return version;
        }


        public void CreateUninstaller(string path, Guid UninstallGuid)
        {
            string version = this.GetVersion();

            // Opening this key for writing generally needs administrator rights. A null result is
            // thrown before the try below, so that message is not wrapped.
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", true))
            {
                if (registryKey == null)
                {
                    throw new Exception(@"Uninstallregistry folder was not found or cannot be written.");
                }
                try
                {
                    RegistryKey registryKey2 = null;
                    try
                    {
                        string keyName = UninstallGuid.ToString("B");
                        // Reusing an existing subkey for the GUID means a second run overwrites
                        // the values instead of adding another entry. The B format gives the GUID
                        // in braces.
                        registryKey2 = registryKey.OpenSubKey(keyName, true) ?? registryKey.CreateSubKey(keyName);
                        string valueName = "DisplayName";
                        if (registryKey2 == null)
                        {
                            throw new Exception(string.Format(@"Uninstall registry key for the '{0}'-Value could not be created. GUID='{1}'", valueName, keyName));
                        }
                        Assembly executingAssembly = GetType().Assembly;
                        string iconPath = "\"" + executingAssembly.CodeBase.Substring(8).Replace("/", "\\") + "\"";
                        string uninstallCommand = "\"" + path.Replace("/", "\\") + "\"";
                        registryKey2.SetValue("DisplayName", "SmartTool2");
                        registryKey2.SetValue("DisplayVersion", version);
                        registryKey2.SetValue("Publisher", "Ixdalin");
                        registryKey2.SetValue("DisplayIcon", iconPath);
                        registryKey2.SetValue("UninstallString", uninstallCommand);
                        registryKey2.SetValue("InstallLocation", @"C:\Applications\SmartTool2");
                        registryKey2.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
                        registryKey2.SetValue("NoModify", "1");
                        registryKey2.SetValue("NoRepair", "1");
                        registryKey2.SetValue("HelpLink", "https://intranet.example/smarttoolconnect/SitePages/Home.aspx");
                        registryKey2.SetValue("QuietUninstallString", uninstallCommand + " /qn SELDETIX_UNINSTALL=1");
                    }
                    finally
                    {
                        if (registryKey2 != null)
                        {
                            registryKey2.Close();
                        }
                    }
                }
                catch (Exception innerException)
                {
                    // Any failure inside, including a null subkey, is rethrown with this message
                    // and the original as inner exception.
                    throw new Exception(@"Could not register application in Windows Uninstall-Registry. Uninstall from system Control Panel may not be possible.", innerException);
                }
            }
        }
    }
}
