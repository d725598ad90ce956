using UnityEngine;

/// <summary>
/// Localization routines
/// </summary>
public class MenuTutorialLocalize : MonoBehaviour
{
    public string myLanguage;     //指定某个对象只在指定类型的语言下显示

    // Use this for initialization
    void Start()
    {
        // Exact, case-sensitive match against the current language; any other language hides the
        // object and all its children.
        gameObject.SetActiveRecursively(Localization.instance.currentLanguage.Equals(myLanguage));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
