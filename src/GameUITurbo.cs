/*
 * Turbo button exposed through a static instance. Awake hides it, and TryActiveTurboUI shows it
 * with the item count only while the player owns turbo items. A click, when the turbo buffer is
 * inactive and the vehicle has gas, uses one item and refreshes visibility, so the button hides
 * after the last one.
 */
using UnityEngine;

/// <summary>
/// 加速按钮
/// </summary>
public class GameUITurbo : MonoBehaviour
{
	public UILabel turboCount;
	static GameUITurbo SingletonInstance;
	
	public static GameUITurbo Instance
	{
		get{return SingletonInstance;}
	}
	
	void Awake()
	{
		// The most recently awakened instance becomes the one returned by Instance.
		SingletonInstance = this;
		
		this.gameObject.SetActiveRecursively(false);
		
		int itemCount = ssPlayerInfo.Instance.GetItemCount(animeItem.EITEM_TURBO);
		if (itemCount > 0)
		{
			turboCount.text = itemCount.ToString();
		}
	}
	
	public bool TryActiveTurboUI()
	{
		int itemCount = ssPlayerInfo.Instance.GetItemCount(animeItem.EITEM_TURBO);
		if (itemCount > 0)
		{
			this.gameObject.SetActiveRecursively(true);
			turboCount.text = itemCount.ToString();
			return true;
		}
		else
		{
			this.gameObject.SetActiveRecursively(false);
			return false;
		}
	}
	
	void OnClick()
	{
		TurboBuffer buffer = ssGameWorld.Instance.BufferMgr.GetBufferItem(EBufferType.EBT_TURBO) as TurboBuffer;
		
		if (!buffer.Active && ssPlayerVehicle.Instance.HasGas)
		{
			ssPlayerInfo.Instance.UseItem(animeItem.EITEM_TURBO);
			TryActiveTurboUI();
		}
	}
}
