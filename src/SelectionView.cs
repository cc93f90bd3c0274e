/*
 * Lets the player browse ball, skin and cloth textures on shared materials while a camera moves
 * between an overview pose and a player or ball close-up. menuIndex tracks the screen: selecting a
 * category hides the entry buttons and starts DoCameraAnim, which shows that category's next and
 * previous arrows once the move ends. Skin and cloth picks are written to DataManager straight
 * away. A ball pick is saved only if that ball is bought; otherwise a buy panel opens, and
 * OnBuyBall confirms the purchase through a popup. OnDisable puts the saved selections back on the
 * materials, and OnPlay randomises the goalkeeper and fades into gameplay.
 */
using System;
using System.Collections;
using Rnd = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;

public class SelectionView : MonoBehaviour
{
    public GameObject goSelection;

    [Header("Buy")]
    public GameObject goBuy;
    public Text textBuyValue;

    [Header("Focus")]
    public Transform selectionCamera;
    public Transform cameraTargetNormal;
    public Transform cameraTargetForPlayer;
    public Transform cameraTargetForBall;
    public AnimationCurve focusCurve;
    public float focusTime;
    public Transform ball;
    public float ballRotateSpeed;

    [Header("Mat & Tex")]
    public Material materialSkin;
    public Material materialCloth;
    public Material materialGKSkin;
    public Material materialGKCloth;
    public Material materialBall;
    public Texture[] textureSkins;
    public Texture[] textureCloths;
    public Texture[] textureBalls;

    [Header("Hair")]
    public int skinWithHairIndex = 5;

    [Header("Buttons")]
    public SpriteButton buttonSelectBall;
    public SpriteButton buttonSelectSkinAndCloth;
    public Button buttonNextBall;
    public Button buttonPrevBall;
    public Button buttonNextSkin;
    public Button buttonPrevSkin;
    public Button buttonNextCloth;
    public Button buttonPrevCloth;
    public Button changeBallButton;
    public Button changeClothesButton;

    public GameObject goPrevious;

    /// <summary>
    /// 0 is the entry screen, 1 skin and cloth, 2 ball. The value drives Update's ball spin, which
    /// arrows DoCameraAnim reveals, and which close-up target OnBack animates away from.
    /// </summary>
    private int menuIndex;
    /// <summary>
    /// The three indices point into their texture arrays and are reloaded from DataManager's saved
    /// IDs in SetView.
    /// </summary>
    private int skinTextureIndex;
    private int clothTextureIndex;
    private int ballTextureIndex;

    public GameObject[] goHairs;

    void OnEnable()
    {
        // Snaps to the overview pose without animating, so every visit starts from the entry
        // camera regardless of where the last one ended.
        selectionCamera.position = cameraTargetNormal.position;
        selectionCamera.rotation = cameraTargetNormal.rotation;

        goSelection.SetActive(true);
        SetView();
    }

    void Update()
    {
        if (menuIndex == 2)
        {
            // Spins about Y at ballRotateSpeed degrees per second and adds a per-frame X tilt of
            // Sin(Time.time), between -1 and 1 degree.
            ball.Rotate(Mathf.Sin(Time.time), Time.deltaTime * ballRotateSpeed, 0);
        }
    }

    void OnDisable()
    {
        // Only bought balls are written to SelectedBallID, so this puts back the last owned ball
        // if an unbought one was being previewed.
        materialBall.mainTexture = textureBalls[DataManager.Instance.SelectedBallID];

        materialSkin.mainTexture = textureSkins[DataManager.Instance.SelectedCharacterSkinID];
        materialCloth.mainTexture = textureCloths[DataManager.Instance.SelectedCharacterClothID];

        if (goSelection != null)
            goSelection.SetActive(false);
    }

    /// <summary>
    /// Same material reset as OnDisable, without hiding goSelection; callable while the view stays
    /// open.
    /// </summary>
    public void SetTextures()
    {
        materialBall.mainTexture = textureBalls[DataManager.Instance.SelectedBallID];

        materialSkin.mainTexture = textureSkins[DataManager.Instance.SelectedCharacterSkinID];
        materialCloth.mainTexture = textureCloths[DataManager.Instance.SelectedCharacterClothID];
    }

    private void SetView()
    {
        // Returns to the entry screen: entry buttons are shown, all arrows and the buy panel are
        // hidden, and each material is re-skinned from the saved IDs.
        menuIndex = 0;
        goBuy.SetActive(false);

        buttonSelectBall.gameObject.SetActive(true);
        buttonSelectSkinAndCloth.gameObject.SetActive(true);
        changeBallButton.gameObject.SetActive(true);
        changeClothesButton.gameObject.SetActive(true);

        buttonNextBall.gameObject.SetActive(false);
        buttonPrevBall.gameObject.SetActive(false);
        buttonNextSkin.gameObject.SetActive(false);
        buttonPrevSkin.gameObject.SetActive(false);
        buttonNextCloth.gameObject.SetActive(false);
        buttonPrevCloth.gameObject.SetActive(false);

        ballTextureIndex = DataManager.Instance.SelectedBallID;
        materialBall.mainTexture = textureBalls[ballTextureIndex];

        skinTextureIndex = DataManager.Instance.SelectedCharacterSkinID;
        materialSkin.mainTexture = textureSkins[skinTextureIndex];
        SetHair();

        clothTextureIndex = DataManager.Instance.SelectedCharacterClothID;
        materialCloth.mainTexture = textureCloths[clothTextureIndex];
    }

