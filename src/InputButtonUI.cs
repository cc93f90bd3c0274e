/*
 * Fires upEvent on a click only while isInteractable, then hides its own GameObject. The button
 * therefore acts once, and a call to EnableButton arms it and shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputButtonUI : MonoBehaviour, IPointerClickHandler
{
    public bool isInteractable;
    public UnityEngine.Events.UnityEvent upEvent;


    public void OnPointerClick(PointerEventData eventData)
    {
        if (upEvent != null && isInteractable)
        {
            upEvent.Invoke();
            DisableButton();
        }
    }

    public void DisableButton()
    {
        isInteractable = false;
        gameObject.SetActive(false);
    }

    public void EnableButton()
    {
        isInteractable = true;
        gameObject.SetActive(true);
    }
}
