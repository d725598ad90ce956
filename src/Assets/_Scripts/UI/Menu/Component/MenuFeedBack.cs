/*
 * Drives the feedback menu, whose buttons open localized web links, a collapsible panel of mail
 * categories, and a free-text message box sent through SystemUtil. RebuildWidget puts the
 * localized tip text into the input label and keeps it as DefaultMsg, which OnSubMsg later uses to
 * reject an untouched box. Two static helpers relate to label text width, and CalcVCFontWidth
 * measures it from the font's glyphs.
 */
using UnityEngine;

//--------------
// MenuFeedBack
public class MenuFeedBack : MenuComponent<MenuFeedBack>
{
    public GameObject m_ButtonReportIssue;
    public GameObject m_PanelMailFeedback;
    public UISprite   m_SpriteArrowUp;
    public UISprite   m_SpriteArrowDown;

    public UILabel InputMsgLabel;
    private string DefaultMsg;

	//------------
	// MonoBehaviour
	protected override void AfterVisible() 
	{
		// Each time the menu becomes visible, the mail panel starts collapsed with the up arrow
		// showing.
		m_PanelMailFeedback.SetActiveRecursively(false);
		m_SpriteArrowUp.enabled = true;
		m_SpriteArrowDown.enabled = false;
	}

    public void OnWebHome()
    {
        string url = Localization.instance.Get("FeedBack_UrlHome");
		Application.OpenURL(url);
    }

    public void OnWebFacebook()
    {
        string url = "";
        // Uses the app link when the Facebook app is installed, otherwise the web link.
        if (SystemUtil.IsFacebookAppInstalled())
        {
            url = Localization.instance.Get("FeedBack_UrlFacebookApp");
        }
        else
        {
            url = Localization.instance.Get("FeedBack_UrlFacebook");
        }
		Application.OpenURL(url);
    }

    void OnUserProtocol()
    {
        string url = Localization.instance.Get("UserProtocol");
        Application.OpenURL(url);
    }

    void OnSubMsg()
    {
        string inputString = InputMsgLabel.text;
        // Rejects null, empty and whitespace-only input as well as the unchanged tip text; all of
        // these fall through to the empty-message popup.
        if (!string.IsNullOrEmpty(inputString) && inputString != DefaultMsg)
        {
            if (inputString.Trim().Length > 0)
            {
                OnSubmitMessage(inputString);
                return;
            }
        }

        string msg = Localization.instance.Get("FeedBack_SendEmptyTips");
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, msg);
    }

    private void OnSubmitMessage(string inputString)
    {
        SystemUtil.SendFeedback(inputString);

        // The menu is left before the confirmation popup is created.
        MenuGo_OnBack();
        string gameMsg = Localization.instance.Get("FeedBack_SendOKTips");
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, gameMsg);
    }

    public override void RebuildWidget()
    {
        DefaultMsg = Localization.instance.Get("FeedBack_Tips");
        InputMsgLabel.text = DefaultMsg;
        InputMsgLabel.color = new Color(1, 1, 1, 1);
    }

	public void OnReportIssue()
	{
		// Toggles the mail panel; the arrows are an inverse pair, with the down arrow shown while
		// the panel is open.
		bool flag = !m_PanelMailFeedback.active;
		m_PanelMailFeedback.SetActiveRecursively(flag);
		m_SpriteArrowUp.enabled = !flag;
		m_SpriteArrowDown.enabled = flag;
	}
	
	public void SendPurchaseIssueMail()
	{
		this.SendEmailFeedback("Purchase Issue");
	}
	
	public void SendPerformanceIssueMail()
	{
		this.SendEmailFeedback("Performance Issue");
	}
	
	public void SendOtherIssueMail()
	{
		this.SendEmailFeedback("Other Issue");
	}
	
	private void SendEmailFeedback(string category)
	{
		SystemUtil.SendEmailFeedback(category);
	}
	
	public static float FontWidthToUnityWidth()
	{
		return 1.785f;
	}
	
	/// <summary>
	/// Sums, for each character, the font's horizontal spacing plus either a matched symbol's width
	/// or the glyph's AdvanceX; a character with neither adds only the spacing. E.g. spacing 1 with
	/// advances 10 and 12 gives 1+10 + 1+12 = 24.
	/// </summary>
	public static int CalcVCFontWidth(UILabel uiLabel)
	{
		int stringWidth = 0;
		string text = uiLabel.text;
		UIFont uiFont = uiLabel.font;
		for (int i=0; i<text.Length; i++)
		{
			char ch = text[i];
			
			BMSymbol symbol = (uiLabel.supportEncoding && uiLabel.symbolStyle != NGUIText.SymbolStyle.None) ? uiFont.vcFont.MatchSymbol(text, i, text.Length) : null;

			VCGlyph vcglyph = null;
			int x = uiFont.horizontalSpacing;
			if (symbol != null)
			{
				x += symbol.width;
			}
			else if ((vcglyph = uiFont.vcFont.GetGlyph(ch)) != null)
			{
				// The sum is cast to int after adding AdvanceX, so a fractional advance is
				// truncated for each character.
				x = (int)(x + vcglyph.AdvanceX);
			}
			
			stringWidth += x;
		}
		return stringWidth;
	}
}
