/*
 * Plays the card animation for a lottery draw result. StartShowResItems starts a coroutine that
 * flips all cards to their backs and gathers them at the centre while the menu plays its draw
 * effect. It then hides cards beyond the award count, and either returns the cards to their grid
 * places or spreads the winners around the centre. A final flip reveals each award, with the n-th
 * card in the dictionary's value enumeration receiving the n-th award. Flip phases wait on
 * m_bFlipInOver, which tween callbacks set and the coroutine clears.
 */
using System.Collections;
using System.Collections.Generic;
using Protocol;
using System;
using UnityEngine;

public class LotteryFlipProc : SimpMonoSingleton<LotteryFlipProc>
{
    // 抽奖奖项固定位置 - 5
    public int m_iFixPosAwardNum = 5;

    /// <summary>
    /// Set by the first flip-in tween to finish. All flip tweens share one duration, so the
    /// coroutine treats this as the whole flip being done.
    /// </summary>
    private bool m_bFlipInOver = false;
    public Vector3 m_vecCenterPos;
    public float m_fLotteryWidth;
    public GameObject m_objClipPanel;

    void Awake()
    {
        SetStPointer(this);
    }

    void OnDestroy()
    {
        SetStPointer(null);
    }

    public void StartShowResItems(Dictionary<int, GameObject> lotteryList, CSResDrawLotteryPara resDrawLotteryPara)
    {
        StartCoroutine(XCPlayLotteryItemsEff(lotteryList, resDrawLotteryPara));
    }

    void OnFlipInFinished(UITweener tween)
    {
        m_bFlipInOver = true;
    }

    /// <summary>
    /// 翻Items到背面
    /// </summary>
    /// <param name="lotteryList"></param>
    void FlipCardsIn(Dictionary<int, GameObject> lotteryList)
    {
        GameObject obj;
        foreach (var item in lotteryList.Values)
        {
            obj = item as GameObject;
            // Squeezing x to 0 over 0.1 s turns the card edge-on, the midpoint of a flip.
            TweenScale tween = TweenScale.Begin(obj, 0.1f, new Vector3(0f, 1f, 1f));
            tween.onFinished = OnFlipInFinished;
        }
    }

    void FlipCardsOut_Back(Dictionary<int, GameObject> lotteryList)
    {
        GameObject obj;
        ItemLotteryData llData;

        foreach (var item in lotteryList.Values)
        {
            obj = item;
            llData = obj.GetComponent<ItemLotteryData>();
            // The back face is set while the card is edge-on, and then the card is scaled back to
            // full width.
            llData.ShowItemBack();

            TweenScale.Begin(obj, 0.1f, new Vector3(1f, 1f, 1f));
        }
    }

    void FlipCardsOut_ShowResult(Dictionary<int, GameObject> lotteryList, CSResDrawLotteryPara resDrawLotteryPara)
    {
        GameObject obj;
        ItemLotteryData llData;
        int iCurIndex = 0;
        int iAwardNum = resDrawLotteryPara.bAwardNum;

        foreach (var item in lotteryList.Values)
        {
            // Cards within the award count get their award and are turned face-out; the rest are
            // hidden. astAwardInfo must hold at least bAwardNum entries.
            if (iCurIndex < iAwardNum)
            {
                AwardInfo awardInfo = resDrawLotteryPara.astAwardInfo[iCurIndex];
                obj = item as GameObject;
                llData = obj.GetComponent<ItemLotteryData>();
                llData.ShowItemFront();
                llData.FillAwardResultItem(awardInfo);

                TweenScale.Begin(obj, 0.1f, new Vector3(1f, 1f, 1f));
            }
            else
            {
                obj = item as GameObject;
                obj.SetActiveRecursively(false);
            }
            iCurIndex++;
        }
    }

    void AllGoto(Dictionary<int, GameObject> lotteryList, Vector3 willGoPos)
    {
        GameObject obj;
        ItemLotteryData llData;
        foreach (var item in lotteryList.Values)
        {
            obj = item as GameObject;
            llData = obj.GetComponent<ItemLotteryData>();
            // The current position is kept so AllGoBack can return the card there.
            llData.m_storedPos = obj.transform.localPosition;

            // All cards move to one point. Example: centre x 0 with width 100 moves every card to
            // x -50.
            TweenPosition tween = TweenPosition.Begin(obj, 0.3f, willGoPos);
            tween.method = UITweener.Method.EaseInOut;
        }
    }

    void AllGoBack(Dictionary<int, GameObject> lotteryList)
    {
        GameObject obj;
        ItemLotteryData llData;
        foreach (var item in lotteryList.Values)
        {
            obj = item as GameObject;
            llData = obj.GetComponent<ItemLotteryData>();
            Vector3 willGoPos = llData.m_storedPos;
            TweenPosition tween = TweenPosition.Begin(obj, 0.3f, willGoPos);
            tween.method = UITweener.Method.EaseInOut;
        }
    }

