/*
 * Holds the game version that SettingsWindow displays.
 */
namespace Dranonix
{
    public class Settings
    {
        public string VersionGame { get; set; }
    }
}
