using UnityEngine;

/// <summary>
/// Routes OnBecameVisible() and OnBecameInvisible() messages to another game object.
/// </summary>
public class VisibilityEventRouter : MonoBehaviour
{
    /// <summary>
    /// Object that will receive these messages.
    /// </summary>
    public GameObject Target;

    /// <summary>
    /// The default lets the messages go out with no error when Target has no receiver.
    /// </summary>
    public SendMessageOptions Mode = SendMessageOptions.DontRequireReceiver;

    void Awake()
    {
        // If no target is set, the root of this hierarchy receives the messages.
        if (!Target)
        {
            Target = transform.root.gameObject;
        }
    }

    void OnBecameVisible()
    {
        // This check also skips targets that have been destroyed, since Unity treats a destroyed
        // object as false.
        if (Target)
        {
            Target.SendMessage("OnBecameVisible", Mode);
        }
    }

    void OnBecameInvisible()
    {
        if (Target)
        {
            Target.SendMessage("OnBecameInvisible", Mode);
        }
    }
}
