/*
 * Runs the scripted side of the start tutorial as one coroutine launched by StartRout. It switches
 * the camera, enables left and right, and lengthens the character. It then waits for the tutorial
 * menu's state number to pass 3, 7, 14 and 17 in turn, spawning cars, stretching and restoring the
 * combo interval, spawning a truck, and enabling jump. Last, it starts gas consumption. CanUIPause
 * turns true half a second after the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorRoutineProc : SimpMonoSingleton<TutorRoutineProc>
{
#region To adjust
	/// <summary>
	/// Combo interval saved by _SetLongComboCha(true); -1 means nothing is saved, so a restore is
	/// skipped.
	/// </summary>
	float m_fInitComboChaMinInternal = -1f;
	bool m_bCanUIPause = false;
#endregion

#region Monobehaviour methods
	void Awake()
	{
		SetStPointer(this);
	}

	void OnDestroy()
	{
		SetStPointer(null);
	}
#endregion

	public void StartRout()
	{
		StartCoroutine(CoroutineProc());
	}

	public bool CanUIPause()
	{
		return m_bCanUIPause;
	}

	//To adjust
	void _ChangeCamera()
	{
		// Sets camera ID 2 only for the switch, then puts the stored ID back.
		int iSaveCamID = ssGame.MainCameraID;
		ssGame.MainCameraID = 2;
		ssGameWorld.Instance.SwitchMainCamera();
		ssGame.MainCameraID = iSaveCamID;
	}
	void _SetLongCha(bool bLongCha)
	{
		if (bLongCha)
		{
			ssPlayerVehicle.Instance.ScaleCha(new Vector3(1f, 1f, 1.5f));
		}
		else
		{
			// 0.6666667 is 1/1.5, the inverse of the factor used for true.
			ssPlayerVehicle.Instance.ScaleCha(new Vector3(1f, 1f, 0.6666667f));
		}
	}
	void _SetLongComboCha(bool bLongComboCha)
	{
		MiniBoostBuffer MiniBoost = (ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST)) as MiniBoostBuffer;
		if (bLongComboCha)
		{
			m_fInitComboChaMinInternal = MiniBoost.ComboChaMinInternal;
			MiniBoost.ComboChaMinInternal = 100f;
		}
		else if (m_fInitComboChaMinInternal >= 0f)
		{
			MiniBoost.ComboChaMinInternal = m_fInitComboChaMinInternal;
		}
	}

	IEnumerator CoroutineProc()
	{
		MenuToturialStart tutorMain = MenuComponent<MenuToturialStart>.Instance;

		tutorMain.SetTutState(MenuToturialStart.NewTutState.NTS_Gold);
		yield return 0;

		//To adjust
		_ChangeCamera();
		TutState.InputKey.NormAllBtn0(tutorMain);
		yield return new WaitForSeconds(0.5f);
		m_bCanUIPause = true;
		_SetLongCha(true);

		// Each wait yields one frame at a time until the state number is above the threshold, e.g.
		// state 4 ends this loop.
		while (3 >= tutorMain.GetICurTutState())
		{
			yield return 0;
		}

		//To adjust
		tutorMain.GenNormalCar(120f, 0);
		tutorMain.GenNormalCar(150f, 1);
		tutorMain.GenNormalCar(180f, 0);
		tutorMain.GenNormalCar(220f, 1);

		while (7 >= tutorMain.GetICurTutState())
		{
			yield return 0;
		}

		//To adjust
		_SetLongComboCha(true);

		while (14 >= tutorMain.GetICurTutState())
		{
			yield return 0;
		}

		//To adjust
		tutorMain.GenTruck(150f, 0);
		_SetLongComboCha(false);
		_SetLongCha(false);

		while (17 >= tutorMain.GetICurTutState())
		{
			yield return 0;
		}

		//To adjust
		MenuToturialStart.ETutCtrlBtn EFB_Jump = MenuToturialStart.ETutCtrlBtn.EFB_Jump;
		tutorMain.SetBtnState(EFB_Jump, MenuToturialStart.ETutBtnState.ETS_Normal);
		tutorMain.PresentBtnState(EFB_Jump);
		yield return new WaitForSeconds(1.5f);

		TutState.InputKey.NormAllBtn1(tutorMain);

		// Gas starts draining 11.5 s after all three buttons are enabled.
		yield return new WaitForSeconds(11.5f);

		// gas consume start.
		tutorMain.ShowAndStartConsumeGas();
	}

}
