/*
 * Builds the help overlay on Start, but only when the stored HelpFinished flag is 0. It
 * instantiates the help root, adds one hidden HelpItem prefab for each configured name whose own
 * PlayerPrefs flag is 0, and passes the count to HelpRoot. When HelpFinished is missing or
 * non-zero, helpRootCom stays null, so HelpRootCom and rootTrans return null and callers skip
 * help. ResetHelp rewrites these flags, which takes effect the next time Start runs.
 */
using UnityEngine;

public class ssHelpManager : MonoBehaviour 
{
    public HelpCfg helpCfg; 
    Transform thisTrans;
    public GameObject helpRootTemplate;
    GameObject helpRoot;
    HelpRoot helpRootCom;
    /// <summary>
    /// Number of help item prefabs created; it stays 0 in tutorial mode.
    /// </summary>
    int helpCount = 0;
    public bool ignoreHelp = true;

    public static ssHelpManager Instance
    {
        get
        {
            return ssGameWorld.Instance.HelpMgr;
        }
    }

    /// <summary>
    /// Null when no manager exists or help is not running; BufferToHelp checks this before pausing
    /// for a prompt.
    /// </summary>
    public static HelpRoot HelpRootCom
    {
        get
        {
            if (Instance)
            {
                return Instance.helpRootCom;
            }
            return null;        
        }
    }

    public Transform rootTrans()
    {
        if (helpRootCom != null)
        {
            return helpRootCom.transform;
        }
        return null;
    }
	// Use this for initialization
	void Start () 
	{                                
        if (PlayerPrefs.HasKey("HelpFinished"))
        {
            if (PlayerPrefs.GetInt("HelpFinished") == 0)
            {
                helpRoot = Instantiate(helpRootTemplate, Vector3.zero, Quaternion.identity) as GameObject;
                helpRoot.name = "HelpRoot";
                helpRoot.layer = 8;
                thisTrans = transform;
                // In tutorial mode the root is still created but holds no items, and HelpFinished
                // is left unchanged.
                if (!ssGame.bTutorial)  //教程阶段就不创建HelpItem了
                {
                    CreatHelpItem();
                }
                

                helpRootCom = helpRoot.GetComponent<HelpRoot>();
                // HelpRoot receives the count only after all items have been added.
                helpRootCom.HelpCount = helpCount;
             }
            else
            {
                helpRootCom = null;
            }
        }
        else
        {
            helpRootCom = null;
        }
	}

    void CreatHelpItem()
    {
        string itemName;
        int helpNameSize = helpCfg.helpNames.Length;
        for (int i = 0; i < helpNameSize; ++i)
        {
            itemName = helpCfg.helpNames[i];
            // A name with no stored key is skipped, just like one set to 1.
            if (PlayerPrefs.HasKey(itemName))
            {
                if(PlayerPrefs.GetInt(itemName) == 0)
                {
                    // The prefab path is UI/HelpItem/ followed by the name, so each configured
                    // name must match a prefab under Resources; the clone is then renamed to that
                    // name.
                    GameObject obj = Instantiate(Resources.Load("UI/HelpItem/"+itemName), Vector3.zero, thisTrans.rotation) as GameObject;
                    obj.transform.parent = helpRoot.transform;
                    obj.SetActiveRecursively(false);
                    obj.name = itemName;  
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);              
                    obj.transform.localPosition = new Vector3(0f, 0f, -10f);
                    helpCount++;
                }
            }
        }
        // With no pending items, help is marked finished, so later runs skip creating the root.
        if (helpCount == 0)
        {
            PlayerPrefs.SetInt("HelpFinished", 1);
        }
    }

    public void ResetHelp(bool resetHelp)
    {
        // true writes 1 to every key below. false writes 0 to HelpFinished and to the other keys
        // that take num, re-enabling only those prompts, while the remaining keys are still set to
        // 1.
        int num = 1;
        if(resetHelp)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        PlayerPrefs.SetInt("HelpFinished", num);
        PlayerPrefs.SetInt("LeftButton", 1);
        PlayerPrefs.SetInt("RightButton", 1);
        PlayerPrefs.SetInt("ChangeView", num);
        PlayerPrefs.SetInt("EST_PASS", 1);
        PlayerPrefs.SetInt("EST_CHA", num);

        PlayerPrefs.SetInt("EST_SIDEDESTROY", 1);
        PlayerPrefs.SetInt("EST_GETCOIN", 1);
        PlayerPrefs.SetInt("EBT_DRIFT", 1);
        PlayerPrefs.SetInt("EBT_SPECIAL_MINIBOOST", 1);
        PlayerPrefs.SetInt("NoJump", 1);

        PlayerPrefs.SetInt("EBT_BIGBOOST", 1);
        PlayerPrefs.SetInt("EBT_ANTICOLLISION", 1);
        PlayerPrefs.SetInt("EBT_MAGNITUDE", 1);
        PlayerPrefs.SetInt("EBT_GHOST", 1);
        PlayerPrefs.SetInt("EBT_LAND_MINIBOOST", 1);

        PlayerPrefs.SetInt("EST_TOPDESTROY", 1);
        PlayerPrefs.SetInt("GetMissile", 1);
        PlayerPrefs.SetInt("EST_GASSTATION", num);
        PlayerPrefs.SetInt("EAT_CAPTURE", num);
        PlayerPrefs.SetInt("GameEnd", num);
        PlayerPrefs.SetInt("GasRemind", num);

    }
}
