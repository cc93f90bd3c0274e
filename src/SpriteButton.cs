/*
 * Invokes action from Unity's OnMouseDown, which fires when this object's collider is clicked.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent action;

    public void OnMouseDown()
    {
        if (action != null)
            action.Invoke();
    }
}
