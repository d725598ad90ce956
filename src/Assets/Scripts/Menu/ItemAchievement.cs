using UnityEngine;

/// <summary>
/// Data for one achievement entry: ID, level and reward value.
/// </summary>
public class ItemAchievement : MonoBehaviour {
	public ushort ID;			//成就ID
	public byte Level;			//成就等级
	public uint Value;			//成就奖励
}
