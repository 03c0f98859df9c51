using System.Windows;

namespace SmartTool2Installer
{
    public partial class App : Application
    {
    }
}
