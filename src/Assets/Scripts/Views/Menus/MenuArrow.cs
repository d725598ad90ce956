/*
 * Shows or hides both car-switch arrows on rebuild and moves Garage's car selection by -1 or +1.
 */
using UnityEngine;

// 车库里左右切换车辆的箭头（只有一辆车时不显示）
public class MenuArrow : MenuComponent<MenuArrow>
{
    public GameObject m_Left;
    public GameObject m_Right;

    public override void RebuildWidget()
    {
        // If Garage.Instance is null, the arrows are hidden.
        bool show = Garage.Instance != null && Garage.Instance.ShowCarCount > 1;
        m_Left.SetActiveRecursively(show);
        m_Right.SetActiveRecursively(show);
    }

    void OnLeft()
    {
        Garage.Instance.NextCar(-1);
    }

    void OnRight()
    {
        Garage.Instance.NextCar(1);
    }
}