    private void SetHair()
    {
    }

    private void SetButtonForBall()
    {
        buttonNextBall.gameObject.SetActive(true);
        buttonPrevBall.gameObject.SetActive(true);

        // Arrows at either end of the array are hidden. With 4 balls at index 3, next is hidden;
        // with a single texture both are. OnNextBall and OnPreviousBall rely on this because they
        // step the index without a bounds check.
        if (ballTextureIndex == 0)
            buttonPrevBall.gameObject.SetActive(false);

        if (ballTextureIndex == textureBalls.Length - 1)
            buttonNextBall.gameObject.SetActive(false);
    }

    private void SetButtonForSkin()
    {
        buttonNextSkin.gameObject.SetActive(true);
        buttonPrevSkin.gameObject.SetActive(true);

        if (skinTextureIndex == 0)
            buttonPrevSkin.gameObject.SetActive(false);

        if (skinTextureIndex == textureSkins.Length - 1)
            buttonNextSkin.gameObject.SetActive(false);
    }

    private void SetButtonForCloth()
    {
        buttonNextCloth.gameObject.SetActive(true);
        buttonPrevCloth.gameObject.SetActive(true);

        if (clothTextureIndex == 0)
            buttonPrevCloth.gameObject.SetActive(false);

        if (clothTextureIndex == textureCloths.Length - 1)
            buttonNextCloth.gameObject.SetActive(false);
    }

    private void SetRandomGK()
    {
        // Skin and cloth are drawn independently from the same arrays the player uses, and go only
        // onto the goalkeeper materials.
        materialGKSkin.mainTexture = textureSkins[Utility.Instance.GetRandomNumberWithSystemRandom(0, textureSkins.Length)];
        materialGKCloth.mainTexture = textureCloths[Utility.Instance.GetRandomNumberWithSystemRandom(0, textureCloths.Length)];
    }

    IEnumerator DoCameraAnim(Transform start, Transform end)
    {
        // rate is 1 / focusTime, so the curve input i climbs from 0 towards 1 over about focusTime
        // seconds. With focusTime 0.5, rate is 2 and i grows by twice the frame time.
        float rate = 1 / focusTime;

        for (float i = 0; i < 1; i += Time.deltaTime * rate)
        {
            selectionCamera.position = Vector3.Lerp(start.position, end.position, focusCurve.Evaluate(i));
            selectionCamera.rotation = Quaternion.Slerp(start.rotation, end.rotation, focusCurve.Evaluate(i));

            yield return null;
        }

        // Arrows appear only after the move finishes. When OnBack starts a return move, SetView
        // has already set menuIndex to 0 by then, so neither branch runs.
        if (menuIndex == 1)
        {
            SetButtonForCloth();
            SetButtonForSkin();
        }

        if (menuIndex == 2)
        {
            SetButtonForBall();
        }
    }

    // Event Handlers
    public void OnSelectBall()
    {
        print("OnSelectBall");

        SoundManager.Instance.PlayButtonClickSound();

        menuIndex = 2;
        changeBallButton.gameObject.SetActive(false);
        buttonSelectBall.gameObject.SetActive(false);
        changeClothesButton.gameObject.SetActive(false);
        buttonSelectSkinAndCloth.gameObject.SetActive(false);

        // Cancels any camera move in progress so two coroutines never drive the camera at once.
        // The new move always starts from cameraTargetNormal, not from the camera's current pose.
        StopAllCoroutines();
        StartCoroutine(DoCameraAnim(cameraTargetNormal, cameraTargetForBall));
    }

    public void OnSelectSkinAndCloth()
    {
        print("OnSelectSkinAndCloth");

        SoundManager.Instance.PlayButtonClickSound();

        menuIndex = 1;
        changeBallButton.gameObject.SetActive(false);
        buttonSelectBall.gameObject.SetActive(false);
        buttonSelectSkinAndCloth.gameObject.SetActive(false);
        changeClothesButton.gameObject.SetActive(false);

        StopAllCoroutines();
        StartCoroutine(DoCameraAnim(cameraTargetNormal, cameraTargetForPlayer));
    }

    public void OnNextSkin()
    {
        print("OnNextSkin");

        SoundManager.Instance.PlayButtonClickSound();

        // Relies on SetButtonForSkin having hidden this arrow at the last texture; the index is
        // not checked here.
        skinTextureIndex += 1;
        materialSkin.mainTexture = textureSkins[skinTextureIndex];
        // Skin choices are saved at once, with no purchase step.
        DataManager.Instance.SelectedCharacterSkinID = skinTextureIndex;
        SetHair();
        SetButtonForSkin();
    }

