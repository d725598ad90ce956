/*
 * Shows queued text messages one at a time on a label that scrolls to the left, repeating each
 * message for a set number of passes before taking the next. SetMessage enqueues a message and
 * reactivates the object. Outside game mode, Update dequeues a message when none is current, sets
 * the label text, works out the end position from the label width and resets the label to its
 * start. Every frame the label moves left at 100 units per second; once it passes the end X,
 * ResetMsgPosition either restarts the pass or drops the message. SetVisibleState hides the object
 * and remembers whether it was active, so that showing it again can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewBroadcast : MonoBehaviour 
{
	protected class MsgInfo
	{
		public int Loop;
		public string Msg;
		
		public MsgInfo(int loop, string msg)
		{
			Loop = loop;
			Msg = msg;
		}
	}
	
	public static ViewBroadcast s_instance;
	
	
	public UILabel BroadcastLabel;
	
	protected bool mPreVisible = false;
	protected bool mVisibleState = true;
	protected Queue<MsgInfo> mMsgQueue = new Queue<MsgInfo>();
	private Vector3 mScrllSpeed;
	private MsgInfo mCurrentMsgInfo = null;
	
	private ssGame mySSGame;
	
	private float m_fEndX;
	public float m_fDisappearX;
	
	public void Awake()
	{
		s_instance = this;
		mScrllSpeed = new Vector3(100, 0, 0);
	}
	
	public static ViewBroadcast Instance
    {
		get { return s_instance; }
	}
	
	private ssGame SSGame
	{
		get
		{
			if(mySSGame == null)
			{
				mySSGame = ssGame.Instance;
			}
			return mySSGame;
		}
	}
	
	public void SetMessage(int loop, string msg)
	{
		mMsgQueue.Enqueue(new MsgInfo(loop, msg));
		
		// While SetVisibleState has hidden the broadcast, the message is still queued but the
		// object stays inactive.
		if(mVisibleState)
		{
		   gameObject.SetActiveRecursively(true);
		}
	}

	public static void SetVisibleState(bool bShow)
	{
		if(s_instance == null)
		{
			return;
		}
		
		s_instance.mVisibleState = bShow;
		if(s_instance.mVisibleState == false)
		{
			// The active state before hiding is recorded, so a later SetVisibleState(true)
			// reactivates the object only if it was showing.
			s_instance.mPreVisible = s_instance.gameObject.active;
			if(s_instance.mPreVisible)
			{
				s_instance.gameObject.SetActiveRecursively(false);
			}
		}
		else if(s_instance.mPreVisible && !s_instance.gameObject.active)
		{
			s_instance.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void ClearMsg()
	{
		mVisibleState = true;
		mMsgQueue.Clear();
		gameObject.SetActiveRecursively(false);
	}
	
	void Update () 
	{
		if (SSGame.InGameMode == false)
		{	
	        if (mCurrentMsgInfo == null)
	        {
		        if (mMsgQueue.Count > 0)
		        {
		            mCurrentMsgInfo = mMsgQueue.Dequeue();
					if (BroadcastLabel != null)
					{
		            	BroadcastLabel.text = mCurrentMsgInfo.Msg;
						
						// 初始化位置
						_CalcEndXPos(ref m_fEndX, BroadcastLabel);
						ResetMsgPosition();
					}
		        }
		        else
		        {
		            gameObject.SetActiveRecursively(false);
		        }
	        }
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
		
		BroadcastLabel.transform.localPosition -= mScrllSpeed * Time.deltaTime;
        if(BroadcastLabel.transform.localPosition.x < m_fEndX 
            && mCurrentMsgInfo != null)
        {
            ResetMsgPosition();
        }
	}
	
	private void _CalcEndXPos(ref float fEndX, UILabel uiLabel)
	{
		float fWidth = MenuFeedBack.CalcVCFontWidth(uiLabel) * MenuFeedBack.FontWidthToUnityWidth();
		// The end X is the disappear X minus the text width, so the label scrolls until its right
		// edge passes m_fDisappearX; a width of 400 with m_fDisappearX of 0 gives -400.
		fEndX = m_fDisappearX - fWidth;
	}
	
	private void ResetMsgPosition()
	{
	    // With Loop 2, the first call places the label and leaves 1, and the end of that pass
	    // restarts it and leaves 0. The end of the second pass clears the message. Loop 0 or less
	    // drops the message without a pass.
	    if (mCurrentMsgInfo.Loop <= 0)
	    {
	        mCurrentMsgInfo = null;
	    }
	    else
	    {
		    BroadcastLabel.transform.localPosition = new Vector3(1100.0f, 5.0f, -2.0f);
	        mCurrentMsgInfo.Loop--;
	    }
	}
  }
