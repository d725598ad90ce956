/*
 * Building blocks for the start tutorial's state list. Each TutorState holds up to three
 * EventAtoms and a condition. When CheckStateRaw is polled and the condition holds, it fires the
 * atoms in order, marks the state acted so it never fires again, and advances the menu unless
 * linking is off. AtomUpdater subclasses run through update calls across states and are built by a
 * factory keyed by type. The ManyManyCar event registers its updater when constructed and later
 * switches it on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TutState
{
#region Base classes
	public class TutorState
	{
		bool m_bStateActed = false;
		//Act and acted
		List<EventAtom> m_eventAtoms = new List<EventAtom>();
		bool m_bLinkNextState = true;

		/// <summary>
		/// Null events are skipped, so a state may hold fewer than three; the order given is kept.
		/// </summary>
		public TutorState(EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null, bool bLinkNextState = true)
		{
			if (event0 != null)
			{
				m_eventAtoms.Add(event0);
			}
			if (event1 != null)
			{
				m_eventAtoms.Add(event1);
			}
			if (event2 != null)
			{
				m_eventAtoms.Add(event2);
			}

			SetLinkNext(bLinkNextState);
		}

		public void SetLinkNext(bool bLinkNextState)
		{
			m_bLinkNextState = bLinkNextState;
		}

		//Check if the state has been acted
		public bool Acted()
		{
			return m_bStateActed;
		}

		//Check if the specified state is acted
		public void CheckStateRaw(MenuToturialStart tutorMain)
		{
			// Guards against firing twice; once acted, the condition is never checked again.
			if (!m_bStateActed)
			{
				bool actable = CheckState(tutorMain);

				if (actable)
				{
					for (int i = 0; i < m_eventAtoms.Count; ++i)
					{
						m_eventAtoms[i].OnEventAct(tutorMain);
					}

					m_bStateActed = true;

					if (m_bLinkNextState)
					{
						tutorMain.GotoNextState();
					}
				}
			}
		}

		public virtual bool CheckState(MenuToturialStart tutorMain)
		{
			// The base condition is never true, so a plain TutorState never fires.
			return false;
		}
	}

	//Event handler , 1 module per function, provide atomic action for Tut state
	public class EventAtom
	{
		public EventAtom()
		{
		}

		public virtual void OnEventAct(MenuToturialStart tutorMain)
		{
		}
	}

	//Updater, modules derived from Updater which are always on within a range of states
	public class AtomUpdater
	{
		public enum EType
		{
			EAT_None = -1,
			EAT_ManyManyCar,
		};
		public EType m_eType = EType.EAT_None;

		//Factory
		public static AtomUpdater Create(EType eType)
		{
			AtomUpdater ret = null;
			switch (eType)
			{
			case EType.EAT_ManyManyCar:
				ret = new ManyManyCarUd();
				break;
			default:
				break;
			}

			return ret;
		}

		public virtual void Update(MenuToturialStart tutorMain)
		{
		}
	}
#endregion

#region Updater Imp
	public class ManyManyCarUd : AtomUpdater
	{
		bool m_bManyCarOn = false;
		ssNPCVehicleManager _npcMgr = null;
		float lastNPCPos = 0;
		float lastTileZ = 0;
		Vector3 lastNPCWorldPos;

		public ManyManyCarUd()
		{
			m_eType = EType.EAT_ManyManyCar;
		}

		ssNPCVehicleManager npcMgr
		{
			get
			{
				if (_npcMgr == null)
				{
					_npcMgr = ssNPCVehicleManager.Instance;
				}
				return _npcMgr;
			}
		}

		public override void Update(MenuToturialStart tutorMain)
		{
			if (m_bManyCarOn)
			{
				npcMgr.UpdateBoostNPC(ref lastNPCPos, ref lastTileZ, ssPlayerVehicle.Instance, ref lastNPCWorldPos);
			}
		}

		public void SetManyManyCarOn(bool bManyCarOn)
		{
			if (bManyCarOn)
			{
				// Both trackers start at the player's current z, so NPC spawning is measured from
				// where the effect was turned on.
				lastTileZ = lastNPCPos = ssPlayerVehicle.Instance.Position.z;
			}
			m_bManyCarOn = bManyCarOn;
		}
	}
#endregion

#region Event Imp
	public class ManyManyCar : EventAtom
	{
		bool m_bManyCarOn = false;

		public ManyManyCar(MenuToturialStart tutorMain, bool bManyCarOn)
		{
			m_bManyCarOn = bManyCarOn;

			// Registers the updater when the state list is built, before the event acts;
			// OnEventAct then looks it up and does nothing if the lookup gives null.
			tutorMain.PushTutAtomUpdaterRaw(AtomUpdater.EType.EAT_ManyManyCar);
		}
		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			ManyManyCarUd manyCarUd = tutorMain.GetTutAtomUpdater(AtomUpdater.EType.EAT_ManyManyCar) as ManyManyCarUd;
			if (manyCarUd != null)
			{
				manyCarUd.SetManyManyCarOn(m_bManyCarOn);
			}
		}
	}

	public class GoCenter : EventAtom
	{
		public GoCenter()
		{
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			ssPlayerVehicle.Instance.EnableInput = false;
			ssPlayerVehicle.Instance.Turn2ChannelNoShake(0);
		}
	}

	public class StartBtnProc : EventAtom
	{
		public StartBtnProc()
		{
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			tutorMain.StartNotifyBtnProc();
		}
	}

	public class InputKey : EventAtom
	{
		public enum EParaType
		{
			EIT_ForbidAll = 0,
			EIT_Notify
		};
		EParaType m_eParaType = EParaType.EIT_ForbidAll;
		int m_iPara = 0;
		/// <summary>
		/// iPara is cast to ETutCtrlBtn for EIT_Notify and ignored for EIT_ForbidAll.
		/// </summary>
		public InputKey(EParaType eParaType, int iPara = 0)
		{
			m_eParaType = eParaType;
			m_iPara = iPara;
		}
		
		public static void PresentAllBtn(MenuToturialStart tutorMain)
		{
			tutorMain.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left);
			tutorMain.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right);
			tutorMain.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump);
		}

		/// <summary>
		/// NormAllBtn0 leaves jump hidden; NormAllBtn1 enables all three buttons.
		/// </summary>
		public static void NormAllBtn0(MenuToturialStart tutorMain)
		{
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left, MenuToturialStart.ETutBtnState.ETS_Normal);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right, MenuToturialStart.ETutBtnState.ETS_Normal);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump, MenuToturialStart.ETutBtnState.ETS_Hide);

			PresentAllBtn(tutorMain);
		}
		
		public static void NormAllBtn1(MenuToturialStart tutorMain)
		{
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left, MenuToturialStart.ETutBtnState.ETS_Normal);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right, MenuToturialStart.ETutBtnState.ETS_Normal);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump, MenuToturialStart.ETutBtnState.ETS_Normal);

			PresentAllBtn(tutorMain);
		}

		public static void ForbidAllBtn(MenuToturialStart tutorMain)
		{
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left, MenuToturialStart.ETutBtnState.ETS_Forbid);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right, MenuToturialStart.ETutBtnState.ETS_Forbid);
			tutorMain.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump, MenuToturialStart.ETutBtnState.ETS_Hide);

			PresentAllBtn(tutorMain);
		}

		public static void NotifyClick(MenuToturialStart tutorMain, MenuToturialStart.ETutCtrlBtn notifyInput)
		{
#region Forbid input logic
			// Every button is forbidden first, so the chosen one ends as the only button in the
			// notify-click state.
			ForbidAllBtn(tutorMain);
#endregion
			tutorMain.SetBtnState(notifyInput, MenuToturialStart.ETutBtnState.ETS_NotifyClk);
			tutorMain.PresentBtnState(notifyInput);
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			switch (m_eParaType)
			{
			case EParaType.EIT_ForbidAll:
				ForbidAllBtn(tutorMain);
				break;
			case EParaType.EIT_Notify:
				NotifyClick(tutorMain, (MenuToturialStart.ETutCtrlBtn)m_iPara);
				break;
			default:
				break;
			}
		}
	}

	public class Pause : EventAtom
	{
		bool m_bPause = true;
		public Pause(bool bPause)
		{
			m_bPause = bPause;
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			// Pauses by writing the flag into the game world's game-over field; false clears it.
			ssGameWorld.Instance.IsGameOver = m_bPause;
		}
	}

	public class ShowDlg : EventAtom
	{
		int m_iPanelIndex = -1;
		public ShowDlg(int iPanelIndex)
		{
			m_iPanelIndex = iPanelIndex;
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			SimpMonoSingleton<TutorPanelProc>.Instance.OnPanelShow(m_iPanelIndex);
		}
	}
#endregion

#region State Imp
	public class GasDet : TutorState
	{
		public GasDet(EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			// Fires at zero or negative gas.
			if (ssPlayerVehicle.Instance.Gas <= 0f)
			{
				return true;
			}
			return false;
		}
	}

	public class BtnProcEndDet : TutorState
	{
		public BtnProcEndDet(EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			if (!tutorMain.IsNotifyBtnProcing())
			{
				return true;
			}
			return false;
		}
	}

	public class CarDist : TutorState
	{
		int m_iCarIndex = -1;
		float m_fDist = -1f;
		public CarDist(int iCarIndex, float fDist, EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
			m_iCarIndex = iCarIndex;
			m_fDist = fDist;
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			GameObject npcCar = tutorMain.GetNpcCar(m_iCarIndex);
			// A missing car keeps this huge gap, so the state fails unless m_fDist is at least as
			// large. With the car at z 130 and the player at 100 the gap is 30, so CarDist(i, 40)
			// fires. A car behind the player gives a negative gap.
			float zDist = 999999f;
			if ((bool)npcCar)
			{
				zDist = npcCar.GetComponent<ssNPCVehicle>().Position.z - ssPlayerVehicle.Instance.Position.z;
			}
			if (zDist <= m_fDist)
			{
				return true;
			}
			return false;
		}
	}

	public class DlgOver : TutorState
	{
		public DlgOver(EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			if (SimpMonoSingleton<TutorPanelProc>.Instance.GetCurDlgIndex() < 0)
			{
				return true;
			}
			return false;
		}
	}

	public class DelayTime : TutorState
	{
		float m_fStartTime = -1f;
		float m_fDelay = -1f;
		public DelayTime(float fDelay, EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
			m_fDelay = fDelay;
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			float curTime = Time.time;
			// The start time is taken at the first check, not at construction, so the delay counts
			// from when the state is first polled. With delay 2 and a first poll at 10 s, it fires
			// on the first check after 12 s, since the test is strictly greater.
			if (m_fStartTime < 0f)
			{
				m_fStartTime = curTime;
			}
			if (curTime - m_fStartTime > m_fDelay)
			{
				return true;
			}
			return false;
		}
	}

	public class TrackDet : TutorState
	{
		int m_iTrackIndex = -1;
		public TrackDet(int iTrackIndex, EventAtom event0 = null, EventAtom event1 = null, EventAtom event2 = null)
			: base(event0, event1, event2)
		{
			m_iTrackIndex = iTrackIndex;
		}
		public override bool CheckState(MenuToturialStart tutorMain)
		{
			// Stays 0 when the track manager or player is missing, so TrackDet(0) can fire then.
			int iIndex = 0;
			ssTrackManager trackMgr = ssTrackManager.Instance;
			ssPlayerVehicle player = ssPlayerVehicle.Instance;
			if (trackMgr && player)
			{
				GameObject curTile = trackMgr.GetTileByZ(player.Position.z);
				ssTrackTilePool curTileCom = curTile.GetComponent<ssTrackTilePool>();
				iIndex = curTileCom.Index;
			}
			if (iIndex == m_iTrackIndex)
			{
				return true;
			}
			return false;
		}
	}
#endregion
}
