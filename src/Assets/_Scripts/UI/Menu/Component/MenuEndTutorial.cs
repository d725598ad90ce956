/*
 * Ends the tutorial: OnEndTutorial sets the garage to open on the home view, unloads voice and
 * effect audio, then loads the garage scene, while RebuildWidget has nothing to rebuild.
 */
using UnityEngine;

public class MenuEndTutorial : MenuComponent<MenuEndTutorial>
{
    
    //------------------
    // Public Methods |
    //------------------

    public override void RebuildWidget()
    {
        
    }

    //-------------------
    // Private Methods  |
    //-------------------

    void OnEndTutorial()
    {
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        
        ssAudioManager.Instance.UnLoadVoicesAndEffects();
        ssSceneLoader.LoadGarageScene(null, null);
    }

}// End of MenuEndTutorial
