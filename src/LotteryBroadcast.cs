/*
 * Shows queued broadcast text on one scrolling label, one message at a time. PushMsg enqueues a
 * message with a repeat count. Each run resets the label to its start position, and Update moves
 * it left every frame. After m_fInvokeTime seconds the run ends, and the same message repeats or
 * the next queued one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotteryBroadcast : SimpMonoSingleton<LotteryBroadcast>
{
    class BroadcastMsg
    {
        public int m_iLoop;
        public string m_strMsg;
    }

    private Queue<BroadcastMsg> m_MsgQueue = new Queue<BroadcastMsg>();
    private BroadcastMsg m_curBroadcastMsg = null;

    public UILabel m_labMove;
    public Vector3 mScrllSpeed = new Vector3(70, 0, 0);
    public Vector3 m_labInitPos = new Vector3(370, 7, -3);
    public float m_fInvokeTime = 7; // 7s
    /// <summary>
    /// -1 while no run is being timed; otherwise the Time.time at which the current run started.
    /// </summary>
    private float m_fMsgRunStartTime = -1;

    void Awake()
    {
        SetStPointer(this);
    }

    void OnDestroy()
    {
        SetStPointer(null);
        ClearMsg();
    }
    
    public void PushMsg(int iLoop, string strMsg)
    {
        BroadcastMsg newMsg = new BroadcastMsg();
        newMsg.m_iLoop = iLoop;
        newMsg.m_strMsg = strMsg;
        m_MsgQueue.Enqueue(newMsg);
        _CheckMsgQueue();
    }

    public void ClearMsg()
    {
        m_MsgQueue.Clear();
    }
    
    private void _CheckMsgQueue()
    {
        if (m_MsgQueue.Count > 0 && m_curBroadcastMsg == null)
        {
            m_curBroadcastMsg = m_MsgQueue.Dequeue();
            _CheckCurMsg();
        }
    }

    private void _CheckCurMsg()
    {
        // Each run uses up one loop, so a message pushed with 0 or fewer loops is dropped without
        // being shown. Example: loop 2 shows the text twice, about 14 s at the default time.
        if (m_curBroadcastMsg.m_iLoop > 0)
        {
            m_curBroadcastMsg.m_iLoop--;
            _OnSingleMsgRun(m_curBroadcastMsg.m_strMsg);
        }
        else
        {
            m_curBroadcastMsg = null;
            _CheckMsgQueue();
        }
    }

    void _OnSingleMsgRun(string strMsg)
    {
        m_labMove.text = strMsg;
        m_labMove.transform.localPosition = m_labInitPos;
        m_fMsgRunStartTime = Time.time;
    }

    void _OnSingleMsgRunEnd()
    {
        _CheckCurMsg();
    }

    void Update()
    {
        if (m_fMsgRunStartTime > 0)
        {
            if (Time.time - m_fMsgRunStartTime > m_fInvokeTime)
            {
                m_fMsgRunStartTime = -1;
                _OnSingleMsgRunEnd();
            }
        }

        // The label keeps scrolling even when no message is running.
        m_labMove.transform.localPosition -= mScrllSpeed * Time.deltaTime;
    }
}
