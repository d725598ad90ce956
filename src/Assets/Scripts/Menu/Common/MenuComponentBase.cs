/*
 * Base class for menus. It tracks whether a menu is shown and whether it has been built, and
 * rebuilds the content through RebuildWidget whenever the menu is shown. ms_Creators, filled by
 * MenuComponent<T>.Create, maps a type name to a delegate that recreates the menu, and
 * CreateInstanceByName runs that delegate.
 */
using UnityEngine;
using System.Collections.Generic;

// 持有菜单的界面（ViewGarage、ViewInGame）：按名字重建的菜单通过它登记回去
public interface IMenuComponentContainer
{
    void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>;
}

// 所有菜单的基类：显示/隐藏、刷新，以及按名字重建被释放的菜单
public abstract class MenuComponentBase : MonoBehaviour
{
    protected delegate MenuComponentBase CreateHandler();

    // 菜单名（类型名） -> 用创建时的参数再创建一次
    protected static Dictionary<string, CreateHandler> ms_Creators = new Dictionary<string, CreateHandler>();

    // 菜单里的锚点，创建时设成界面的 UI 相机
    [HideInInspector]
    public UIAnchor[] m_Anchor;

    bool m_Visable;
    bool m_Built;

    // 菜单被释放后（界面里的引用变成null），按名字用上次的参数重建，并登记回原来的界面
    public static MenuComponentBase CreateInstanceByName(string name)
    {
        CreateHandler creator;
        // Keys come from typeof(T).ToString(), so a type inside a namespace must be looked up by
        // its full name.
        if (!ms_Creators.TryGetValue(name, out creator))
        {
            Debug.LogError("MenuComponentBase.CreateInstanceByName: unknown menu " + name);
            return null;
        }
        return creator();
    }

    // 用当前数据重建界面内容
    public abstract void RebuildWidget();

    // 显示后（界面已重建）
    protected virtual void AfterVisible()
    {
    }

    // 隐藏后
    protected virtual void AfterInvisible()
    {
    }

    protected virtual void Start()
    {
        // 创建时就显示的菜单，第一次重建放在这里（调用者在Create之后、第一帧之前填好数据）
        if (m_Visable && !m_Built)
        {
            Rebuild();
        }
    }

    protected void Rebuild()
    {
        m_Built = true;
        RebuildWidget();
    }

    // 显示时激活整个菜单、重建、AfterVisible（已显示的也重建：界面状态变了，内容跟着变）；隐藏只在显示着时起作用：关掉整个菜单、AfterInvisible
    public void Visable(bool flag)
    {
        // Hiding an already hidden menu does nothing, so AfterInvisible never runs twice in a row,
        // while showing always rebuilds.
        if (!flag && !m_Visable)
        {
            return;
        }
        m_Visable = flag;
        gameObject.SetActiveRecursively(flag);
        if (flag)
        {
            Rebuild();
            AfterVisible();
        }
        else
        {
            AfterInvisible();
        }
    }

    // 创建时的初始状态：不调用AfterVisible/AfterInvisible，显示的菜单在Start里第一次重建
    protected void InitVisable(bool flag)
    {
        m_Visable = flag;
        // A menu that starts visible is left active but not yet built, so Start does its first
        // Rebuild.
        if (!flag)
        {
            gameObject.SetActiveRecursively(false);
        }
    }
}
