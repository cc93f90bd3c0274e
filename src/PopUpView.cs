using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with one or two buttons. A button hides the pop-up first and then calls its action, if
/// any, so the action may open the pop-up again.
/// </summary>
public class PopUpView : MonoBehaviour
{
    public Text textTitle;
    public Text textDis;

    [Header("Buttons")]
    public Text textButtonOne;
    public Text textButtonTwo;
    public GameObject goButtonTwo;

    private Action buttonOneAction;
    private Action buttonTwoAction;

    public void ShowPopUp(string title, string dis, string buttonOneText, Action onButtonOne)
    {
        textTitle.text = title;
        textDis.text = dis;
        textButtonOne.text = buttonOneText;
        buttonOneAction = onButtonOne;

        goButtonTwo.SetActive(false);
        buttonTwoAction = null;

        gameObject.SetActive(true);
    }

    public void ShowPopUp(string title, string dis, string buttonOneText, Action onButtonOne, string buttonTwoText, Action onButtonTwo)
    {
        ShowPopUp(title, dis, buttonOneText, onButtonOne);

        textButtonTwo.text = buttonTwoText;
        buttonTwoAction = onButtonTwo;
        goButtonTwo.SetActive(true);
    }

    // Event Handlers
    public void OnButtonOne()
    {
        OnButton(buttonOneAction);
    }

    public void OnButtonTwo()
    {
        OnButton(buttonTwoAction);
    }

    private void OnButton(Action action)
    {
        SoundManager.Instance.PlayButtonClickSound();
        gameObject.SetActive(false);

        if (action != null)
        {
            action();
        }
    }
}
