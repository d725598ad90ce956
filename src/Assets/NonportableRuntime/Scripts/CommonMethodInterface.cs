/*
 * Lazily caches references to the game's singleton managers and to the player vehicle so
 * subclasses can reach them through protected properties. Each property fetches the shared
 * Instance on first access and reuses it afterwards. The player and playerTrans properties also
 * fetch again whenever the cached player's GameObject is inactive, and refreshing player updates
 * _playerTrans at the same time. uiScoAdded reads its component from the game world's GameUI
 * object.
 */
using UnityEngine;

public class CommonMethodInterface : MonoBehaviour 
{
	
	#region Private:
	private ssGameWorld		_gameWorld;
	private ssNPCVehicleManager _npcMgr;
	private ssPickupItemManager _pickupMgr;
	
	private ScoreAdded _uiScoAdded;			
	private ssBufferMgr 	  _bufferMgr;
	private ssScoreMgr    _scoreMgr;
	private ssPlayerInfo 	  _playerInfo; 
	private Transform 	  _playerTrans;
	private Transform 	  _selfTrans;
	private ssPlayerVehicle   _player;
	private ssBossManager 	  _BossMgr;
	
	protected ssGameWorld GameWorld
	{
		get
		{
			if( _gameWorld == null )
			{
				_gameWorld = ssGameWorld.Instance;
			}
			return _gameWorld;
		}

	}
	
	protected ssNPCVehicleManager npcMgr
	{
		get
		{
			if( _npcMgr == null )
			{
				_npcMgr = ssNPCVehicleManager.Instance;
			}
			return _npcMgr;
		}
	}
	
	protected ssPickupItemManager PickupMgr
	{
		get
		{
			if( _pickupMgr == null )
			{
				_pickupMgr = ssPickupItemManager.Instance;
			}
			return _pickupMgr;
		}
	}
	protected ScoreAdded uiScoAdded
	{
		get
		{
			if( _uiScoAdded == null )
			{
				// Needs ssGameWorld.Instance.GameUI to exist; if the component is missing, the
				// field stays null and the lookup runs again on every access.
				_uiScoAdded = ssGameWorld.Instance.GameUI.GetComponent<ScoreAdded>();
			}
			return _uiScoAdded;
		}
	}
	
	protected ssBufferMgr BufferMgr
	{
		get
		{
			if( _bufferMgr == null )
			{
				_bufferMgr = ssBufferMgr.Instance;
			}
			return _bufferMgr;
		}
	}
	
	protected ssScoreMgr ScoreMgr
	{
		get
		{
			if( _scoreMgr == null )
			{
				_scoreMgr = ssScoreMgr.Instance;
			}
			return _scoreMgr;
		}
	}
	
	protected ssPlayerInfo PlayerInfo
	{
		get
		{
			if( _playerInfo == null )
			{
				_playerInfo = ssPlayerInfo.Instance;
			}
			return _playerInfo;
		}
	}
	
	protected Transform playerTrans
	{
		get
		{
			// Re-resolved through player when the cached transform is gone or its object is
			// inactive; if no player is found, the old or null transform is returned.
			if( _playerTrans == null || !_playerTrans.gameObject.active )
			{
				if( player != null )
				{
					_playerTrans = player.selfTransform;
				}
			}
			
			return _playerTrans;
		}

	}
	
	protected Transform selfTrans
	{
		get
		{
			if( _selfTrans == null )
			{
				_selfTrans = ( transform );
			}
			
			return _selfTrans;
		}		
	}
	
	protected ssPlayerVehicle player
	{
		get
		{
			// An inactive cached player counts as stale, so a respawned vehicle is picked up from
			// ssPlayerVehicle.Instance.
			if( _player == null || _player.CachedGameObject.active == false )
			{
				_player = ssPlayerVehicle.Instance;
				if( _player != null ) _playerTrans = _player.selfTransform;
			}
			return _player;
		}
	}
	
	protected ssBossManager BossMgr
	{
		get
		{
			if( _BossMgr == null )
			{
				_BossMgr = ssBossManager.Instance;
			}
			return _BossMgr;
		}
	}
	#endregion
}
