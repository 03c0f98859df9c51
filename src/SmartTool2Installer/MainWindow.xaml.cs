/*
 * Downloads the SmartTool2 package from the address in the UpdateServer app setting into the
 * user's temp folder, has installSt2 install it under a fixed folder, then creates the shortcuts
 * and registers an uninstaller. Any exception ends the sequence and is shown in a message box.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows;

namespace SmartTool2Installer
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Install_Click(object sender, RoutedEventArgs e)
        {
            var installationPath = @"C:\Applications\SmartTool2\";
            try
            {
                var myWebClient = new WebClient();
                // The target is the temp-folder path where, as the tests show, installSt2 looks
                // for the package, so this download must come before Install.
                myWebClient.DownloadFile(new Uri(ConfigurationManager.AppSettings["UpdateServer"] + StringResource.FileName), Path.GetTempPath() + StringResource.FileName);
                // A result of -1 stops here, before any shortcut or uninstaller entry is created.
                if (new installSt2(0, installationPath).Install() == -1)
                {
                    MessageBox.Show(@"The installation of SmartTool2 failed.");
                    return;
                }
                var exePath = installationPath + @"SmartTool2.exe";
                shortcut.CreateShortcut(exePath, installationPath);
                shortcut.AddShortcut(exePath);
                // With a fixed GUID, each run writes the same uninstall registry key.
                new Uninstall().CreateUninstaller(installationPath + StringResource.SmarttoolMsiName, new Guid(@"b7d7854d-8e45-43ab-b7b1-3dd13b55594d"));
                MessageBox.Show(@"SmartTool2 is installed.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
