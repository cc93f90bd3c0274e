using UnityEngine;

/// <summary>
/// Covers the screen while Skillz gets ready. GameController hides it when a match begins or Skillz
/// exits.
/// </summary>
public class LoadingView : MonoBehaviour
{
    public void HideView()
    {
        gameObject.SetActive(false);
    }
}