    public void OnPreviousSkin()
    {
        print("OnPreviousSkin");

        SoundManager.Instance.PlayButtonClickSound();

        skinTextureIndex -= 1;
        materialSkin.mainTexture = textureSkins[skinTextureIndex];
        DataManager.Instance.SelectedCharacterSkinID = skinTextureIndex;
        SetHair();
        SetButtonForSkin();
    }

    public void OnNextCloth()
    {
        print("OnNextCloth");

        SoundManager.Instance.PlayButtonClickSound();

        clothTextureIndex += 1;
        materialCloth.mainTexture = textureCloths[clothTextureIndex];
        DataManager.Instance.SelectedCharacterClothID = clothTextureIndex;
        SetButtonForCloth();
    }

    public void OnPreviousCloth()
    {
        print("OnPreviousCloth");

        SoundManager.Instance.PlayButtonClickSound();

        clothTextureIndex -= 1;
        materialCloth.mainTexture = textureCloths[clothTextureIndex];
        DataManager.Instance.SelectedCharacterClothID = clothTextureIndex;
        SetButtonForCloth();
    }

    public void OnNextBall()
    {
        print("OnNextBall");

        SoundManager.Instance.PlayButtonClickSound();

        ballTextureIndex += 1;
        materialBall.mainTexture = textureBalls[ballTextureIndex];

        // The ball's ownership decides the outcome. An unbought ball is previewed on the material
        // and its price is shown, but SelectedBallID keeps the previous owned ball.
        BallInfo ballInfo = DataManager.Instance.GetBallInfo(ballTextureIndex);

        if (ballInfo.isBought)
        {
            goBuy.SetActive(false);

            DataManager.Instance.SelectedBallID = ballTextureIndex;
        }
        else
        {
            goBuy.SetActive(true);
            textBuyValue.text = ballInfo.buyValue.ToString();
        }

        SetButtonForBall();
    }

    public void OnPreviousBall()
    {
        print("OnPreviousBall");

        SoundManager.Instance.PlayButtonClickSound();

        ballTextureIndex -= 1;
        materialBall.mainTexture = textureBalls[ballTextureIndex];

        BallInfo ballInfo = DataManager.Instance.GetBallInfo(ballTextureIndex);

        if (ballInfo.isBought)
        {
            goBuy.SetActive(false);

            DataManager.Instance.SelectedBallID = ballTextureIndex;
        }
        else
        {
            goBuy.SetActive(true);
            textBuyValue.text = ballInfo.buyValue.ToString();
        }

        SetButtonForBall();
    }

    public void OnPlay()
    {
        SoundManager.Instance.PlayButtonClickSound();

        //We need random GoalkeeperSkin and GoalkeeperCloth
        //because we have one goalkeeper and It's appearance will be random
        //every time players move to the Game Sceen.
        SetRandomGK();

        // Shows the gameplay view, hides this view and the top bar, and hands
        // EventManager.RaiseOnGameStart to fadeView.ShowView as its callback.
        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.gamePlayView.gameObject},
            new GameObject[]{gameObject, UIManager.Instance.topBarView.gameObject}, EventManager.RaiseOnGameStart);
    }

    public void OnBack()
    {
        SoundManager.Instance.PlayButtonClickSound();

        if (menuIndex > 0)
        {
            StopAllCoroutines();
            // The return move starts from the close-up matching the current menuIndex. That value
            // must be read here, before SetView resets it to 0.
            StartCoroutine(DoCameraAnim(menuIndex == 1 ? cameraTargetForPlayer : cameraTargetForBall, cameraTargetNormal));

            SetView();
        }
        else
        {
            // At the entry screen this goes back to goPrevious, which the opening mode view
            // recorded, together with the home view.
            UIManager.Instance.fadeView.ShowView(new GameObject[]{goPrevious, UIManager.Instance.homeView.gameObject}, new GameObject[]{gameObject},
                null);
        }
    }

    public void OnBuyBall()
    {
        // Price and ownership are read for the ball currently previewed, not the saved one.
        BallInfo ballInfo = DataManager.Instance.GetBallInfo(ballTextureIndex);

        // Coins are only checked here; nothing is deducted unless the player answers YES in the
        // popup.
        if (DataManager.Instance.Coin >= ballInfo.buyValue)
        {
            UIManager.Instance.popUpView.ShowPopUp("BUY", "This will cost you " + ballInfo.buyValue + ".\nAre you sure?", "NO", null, "YES", () =>
            {
                // On YES the cost is deducted, the ball is marked bought, saved and selected, the
                // buy panel closes, and the top bar refreshes its coin text.
                DataManager.Instance.Coin -= ballInfo.buyValue;
                ballInfo.isBought = true;
                DataManager.Instance.SaveBallInfo(ballInfo);
                DataManager.Instance.SelectedBallID = ballInfo.id;
                goBuy.SetActive(false);
                UIManager.Instance.topBarView.UpdateView();
            });
        }
        else
        {
            UIManager.Instance.popUpView.ShowPopUp("SORRY", "You have not enough coin.", "OK", null);
        }
    }
}
