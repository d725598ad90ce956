/*
 * Hands out tile templates, either at random or in round-robin order, and ResetIndex restarts the
 * sequence and disables the component.
 */
using UnityEngine;

public class TileGrpCfg : MonoBehaviour 
{
	protected int _Index = -1;
	public GameObject[] TileTemplates;
	public bool EnableRandomTile = true;
	public float NPCSpawnHeight  = 0.1f;
	
	protected int Index
	{
		get
		{
			if( EnableRandomTile )
			{
				_Index	= Random.Range( 0 , TileTemplates.Length );
			}
			else
			{
				// Starting from -1, the first call gives 0; with three templates the sequence runs
				// 0, 1, 2, 0.
				_Index = ( _Index + 1 ) % TileTemplates.Length;
			}
			return _Index; 
		}
	}
	
	public GameObject GetTile()
	{
		return TileTemplates[ Index ];
	}
	
	public void ResetIndex()
	{
		_Index = -1;
		enabled = false;
	}
}
