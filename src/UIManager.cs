/*
 * Scene singleton holding references to the view components so other code reaches them through
 * Instance, and opening or closing the settings view while turning input off and back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public HomeView homeView;
    public GameModeView gameModeView;
    public SelectionView selectionView;
    public GamePlayView gamePlayView;
    public TopBarView topBarView;
    public PopUpView popUpView;
    public FadeView fadeView;
    public AcceptChallengeView acceptChallengeView;
    public SettingsView settingsView;
    public PauseView pauseView;
    public ResultsView resultsView;
    public TutorialView tutorialView;

    public MainSettingsView mainSettingsView;

    public LoadingView loadingView;
    void Awake()
	{
        // Assigned in Awake; since Awake order across objects is not fixed, read Instance from
        // Start or later.
        Instance = this;
	}
    public void ShowSettingsView()
    {
        // Input stays disabled until HideSettingsView, so the two calls must pair up.
        InputManager.instance.DisableInput();
        settingsView.gameObject.SetActive(true);
    }
    public void HideSettingsView()
    {
        InputManager.instance.EnableInput();
        settingsView.gameObject.SetActive(false);
    }
}
