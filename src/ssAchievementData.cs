/*
 * A single static dictionary of achievement info, keyed by uint and shared game-wide.
 */
using System.Collections.Generic;
public class ssAchievementData
{
    public static Dictionary<uint, Protocol.AchievementInfo> m_AchievementList = new Dictionary<uint, Protocol.AchievementInfo>();
}
