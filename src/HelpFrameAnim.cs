/*
 * Fade component whose SlowDestroy hides the object and then destroys it once the fade duration
 * has passed.
 */
using UnityEngine;

public class HelpFrameAnim : FadeInOutComponent
{
    //延迟销毁
    public void SlowDestroy()
    {
        Visable(false);
        Destroy(gameObject, duration);
    }
}
