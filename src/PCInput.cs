/*
 * Maps the left mouse button onto InputManager pointer events; because of the else-if order, the
 * press frame raises only down, held frames raise drag, and the release frame raises up.
 */
using UnityEngine;

public class PCInput : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            InputManager.RaiseOnPointerDown(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            InputManager.RaiseOnPointerDrag(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            InputManager.RaiseOnPointerUp(Input.mousePosition);
        }
    }
}