    void AllGoAroundCenter(Dictionary<int, GameObject> lotteryList, int iResultNum)
    {
        GameObject obj;
        int midIndex = 0;
        Vector3 vecMidDrawPos = m_vecCenterPos;
        // 抽奖结果的[a ... b] 以宽度和中点定X
        vecMidDrawPos.x -= m_fLotteryWidth * iResultNum * 0.5f;

        foreach (var item in lotteryList.Values)
        {
            if (midIndex < iResultNum)
            {
                obj = item;
                Vector3 midResultPos = vecMidDrawPos;
                midResultPos.x += m_fLotteryWidth * midIndex;
                TweenPosition tween = TweenPosition.Begin(obj, 0.3f, midResultPos);
                tween.method = UITweener.Method.EaseInOut;
            }
            // The index advances for every card, so only the first iResultNum cards move.
            midIndex++;
        }
    }

    /// <summary>
    /// 把剩余的抽奖模块隐藏
    /// </summary>
    /// <param name="lotteryList"></param>
    /// <param name="resDrawLotteryPara"></param>
    void HideRearNoUse(Dictionary<int, GameObject> lotteryList, CSResDrawLotteryPara resDrawLotteryPara)
    {
        GameObject obj;
        int iCurIndex = 0;
        int iAwardNum = resDrawLotteryPara.bAwardNum;

        foreach (var item in lotteryList.Values)
        {
            // 后面需要隐藏掉的
            if (iCurIndex >= iAwardNum)
            {
                obj = item as GameObject;
                obj.SetActiveRecursively(false);
            }
            iCurIndex++;
        }
    }

    private IEnumerator XCPlayLotteryItemsEff(Dictionary<int, GameObject> lotteryList, CSResDrawLotteryPara resDrawLotteryPara)
    {
        GetComponent<ClipPanelInitPos>().SetClipPanelInit();
        MenuComponent<MenuLottery>.Instance.CheckDragTips(-1);

        FlipCardsIn(lotteryList);
        // Waits frame by frame until a flip-in tween reports completion, then clears the flag for
        // the next flip.
        while (!m_bFlipInOver)
            yield return 0;
        m_bFlipInOver = false;

        FlipCardsOut_Back(lotteryList);
        yield return new WaitForSeconds(0.2f);

        Vector3 willGoPos = m_vecCenterPos;
        willGoPos.x -= m_fLotteryWidth * 0.5f;

        AllGoto(lotteryList, willGoPos);

        int iLotteryResultNum = resDrawLotteryPara.bAwardNum;
        // More awards than cards cannot be shown. The coroutine raises an error popup and then
        // waits forever without finishing.
        if (iLotteryResultNum > lotteryList.Count)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, "Error:iLotteryResultNum > lotteryList.Count");
            while (true) yield return 0;
        }

        yield return new WaitForSeconds(0.2f);
        // The cards stay gathered while the draw effect plays for 1.2 s.
        MenuComponent<MenuLottery>.Instance.PlayDrawEff(true);
        yield return new WaitForSeconds(1.2f);
        MenuComponent<MenuLottery>.Instance.PlayDrawEff(false);

        HideRearNoUse(lotteryList, resDrawLotteryPara);

        // With fewer than m_iFixPosAwardNum awards, the cards are re-centred and item movement is
        // switched off in the menu.
        if (resDrawLotteryPara.bAwardNum >= m_iFixPosAwardNum)
        {
            AllGoBack(lotteryList);
        }
        else
        {
            AllGoAroundCenter(lotteryList, resDrawLotteryPara.bAwardNum);
            // 说明是等于 1 的情况会缩放会太小，超出了队列Panel边界，无法显示
            MenuComponent<MenuLottery>.Instance.ForbidMoveItems(true);
        }

        yield return new WaitForSeconds(0.5f);

        CSResGetLotteryInfoPara validLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = MenuLottery.ms_iSelLotteryInfoIndex;
        LotteryInfo needShowLotteryInfo = validLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];
        // The after-draw panel state is set for every lottery type except the friends lottery.
        if (needShowLotteryInfo.bType != (byte)ENM_LOTTERY_TYPE.ELT_FRIEDNS_LOTTERY)
        {
            MenuComponent<MenuLottery>.Instance.SwitchLotteryPanelState(MenuLottery.ELotteryPanelState.ELS_AfterDraw);
        }

        FlipCardsIn(lotteryList);
        while (!m_bFlipInOver)
            yield return 0;
        m_bFlipInOver = false;

        FlipCardsOut_ShowResult(lotteryList, resDrawLotteryPara);
        MenuComponent<MenuLottery>.Instance.CheckDragTips(resDrawLotteryPara.bAwardNum);
        // The menu is told the result is shown once the final flip-out tweens have started.
        MenuComponent<MenuLottery>.Instance.OnEndShowResult();
    }
}
