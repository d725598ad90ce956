/*
 * Daily login-award panel. OnShowLoginAward stores the server's login-task data, marks each day
 * slot as claimed, today's or waiting, and sets the title for red VIP players with their extra
 * gold. OnReceiveAward must come after it, because it reads that stored data to write the new
 * value into the player field that matches the award type, then destroys the panel.
 */
using UnityEngine;
using Protocol;

public class MenuLoginTask : MenuComponent<MenuLoginTask>
{
    
    public DailyAwardItem[] Award;
    public UIButton receiveBtn;
    public GameObject m_FlyAnim;
    public GameObject m_RedVipTitle;
    public GameObject m_TitleText;
    public GameObject m_BottomNormal;
    public GameObject m_BottomVIP;
    
    Protocol.CSResGetAccLoginTaskInfoPara paraAward;
    
    public override void RebuildWidget()
    {
        m_BottomVIP.SetActiveRecursively(false);
        m_BottomNormal.SetActiveRecursively(true);
    }
    void SetAward()
    {
        int items = Award.Length;
        DailyAwardStatus dayStatus = DailyAwardStatus.EDAS_ACCEPTED;
        // Slots beyond bDayNum keep their previous state. With bCurAwardIdx 2, days 0 and 1 are
        // claimed, day 2 is today's and day 3 onward are waiting.
        for(int i = 0; i < Mathf.Min(items,paraAward.bDayNum); ++i)
        {
            if(i < paraAward.bCurAwardIdx)
            {
                dayStatus = DailyAwardStatus.EDAS_ACCEPTED;
            }
            else if(i == paraAward.bCurAwardIdx)
            {
                dayStatus = DailyAwardStatus.EDAS_TODAY_ACCEPT;
            }
            else
            {
                dayStatus = DailyAwardStatus.EDAS_WAIT_ACCEPTED;
            }
            
            Award[i].SetAwardStatus(dayStatus, paraAward.astDayAward[i]);
        }
		
    }
    public void OnShowLoginAward(Protocol.CSResGetAccLoginTaskInfoPara para)
    {
        this.Visable(true);
        paraAward = para;
        this.SetAward();
        if(ssVipData.IsRedVip())
        {
            m_RedVipTitle.SetActiveRecursively(true);
            // The red VIP line sits in the title area, so the title moves 50 units left of its
            // normal position.
            m_TitleText.transform.localPosition = new Vector3(-52 ,267, -3);
            int extraGold = paraAward.bQQVipGlodAward;
            string tit = string.Format(Localization.instance.Get("RedVip_LoginTaskTit"),extraGold);
            m_RedVipTitle.transform.FindChild("showStr").GetComponent<UILabel>().text = tit;
        }
        else
        {
            m_RedVipTitle.SetActiveRecursively(false);
            m_TitleText.transform.localPosition = new Vector3(-2 ,267, -3); 
        }
    }
    
    void OnReceiveAward()
    {
        ssPlayerInfo.Instance.FinishCurrentTask();
        
        ENMAWARDCONTENTTYPE type = (ENMAWARDCONTENTTYPE)paraAward.stAward.bContentType;//领取类型
			
		if(type == ENMAWARDCONTENTTYPE.EACT_GOLD)
		{
                // dwCurTotalValue is assigned, not added, and the money display scrolls to the new
                // gold value.
                ssPlayerInfo.Gold = (int)paraAward.dwCurTotalValue;
                MenuTopNav.Instance.ScrollMoney(ssPlayerInfo.Gold);
		}
		if(type == ENMAWARDCONTENTTYPE.EACT_TROPHY)
		{
				
		}
		if(type == ENMAWARDCONTENTTYPE.EACT_TIRE)
		{
				ssPlayerInfo.Tire = (int)paraAward.dwCurTotalValue;
				MenuTopNav.Refresh();
		}
		if(type == ENMAWARDCONTENTTYPE.EACT_EXP)
		{
				ssPlayerInfo.Exp = paraAward.dwCurTotalValue;
		}
		if(type == ENMAWARDCONTENTTYPE.EACT_ITEM)
		{
				ssMailData.AddAwardToMe(paraAward.stAward);
		}
        // Destruction waits 0.2 s, so the button is disabled to block a second claim in that
        // window.
        ssUtil.SafeDestroy(gameObject,0.2f); 
        receiveBtn.isEnabled = false; 
    }
}
