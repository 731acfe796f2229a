/*
 * Data shapes for the portal's launcher response, which ServerOnlineAPI fills by JSON
 * deserialization matching these property names.
 */
using System.Collections.Generic;

namespace Dranonix
{
    public class LauncherInfo
    {
        public string Version { get; set; }
        public string VersionGame { get; set; }
        public List<ServerInfo> Servers { get; set; }
    }

    public class ServerInfo
    {
        public string Id { get; set; }
        public int OnlinePlayers { get; set; }
        public int MaxPlayers { get; set; }
    }
}
