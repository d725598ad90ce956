using System.Collections;

public enum ESceneType
{
    ST_Entry,
    ST_Garage,
    ST_Game,
    ST_Tutorial,
}

// 场景切换完成 (loading 淡出后)
public delegate void OnSceneTransitionComplete();

// 场景加载后、loading 结束前执行的加载 (协程)
public delegate IEnumerator OnCustomLoading();
