/*
 * Shows the loaded game version in a window owned by the main window.
 */
using System.Windows;

namespace Dranonix
{
    public partial class SettingsWindow : Window
    {
        public SettingsWindow(MainWindow mainWindow)
        {
            InitializeComponent();
            Owner = mainWindow;
            versionGame.Content = MainWindow.LoadSettings().VersionGame;
        }
    }
}
