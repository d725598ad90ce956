/*
 * Create destroys any open copy, spawns the menu, shows the trophy count and asks the recharge
 * manager for products; the static reply handler fills the grid of whichever menu is current. Each
 * button is named by its one-based position and sends OnBuyTrophy here, which maps that name back
 * to the product. OnClose keeps the callback before destroying the menu, then runs it.
 */
using UnityEngine;

// 比赛中钻石不够时的充值界面：列出商店的钻石商品，关闭时回调（MenuInGame.BuyOver 继续购买紧急加油）
public class MenuBuyTrophyInGame : MonoBehaviour
{
    public delegate void BuyOverCallback();

    public UILabel m_Trophy;
    public UIGrid m_Grid;

    static MenuBuyTrophyInGame m_Current;
    BuyOverCallback m_BuyOver;
    ProductInfo[] mProductInfoArray;

    public static MenuBuyTrophyInGame Create(BuyOverCallback buyOver)
    {
        ReleaseObject(0f);

        MenuBuyTrophyInGame c = MenuAnnouncement.CreateUIObj("UI/MenuBuyTrophyInGame").GetComponent<MenuBuyTrophyInGame>();
        m_Current = c;
        c.m_BuyOver = buyOver;
        c.m_Trophy.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        RechargeManager.Instance.RequestProductData(OnResponseProductData);
        return c;
    }

    public static void ReleaseObject(float delay)
    {
        if (m_Current != null)
        {
            GameObject.Destroy(m_Current.gameObject, delay);
            m_Current = null;
        }
    }

    static void OnResponseProductData(ProductInfo[] data)
    {
        // A reply that arrives after the menu has closed is dropped, since m_Current is cleared on
        // release.
        if (m_Current == null)
        {
            return;
        }
        m_Current.mProductInfoArray = data;
        for (int i = 0; i < data.Length; i++)
        {
            GameObject go = Instantiate(Resources.Load("UI/ItemBuyDiamond")) as GameObject;
            // E.g. the third product gets the name "3", which OnBuyTrophy turns into index 2 of
            // mProductInfoArray.
            go.name = (i + 1).ToString();
            go.transform.parent = m_Current.m_Grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // Money must be an integer string, as int.Parse throws otherwise.
            go.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(int.Parse(data[i].Money));
            go.transform.Find("LabelQB").GetComponent<UILabel>().text = data[i].Price;
            go.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
        }
        m_Current.m_Grid.Reposition();
    }

    void OnBuyTrophy(GameObject sender)
    {
        int index = int.Parse(sender.name);
        RechargeManager.Instance.BuyProduct(mProductInfoArray[index - 1].ProductId);
    }

    void OnClose()
    {
        BuyOverCallback buyOver = m_BuyOver;
        ReleaseObject(0f);
        if (buyOver != null)
        {
            buyOver();
        }
    }
}
