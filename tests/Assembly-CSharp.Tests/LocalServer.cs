using Protocol;
using UnityEngine;

static class LocalServer
{
    // A fresh Network, and the game's server list pointed at 127.0.0.1:port (as a login answer naming a world would).
    public static void Select(int port)
    {
        // Destroying the old Network drops any connection and state from an earlier test before
        // the loop is reset.
        UnityEngine.Object.DestroyImmediate(Network.Instance.gameObject);
        PlayerLoop.Reset();
        PointAt(port);
    }

    // The server list pointed at 127.0.0.1:port again (a login that starts over goes back to the game's own list).
    public static void PointAt(int port)
    {
        IPListInfo list = new IPListInfo();
        // Each level's count is 1 and names only the first entry: one world, one id type, one
        // network type, one address.
        list.bWorldNum = 1;
        list.astWorldIPListInfo[0].bIDTypeNum = 1;
        list.astWorldIPListInfo[0].astWorldIDTypeIPListInfo[0].bNetworkTypeNum = 1;
        IPAddrArray addrs = list.astWorldIPListInfo[0].astWorldIDTypeIPListInfo[0].astNetworkIPArray[0];
        addrs.bNum = 1;
        addrs.astAddrInfo[0].dwIP = 0x7f000001;
        addrs.astAddrInfo[0].wPort = (ushort)port;
        WorldSvrManager.Instance.SetAndReSelectSpecifiedSvrIPList(list, 0);
    }

    // The stand-in game server on a free port, answering from those folders (a later one's answers first), and the
    // server list pointed at it.
    public static GameServer.Server Start(params string[] dataDirs)
    {
        GameServer.Server server = new GameServer.Server(0, dataDirs);
        server.Start();
        Select(server.Port);
        return server;
    }

    public static void Stop(GameServer.Server server)
    {
        // The game's connection and the pointed list are undone before the server stops. The next
        // Select then starts from the game's own list.
        Network.Instance.Reset();
        WorldSvrManager.Instance.ClearSpecifiedSvr();
        server.Stop();
    }
}
