/*
 * Shows the crown for last week's rank with the vehicle hidden. Three seconds later it removes
 * itself and opens the week result.
 */
using UnityEngine;

public class WeekCrown : MonoBehaviour {

    public UISprite crown;

    public UILabel desc;

    public void Init(int lastRank)
    {
        Garage.ShowHideVehicle(false);

        // lastRank 2 picks the sprite Crown2 and the text key CrownCongratulation2.
        crown.spriteName = "Crown" + lastRank;
        desc.text = Localization.instance.Get(string.Format("CrownCongratulation{0}", lastRank));

        Invoke("GotoWeekResult", 3);
    }

    void GotoWeekResult()
    {
        NGUITools.Destroy(gameObject);

        Garage.ShowHideVehicle(true);

        MenuWeekResult.Instance.ShowWeekRank();
    }
}
