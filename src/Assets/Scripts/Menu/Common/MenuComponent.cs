/*
 * Gives each menu type T a single static instance, created from a Resources prefab by Create or
 * set in Awake. Create records a closure with its original arguments in ms_Creators, so
 * CreateInstanceByName can repeat the same creation after ReleaseObject. ms_From holds the UI
 * state to return to; MenuGo_SetFrom sets it and MenuGo_OnBack uses it once.
 */
using UnityEngine;

// 单例菜单：每种菜单同时只有一个实例（Instance），预制件在 Resources/UI 下
public abstract class MenuComponent<T> : MenuComponentBase where T : MenuComponent<T>
{
    /// <summary>
    /// Each closed type MenuComponent&lt;T&gt; has its own static fields, so every menu type keeps
    /// its own instance and return state.
    /// </summary>
    static T ms_Instance;

    // 从哪个界面状态进入本菜单，MenuGo_OnBack 回到那里
    static ViewGarage.UIState ms_From = ViewGarage.UIState.STATE_NULL;

    public static T Instance
    {
        get { return ms_Instance; }
    }

    public static bool HasInstance
    {
        get { return ms_Instance != null; }
    }

    // 加载预制件（默认 UI/类型名），挂到parent下，锚点用uiCamera，初始隐藏（visable为true时直接显示，第一帧重建）；
    // 有容器时登记到容器里，以后菜单被释放了可以用 CreateInstanceByName 重建
    public static T Create(IMenuComponentContainer container, GameObject parent, Camera uiCamera, string prefabPath = null, bool visable = false)
    {
        string path = prefabPath ?? "UI/" + typeof(T).Name;
        // The closure is stored before the prefab loads, so the name stays registered even when
        // the prefab is missing. Rebuilds through it always start hidden.
        ms_Creators[typeof(T).ToString()] = delegate
        {
            return Create(container, parent, uiCamera, path, false);
        };

        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("MenuComponent.Create: no prefab " + path);
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        T menu = go.GetComponent<T>();
        // Instance is set here as well as in Awake, so it is ready before Create returns.
        ms_Instance = menu;
        menu.m_Anchor = go.GetComponentsInChildren<UIAnchor>();
        foreach (UIAnchor anchor in menu.m_Anchor)
        {
            anchor.uiCamera = uiCamera;
        }
        menu.InitVisable(visable);
        if (container != null)
        {
            container.SetMenuComponent<T>(menu);
        }
        return menu;
    }

    protected virtual void Awake()
    {
        ms_Instance = (T)this;
    }

    // 数据变化后刷新菜单（隐藏着的也重建，下次显示时就是新的）
    public static void Refresh()
    {
        if (HasInstance)
        {
            ms_Instance.Rebuild();
        }
    }

    public static void ReleaseObject()
    {
        if (HasInstance)
        {
            Destroy(ms_Instance.gameObject);
        }
        ms_Instance = null;
    }

    // 记下进入本菜单前的界面状态
    public static void MenuGo_SetFrom(ViewGarage.UIState from)
    {
        ms_From = from;
    }

    // 回到进入本菜单前的界面状态（没有记录时回主界面）
    protected void MenuGo_OnBack()
    {
        ViewGarage.UIState back = ms_From;
        // Cleared so that a second back press without a new MenuGo_SetFrom goes to HOME.
        ms_From = ViewGarage.UIState.STATE_NULL;
        ViewGarage.Instance.SetUIState(back == ViewGarage.UIState.STATE_NULL ? ViewGarage.UIState.HOME : back);
    }
}
