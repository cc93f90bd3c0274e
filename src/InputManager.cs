using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    public MonoBehaviour currentInput;
    public delegate void OnPointerDown(Vector2 position);
    public static event OnPointerDown onPointerDown;
    public static void RaiseOnPointerDown(Vector2 position)
    {
        if (onPointerDown != null)
            onPointerDown(position);
    }

    public delegate void OnPointerDrag(Vector2 position);
    public static event OnPointerDrag onPointerDrag;
    public static void RaiseOnPointerDrag(Vector2 position)
    {
        if (onPointerDrag != null)
            onPointerDrag(position);
    }
    
    public delegate void OnPointerUp(Vector2 position);
    public static event OnPointerUp onPointerUp;
    public static void RaiseOnPointerUp(Vector2 position)
    {
        if (onPointerUp != null)
            onPointerUp(position);
    }

    private void Awake()
    {
        instance = this;
        SetInput();
    }

    private void OnEnable()
    {
        EventManager.onGameEnd += DisableInput;
    }

    private void OnDisable()
    {
        EventManager.onGameEnd -= DisableInput;
    }

    public void EnableInput()
    {
        currentInput.enabled = true;
    }

    public void DisableInput()
    {
        currentInput.enabled = false;
    }

    private void SetInput()
    {
#if UNITY_IOS || UNITY_ANDROID
        gameObject.AddComponent<MobileInput>();
        currentInput = GetComponent<MobileInput>();
#else
        gameObject.AddComponent<PCInput>();
        currentInput = GetComponent<PCInput>();
#endif
        DisableInput();
    }
}
