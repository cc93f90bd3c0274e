/*
 * Turns the first touch into InputManager pointer events each frame: Began raises down, Moved or
 * Stationary raises drag, and Ended raises up. A held finger therefore raises drag every frame,
 * and any other phase raises nothing.
 */
using UnityEngine;
using TouchPhase = UnityEngine.TouchPhase;

public class MobileInput : MonoBehaviour
{
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                InputManager.RaiseOnPointerDown(Input.mousePosition);
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                InputManager.RaiseOnPointerDrag(Input.mousePosition);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                InputManager.RaiseOnPointerUp(Input.mousePosition);
            }
        }
    }
}
