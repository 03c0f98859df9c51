/*
 * Serves one request on the UpdateServer address with an in-memory versions file, calls
 * CreateUninstaller with a fresh GUID, and reads the entry it wrote under the machine-wide
 * Uninstall key, named by the braced GUID. Each case fixes which version should appear in that
 * entry.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace SmartTool2Installer.Tests
{
    public class UninstallTests
    {
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        [Theory]
        [InlineData("<Agent>\n<CurrentVersion>1.0.0</CurrentVersion>\n</Agent>\n<SmartTool>\n<CurrentVersion>2.4.1</CurrentVersion>\n</SmartTool>\n", "2.4.1")]
        [InlineData("<Agent>\n<CurrentVersion>1.0.0</CurrentVersion>\n</Agent>\n", "")]
        public void CreateUninstallerRegistersTheServedVersion(string versions, string expected)
        {
            var guid = Guid.NewGuid();
            // CreateSubKey opens the key if it exists and creates it otherwise, so the OpenSubKey
            // below does not return null.
            Registry.LocalMachine.CreateSubKey(UninstallKey).Close();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(ConfigurationManager.AppSettings["UpdateServer"]);
                listener.Start();
                // Handles only the first request: CurrentVersions.txt gets the body, and any other
                // path gets 404.
                Task.Run(() =>
                {
                    var context = listener.GetContext();
                    var body = Encoding.UTF8.GetBytes(versions);
                    if (context.Request.Url.AbsolutePath == "/CurrentVersions.txt")
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                });

                new Uninstall().CreateUninstaller(@"C:\Applications\SmartTool2\SmartTool2.msi", guid);
            }

            using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey, true))
            {
                using (var entry = uninstall.OpenSubKey(guid.ToString("B")))
                {
                    Assert.Equal("SmartTool2", entry.GetValue("DisplayName"));
                    Assert.Equal(expected, entry.GetValue("DisplayVersion"));
                    Assert.Equal("\"C:\\Applications\\SmartTool2\\SmartTool2.msi\"", entry.GetValue("UninstallString"));
                    // Only the tail of this value is checked.
                    Assert.EndsWith(" /qn SELDETIX_UNINSTALL=1", (string)entry.GetValue("QuietUninstallString"));
                }
                // Removes the test entry. If an assertion fails first, the entry stays.
                uninstall.DeleteSubKey(guid.ToString("B"));
            }
        }
    }
}
