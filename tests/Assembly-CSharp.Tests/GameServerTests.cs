/*
 * Runs the game's network layer against a local server that reads its answers from files in a
 * fresh temporary directory. Each test gets its own directory and server, made in the constructor
 * and removed in Dispose. The test writes one response file, sends two requests and pumps frames
 * until both callbacks have run. It then checks the fields set in the file and the result for the
 * request that has no file.
 */
using System;
using System.IO;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, so these frames are not pumped
/// alongside other tests that share the engine's static state.
/// </summary>
[Collection("engine")]
public class GameServerTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own directory name, created
    /// here and deleted with all its contents in Dispose.
    /// </summary>
    string dataDir = Path.Combine(Path.GetTempPath(), "GameServerTests-" + Guid.NewGuid().ToString("N"));
    GameServer.Server server;

    public GameServerTests()
    {
        Directory.CreateDirectory(dataDir);
        server = LocalServer.Start(dataDir);
    }

    public void Dispose()
    {
        LocalServer.Stop(server);
        Directory.Delete(dataDir, true);
    }

    [Fact]
    public void RequestGetsItsResponseFromTheDataFileOrADefaultSuccess()
    {
        // The file is named after the response's message id, and each line sets one field by its
        // path, an array element included. The asserts below check these values.
        File.WriteAllLines(Path.Combine(dataDir, "CS_MSG_PLAYERINFO_RES_PLAYERINFO.txt"), new string[] {
            "bHasBaseInfo = 1", "stPlayerBaseInfo.stVisibleInfo.szName = Racer", "stPlayerBaseInfo.dwGold = 5000",
            "wItemNum = 1", "astItemInfo[0].dwItemID = 10040" });
        CSMsg info = null, balance = null;
        CSMsgResult infoResult = CSMsgResult.NetworkError, balanceResult = CSMsgResult.NetworkError;
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO);
        Network.Instance.SendCSMsg(ref req, delegate(CSMsgResult result, CSMsg msg) { infoResult = result; info = msg; });
        req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GETBLANCE);
        Network.Instance.SendCSMsg(ref req, delegate(CSMsgResult result, CSMsg msg) { balanceResult = result; balance = msg; });

        // This allows up to 500 frames of 0.02 s, each followed by a 2 ms sleep. If an answer
        // never comes, infoResult or balanceResult stays NetworkError and the first assert fails.
        for (int i = 0; i < 500 && (info == null || balance == null); i++)
        {
            PlayerLoop.RunFrame(0.02f);
            Thread.Sleep(2);
        }

        Assert.Equal(CSMsgResult.Success, infoResult);
        Assert.Equal((ushort)CSMSGIDS.CS_MSG_PLAYERINFO_RES_PLAYERINFO, info.stHead.wMsgID);
        CSResPlayerInfoPara para = info.stMsgPara.stResPlayerInfoPara;
        Assert.Equal("Racer", StringUtility.UTF8BytesToString(ref para.stPlayerBaseInfo.stVisibleInfo.szName));
        Assert.Equal(5000u, para.stPlayerBaseInfo.dwGold);
        Assert.Equal(10040u, para.astItemInfo[0].dwItemID);
        Assert.Equal(CSMsgResult.Success, balanceResult);
        Assert.Equal((ushort)CSMSGIDS.CS_MSG_PLAYERINFO_RES_GETBLANCE, balance.stHead.wMsgID);
        // No file was written for the balance response, yet it comes back as Success with a zero
        // result id and a zero balance.
        Assert.Equal(0, balance.stMsgPara.stResGetBalancePara.stResultInfo.wID);
        Assert.Equal(0, balance.stMsgPara.stResGetBalancePara.iBalance);
    }
}
