/*
 * Shows a short in-game announcement of the active buffers, then removes itself. On the first
 * Update it checks four buffer types, and counts one as active if the buffer manager reports it or
 * if the player has a VIP level and that type is a VIP free item. If it is a tutorial, or no
 * buffer is active, the object destroys itself at once. Otherwise it fills one widget per active
 * buffer in JudgeList order and starts a coroutine. The coroutine hides the in-game buttons,
 * record and task, fades the widgets in, slides them away and restores that UI. m_iShowWidgetIndex
 * is shared by the fill step and the coroutine: it counts how many widget slots are in use.
 */
using UnityEngine;
using System.Collections;

public class NotifyBufferMgr : MonoBehaviour 
{	
#region ---- Pub
	/// <summary>
	/// Init is deferred to the first Update call; this flag makes it run only once.
	/// </summary>
	bool m_bUpdate;
	
	public GameObject[] m_objNotifyBuffers;
	
	/// <summary>
	/// Array order sets the order in which widgets are filled and later shown.
	/// </summary>
	EBufferType[]	JudgeList = new EBufferType[]{
		EBufferType.EBT_RADAR,
		EBufferType.EBT_SCORE_ENHANCER, 
		EBufferType.EBT_MASS_ENLARGER, 
		EBufferType.EBT_EFFICIENT_GAS,
	};
	
	/// <summary>
	/// Count of filled widgets and the next free slot. m_objNotifyBuffers needs at least as many
	/// entries as there are active buffers, up to four, or _PushNotifyShow indexes past its end.
	/// </summary>
	int m_iShowWidgetIndex;
	
	public AudioClip	m_effSound;

	void Update()
	{
		if(!m_bUpdate)
		{
			m_bUpdate = true;
			_Init();
		}
	}
	
	bool BufferActive( ssBufferMgr bufferMgr, EBufferType eType )
	{
		// && binds tighter than ||, so this is (VIP level > 0 and the type is a VIP free item) or
		// the manager reports it active. For example, VIP level 0 with the buffer active still
		// gives true.
		if ( ssVipData.m_VipLevel > 0 &&
			ssVipData.m_VipFreeItemID.Contains((uint)eType) ||
			bufferMgr.IsBufferActive( eType ) )
			return true;
		return false;
	}
#endregion
	
#region --- PRIVATE
	void _Init()
	{
		// NeedProcNotify repeats the same checks, so a false result means nothing would be shown.
		if( ! NeedProcNotify() )
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		ssBufferMgr bufferMgr = ssBufferMgr.Instance;
		
		for( int i = 0, imax = JudgeList.Length; i < imax; i ++ )
		{
			if( BufferActive( bufferMgr, JudgeList[i] ) )
			{
				_PushNotifyShow( JudgeList[i] );
			}
		}
		
		StartCoroutine( CoroutineProc() );
	}
	
	bool NeedProcNotify()
	{
		if( ssGame.bTutorial )
			return false;
		
		ssBufferMgr bufferMgr = ssBufferMgr.Instance;
		int nBufferNum = 0;
		
		for( int i = 0, imax = JudgeList.Length; i < imax; i ++ )
		{
			if( BufferActive( bufferMgr, JudgeList[i] ) )
			{
				nBufferNum ++;
			}
		}
		
		if( nBufferNum == 0 )
			return false;
		
		return true;
	}
	
	void _PushNotifyShow( EBufferType type )
	{
		// Takes the next slot in order and post-increments, so after three pushes the count is 3.
		GameObject obj = m_objNotifyBuffers[m_iShowWidgetIndex++];
		
		var widget = obj.GetComponent<NotifyBufferItem>();
		widget.SetData(type);
	}
	
	void _ShowInGameUI( bool bShow, bool bLerpProc )
	{
		var viewInGameUI = MenuInGame.Instance;
		for(int i = 0; i < viewInGameUI.m_inputBtns.Length; i ++)
			NotifyBufferItem.ShowObjEx( viewInGameUI.m_inputBtns[i], bShow, bLerpProc, 0.5f);
		NotifyBufferItem.ShowObjEx( viewInGameUI.m_gameRecord, bShow, bLerpProc, 0.5f);
		NotifyBufferItem.ShowObjEx( viewInGameUI.m_SingleTask, bShow , bLerpProc, 0.5f);
	}
	
	IEnumerator CoroutineProc()
	{
		// Every non-null slot is hidden instantly, including slots that were never filled.
		for( int i = 0; i < m_objNotifyBuffers.Length; i ++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			if( objNotify )
			{
				NotifyBufferItem.ShowObjEx( objNotify,false, false, 0.5f);	
			}
		}
		
		_ShowInGameUI( false, false );
		
		yield return new WaitForSeconds( 0.1f );
		
		// Only filled slots fade in, 0.3 s apart. With three buffers, the fades start at about
		// 0.1, 0.4 and 0.7 s, each with the sound effect.
		for( int i = 0; i < m_iShowWidgetIndex; i ++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			NotifyBufferItem.ShowObjEx(objNotify,true, true, 0.5f );
			ssAudioManager.PlaySfx( m_effSound,false, 1);
			yield return new WaitForSeconds( 0.3f );
		}

		yield return new WaitForSeconds( 2f );
		
		// After a 2 s pause, each shown widget slides off to the right, staggered by 0.1 s.
		for( int i = 0; i < m_iShowWidgetIndex; i ++ )
		{
			GameObject objNotify = m_objNotifyBuffers[i];
			var item = objNotify.GetComponent<NotifyBufferItem>();
			item.LerpGo();
			yield return new WaitForSeconds( 0.1f );
		}
		
		yield return new WaitForSeconds( 0.2f );
		// The hidden in-game controls fade back in after the widgets have left.
		_ShowInGameUI( true, true );

		ssPlayerVehicle playerVehicle = ssPlayerVehicle.Instance;
		// after notification, cancel left/right
		if( playerVehicle != null )
			playerVehicle.LeftBtnPressed = playerVehicle.RightBtnPressed = false;
		
		
		// Destroying the GameObject also ends this coroutine.
		DestroyImmediate(gameObject);
	}
#endregion
}
