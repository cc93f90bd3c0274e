// The scene's views: the canvas with UIManager and every screen it shows, the selection's stage, and the gameplay HUD's
// wind and streak indicators, which WindManager and FireballMode drive. Home and the top bar show at start; the others
// wait until the game shows them. Buttons that only show or hide a screen stand for the inspector's SetActive calls.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene
    {
        static void BuildViews()
        {
            // The canvas is a top-level object and parents every view made below, so a view's
            // sibling order follows the order of these calls and later views draw over earlier
            // ones.
            GameObject canvas = Root("Canvas");
            canvas.AddComponent<PortraitSetter>();
            // UIManager gets one field per screen it switches; the single-player and shop views
            // are kept only in locals and reach their buttons through BuildMenus.
            UIManager ui = canvas.AddComponent<UIManager>();
            Transform root = canvas.transform;
            ui.homeView = AddView<HomeView>("HomeView", root, true);
            ui.gameModeView = AddView<GameModeView>("GameModeView", root, false);
            // Neither of these two views is stored on the UIManager, so only the buttons that
            // BuildMenus wires can show or hide them.
            SinglePlayerModeView singlePlayer = AddView<SinglePlayerModeView>("SinglePlayerModeView", root, false);
            ShopView shop = AddView<ShopView>("ShopView", root, false);
            // The selection view also builds its own stage as a separate top-level object, away
            // from the canvas.
            ui.selectionView = BuildSelectionView(root);
            // This needs WindManager and FireballMode on top-level objects made before BuildViews
            // runs, since BuildGamePlayView looks them up among the roots.
            ui.gamePlayView = BuildGamePlayView(ui, root);
            ui.topBarView = BuildTopBar(root);
            ui.acceptChallengeView = AddView<AcceptChallengeView>("AcceptChallengeView", root, false);
            ui.settingsView = BuildSettingsView(ui, root);
            ui.pauseView = AddView<PauseView>("PauseView", root, false);
            ui.resultsView = BuildResultsView(root);
            ui.tutorialView = BuildTutorialView(root);
            // BuildMenus reads homeView, gameModeView and mainSettingsView from the UIManager, so
            // it has to run after this line has set the last of them.
            ui.mainSettingsView = BuildMainSettingsView(root);
            ui.loadingView = AddView<LoadingView>("LoadingView", root, false);
            ui.popUpView = BuildPopUpView(root);
            BuildMenus(ui, singlePlayer, shop);

            HUDFPS fps = Child("Fps", root).AddComponent<HUDFPS>();
            // The counter writes into a Text on its own object, so it needs no child.
            fps.fpsText = fps.gameObject.AddComponent<Text>();

            // Last, so it covers the others; it stays active, since the fade is a coroutine on it.
            ui.fadeView = Child("FadeView", root).AddComponent<FadeView>();
            // The fade image sits on the fade view's own object, and the overlay and its image
            // stay separate components.
            ui.fadeView.imageFade = ui.fadeView.gameObject.AddComponent<Image>();
            // Black at zero alpha, so a fade has only to raise the alpha; with the image disabled
            // as well it neither draws nor takes clicks until a fade turns it on.
            ui.fadeView.imageFade.color = new Color(0f, 0f, 0f, 0f);
            ui.fadeView.imageFade.enabled = false;
        }

        /// <summary>Home opens the mode menu over itself; the mode menus switch between each other as their handlers do.</summary>
        static void BuildMenus(UIManager ui, SinglePlayerModeView singlePlayer, ShopView shop)
        {
            Transform home = ui.homeView.transform;
            // Home is never hidden by these three switches, so each screen opens over it and
            // closing that screen shows home again.
            AddSwitch("HomePlay", home, ui.gameModeView.gameObject, null);
            AddSwitch("Shop", home, shop.gameObject, null);
            AddSwitch("Settings", home, ui.mainSettingsView.gameObject, null);
            // The ball turns on its own transform around Y and tilts on a child around Z, so the
            // two rotations stack without overwriting each other.
            TwoAxisRotation homeBall = Child("HomeBall", home).AddComponent<TwoAxisRotation>();
            homeBall.axisY = homeBall.transform;
            homeBall.axisZ = Child("HomeBallTilt", homeBall.transform).transform;
            homeBall.speedY = 30f;
            homeBall.angleRangeZ = 10f;
            homeBall.timeZ = 4f;

            Transform gameMode = ui.gameModeView.transform;
            AddButton("NewChallenge", gameMode, ui.gameModeView.OnNewChallenge);
            // This switch swaps the menus: it shows the single-player list and hides the mode
            // menu.
            AddSwitch("SinglePlayer", gameMode, singlePlayer.gameObject, ui.gameModeView.gameObject);
            // Back only hides the mode menu, which uncovers home again, since home stayed active
            // underneath.
            AddSwitch("GameModeBack", gameMode, null, ui.gameModeView.gameObject);

            Transform modes = singlePlayer.transform;
            AddButton("Challenge", modes, singlePlayer.OnChallenge);
            AddButton("Arcade", modes, singlePlayer.OnArcade);
            AddButton("TimeAttack", modes, singlePlayer.OnTimeAttack);
            AddButton("NotMiss", modes, singlePlayer.OnNotMiss);
            AddButton("Practice", modes, singlePlayer.OnPractice);
            AddButton("GoalKeeper", modes, singlePlayer.OnGoalKeeper);
            AddButton("SinglePlayerBack", modes, singlePlayer.OnBack);

            // Shop items go under a container of their own, so they stay apart from the Back
            // button that sits directly on the shop view.
            Transform items = Child("ShopItems", shop.transform).transform;
            for (int i = 0; i < 4; i++)
            {
                // Item is declared inside the loop, so each lambda captures its own variable. It
                // is still null when the lambda is made and holds the button by the time anyone
                // clicks; e.g. ShopItem2's click passes ShopItem2's own transform.
                Button item = null;
                item = AddButton("ShopItem" + i, items, () => shop.OnItemClick(item.transform));
            }
            // Unlike the other menus, the shop's Back runs the view's own handler first and then
            // hides the shop itself.
            AddButton("ShopBack", shop.transform, () =>
            {
                shop.OnBack();
                shop.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// The selection screen and its stage away from the pitch, which the view shows while it is open. Its texture
        /// arrays match DataManager's defaults: 4 balls, 6 skins, 4 cloths.
        /// </summary>
        static SelectionView BuildSelectionView(Transform root)
        {
            SelectionView view = AddView<SelectionView>("SelectionView", root, false);
            // The stage is made inactive and kept off the canvas; the selection view turns it on
            // while it is open.
            view.goSelection = Root("SelectionStage", false);
            Transform stage = view.goSelection.transform;
            // At x = 100 the stage sits well away from the pitch at the origin, so its camera does
            // not frame the game scene.
            stage.position = new Vector3(100f, 0f, 0f);
            view.selectionCamera = Child("SelectionCamera", stage).transform;
            // Each camera target is a local position with a downward pitch, e.g. the normal view
            // stands 5 m behind and 1.5 m up and looks down 10°; the player close-up is nearer and
            // lower at 5°.
            view.cameraTargetNormal = Pose("CameraNormal", stage, new Vector3(0f, 1.5f, -5f), 10f);
            view.cameraTargetForPlayer = Pose("CameraForPlayer", stage, new Vector3(0f, 1.2f, -2.5f), 5f);
            view.cameraTargetForBall = Pose("CameraForBall", stage, new Vector3(1.2f, 0.8f, -1.5f), 15f);
            // A straight line from (0,0) to (1,1), so the camera's move to a focus target runs at
            // an even pace over focusTime.
            view.focusCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            view.focusTime = 0.5f;
            view.ball = Child("SelectionBall", stage, new Vector3(1.2f, 0.3f, 0f)).transform;
            view.ballRotateSpeed = 90f;
            // The ball's click area is placed at the ball's own local position, so clicking the
            // ball selects it; both are children of the stage, so the same local coordinates line
            // up.
            view.buttonSelectBall = AddSpriteButton("SelectBall", stage, view.ball.localPosition, view.OnSelectBall);
            view.buttonSelectSkinAndCloth = AddSpriteButton("SelectSkinAndCloth", stage, new Vector3(0f, 1f, 0f), view.OnSelectSkinAndCloth);

            // Fresh named materials, one per part the selection recolours, kept apart for the
            // keeper.
            view.materialSkin = new Material { name = "Skin" };
            view.materialCloth = new Material { name = "Cloth" };
            view.materialGKSkin = new Material { name = "GKSkin" };
            view.materialGKCloth = new Material { name = "GKCloth" };
            view.materialBall = new Material { name = "Ball" };
            // The counts have to match the number of items the data defaults provide, or the next
            // and previous buttons would step past the arrays.
            view.textureBalls = Textures("Ball", 4);
            view.textureSkins = Textures("Skin", 6);
            view.textureCloths = Textures("Cloth", 4);

            Transform t = view.transform;
            view.changeBallButton = AddButton("ChangeBall", t, view.OnSelectBall);
            view.changeClothesButton = AddButton("ChangeClothes", t, view.OnSelectSkinAndCloth);
            view.buttonNextBall = AddButton("NextBall", t, view.OnNextBall);
            view.buttonPrevBall = AddButton("PreviousBall", t, view.OnPreviousBall);
            view.buttonNextSkin = AddButton("NextSkin", t, view.OnNextSkin);
            view.buttonPrevSkin = AddButton("PreviousSkin", t, view.OnPreviousSkin);
            view.buttonNextCloth = AddButton("NextCloth", t, view.OnNextCloth);
            view.buttonPrevCloth = AddButton("PreviousCloth", t, view.OnPreviousCloth);
            // The buy panel starts hidden; its price text and Buy button are children of it and so
            // show only with it.
            view.goBuy = Child("BuyPanel", t, false);
            view.textBuyValue = AddText("BuyValue", view.goBuy.transform);
            AddButton("Buy", view.goBuy.transform, view.OnBuyBall);
            AddButton("Play", t, view.OnPlay);
            AddButton("SelectionBack", t, view.OnBack);
            return view;
        }

        /// <summary>The HUD: each part is hidden until the mode's ShowUI shows it.</summary>
        static GamePlayView BuildGamePlayView(UIManager ui, Transform root)
        {
            // The HUD's top-level parts each start hidden, by AddPart or by passing false to
            // Child, and the mode shows the parts it uses.
            GamePlayView view = AddView<GamePlayView>("GamePlayView", root, false);
            Transform t = view.transform;
            view.textScore = AddPart("Score", t);
            // Each go field is the same object as its text, so showing or hiding the part also
            // shows or hides the text.
            view.goScore = view.textScore.gameObject;
            view.textRemainingTry = AddPart("RemainingTry", t);
            view.goRemainingTry = view.textRemainingTry.gameObject;
            view.textTimer = AddPart("Timer", t);
            view.goTimer = view.textTimer.gameObject;
            view.textTargetScore = AddPart("TargetScore", t);
            view.goTargetScore = view.textTargetScore.gameObject;
            view.textPlayerName = AddPart("MatchPlayerName", t);
            view.goPlayerName = view.textPlayerName.gameObject;
            // The clock group is inactive, while its time text and fill image are active children
            // that appear with it.
            view.goChallangeTime = Child("ChallengeClock", t, false);
            view.textChallangeTime = AddText("ChallengeTime", view.goChallangeTime.transform);
            view.imageTimer = AddImage("ChallengeTimeFill", view.goChallangeTime.transform);
            view.goOpponent = Child("Opponent", t, false);
            view.textOpponentPlayerName = AddText("OpponentName", view.goOpponent.transform);
            view.textOpponentPlayerScore = AddText("OpponentScore", view.goOpponent.transform);
            view.textCountDown = AddPart("CountDown", t);
            // The swipe line starts with its renderer off rather than its object inactive; only
            // the renderer's enabled flag needs setting to draw it.
            view.lineRenderer = Child("SwipeLine", t).AddComponent<LineRenderer>();
            view.lineRenderer.enabled = false;

            // If no top-level object has a WindManager yet, RootComponent returns null and this
            // assignment throws a NullReferenceException, so the order of scene building matters
            // here.
            RootComponent<WindManager>().windIndicatorUI = AddWindIndicator(t);
            // The HUD's streak indicator starts active, unlike the tutorial's copy, which starts
            // hidden.
            RootComponent<FireballMode>().streakIndicator = AddStreakIndicator(t, true);
            AddButton("ShowSettings", t, ui.ShowSettingsView);
            return view;
        }

        /// <summary>TopBarView writes the coins into textCoin and the player's name into textPlayerScore.</summary>
        static TopBarView BuildTopBar(Transform root)
        {
            TopBarView topBar = AddView<TopBarView>("TopBarView", root, true);
            topBar.textPlayerScore = AddText("PlayerName", topBar.transform);
            topBar.textCoin = AddText("Coins", topBar.transform);
            // Despite its name, textPlayerPic holds an Image, which is what this creates.
            topBar.textPlayerPic = AddImage("PlayerPic", topBar.transform);
            AddButton("LogIn", topBar.transform, topBar.OnLogIn);
            return topBar;
        }

        /// <summary>
        /// Five pages of rows. A slider row's default is the shooter's own value, so opening the view changes nothing;
        /// the toggles start as GameManager's default data sets the game.
        /// </summary>
        static SettingsView BuildSettingsView(UIManager ui, Transform root)
        {
            SettingsView view = AddView<SettingsView>("SettingsView", root, false);
            // The shooter must already exist, since each slider reads its current value here; a
            // null reference would throw on the first read.
            FootballShooter s = footballShooter;
            view.footballShooterRef = s;

            // AddPage appends each page to settingPages in call order, so the page list runs
            // Touch, Control, Shot, Ball, Game.
            Transform page = AddPage(view, "TouchPage");
            // Each range vector gets two rows, one for x and one for y, with a shared slider
            // range; e.g. both touch time sliders run from 0 to 2.
            AddSliderRow(page, "TouchTimeRangeX", 0f, 2f, s.touchTimeRange.x, view.OnValueChange_TouchTimeRangeX);
            AddSliderRow(page, "TouchTimeRangeY", 0f, 2f, s.touchTimeRange.y, view.OnValueChange_TouchTimeRangeY);
            AddSliderRow(page, "TouchInputSpinMagnitudeRangeX", 0f, 500f, s.touchInputSpinMagnitudeRange.x, view.OnValueChange_TouchInputSpinMagnitudeRangeX);
            AddSliderRow(page, "TouchInputSpinMagnitudeRangeY", 0f, 500f, s.touchInputSpinMagnitudeRange.y, view.OnValueChange_TouchInputSpinMagnitudeRangeY);
            AddSliderRow(page, "TouchInputDistanceRangeX", 0f, 2000f, s.touchInputDistanceRange.x, view.OnValueChange_TouchInputDistanceRangeX);
            AddSliderRow(page, "TouchInputDistanceRangeY", 0f, 2000f, s.touchInputDistanceRange.y, view.OnValueChange_TouchInputDistanceRangeY);
            AddSliderRow(page, "HeightRangeForElevationX", 0f, 2000f, s.heightRangeForElevation.x, view.OnValueChange_HeightRangeForElevationX);
            AddSliderRow(page, "HeightRangeForElevationY", 0f, 2000f, s.heightRangeForElevation.y, view.OnValueChange_HeightRangeForElevationY);

            page = AddPage(view, "ControlPage");
            AddSliderRow(page, "TouchInputTimeController", 0f, 3f, s.touchInputTimeController, view.OnValueChange_TouchInputTimeController);
            AddSliderRow(page, "TouchInputSuppressor", 0f, 3f, s.touchInputSuppressor, view.OnValueChange_TouchInputSuppressor);
            AddSliderRow(page, "TouchDistanceController", 0f, 3f, s.touchDistanceController, view.OnValueChange_TouchDistanceController);
            AddSliderRow(page, "TouchDistanceElevationController", 0f, 3f, s.touchDistanceElevationController, view.OnValueChange_TouchDistanceElevationController);
            AddSliderRow(page, "PosMultiplier", 0f, 1f, s.posMultiplier, view.OnValueChange_PosMultiplier);
            AddSliderRow(page, "SwipeDetectionTime", 0.1f, 5f, s.swipeDetectionTime, view.OnValueChange_SwipeDetectionTime);

            page = AddPage(view, "ShotPage");
            // Min and max distance share one 10 to 50 range, and min and max time share 0.1 to 3,
            // so the sliders alone do not keep min at or below max.
            AddSliderRow(page, "MinDistance", 10f, 50f, s.minDistance, view.OnValueChange_MinDistance);
            AddSliderRow(page, "MaxDistance", 10f, 50f, s.maxDistance, view.OnValueChange_MaxDistance);
            AddSliderRow(page, "MinTime", 0.1f, 3f, s.minTime, view.OnValueChange_MinTime);
            AddSliderRow(page, "MaxTime", 0.1f, 3f, s.maxTime, view.OnValueChange_MaxTime);

            page = AddPage(view, "BallPage");
            AddSliderRow(page, "SpinOfBallRangeX", 0f, 5f, s.spinOfBallRange.x, view.OnValueChange_SpinOfBallRangeX);
            AddSliderRow(page, "SpinOfBallRangeY", 0f, 5f, s.spinOfBallRange.y, view.OnValueChange_SpinOfBallRangeY);
            AddSliderRow(page, "LiftCoefficient", 0f, 3f, s.liftCoefficient, view.OnValueChange_LiftCoefficient);
            AddSliderRow(page, "DensityOfAir", 0f, 3f, s.densityOfAir, view.OnValueChange_DensityOfAir);
            AddSliderRow(page, "RadiousOfBall", 0.05f, 0.5f, s.radiousOfBall, view.OnValueChange_RadiousOfBall);
            AddSliderRow(page, "MassOfBall", 0.1f, 1f, s.massOfBall, view.OnValueChange_MassOfBall);

            page = AddPage(view, "GamePage");
            // Toggle rows carry only on or off; these defaults stand for the game's starting
            // flags, with wind off.
            AddToggleRow(page, "StationaryTarget", true, view.OnValueChange_StationaryTarget);
            AddToggleRow(page, "MovingTarget", true, view.OnValueChange_MovingTarget);
            AddToggleRow(page, "CornerTarget", true, view.OnValueChange_CornerTarget);
            AddToggleRow(page, "Obstacle", true, view.OnValueChange_Obstacle);
            AddToggleRow(page, "Wind", false, view.OnValueChange_Wind);

            // This indexes the first page, so at least one AddPage must run before it; here that
            // is TouchPage.
            view.currentSettingPage = view.settingPages[0];
            AddButton("PreviousPage", view.transform, view.ShowPreviousPage);
            AddButton("NextPage", view.transform, view.ShowNextPage);
            AddButton("HideSettings", view.transform, ui.HideSettingsView);
            return view;
        }

        /// <summary>The sound toggles, which the view sets from SoundManager's flags as it opens.</summary>
        static MainSettingsView BuildMainSettingsView(Transform root)
        {
            MainSettingsView view = AddView<MainSettingsView>("MainSettingsView", root, false);
            // Each sound toggle calls its handler directly, with no ElementSetting row in between.
            view.toggleMusic = AddToggle("Music", view.transform, view.OnValueChange_Music);
            view.toggleSoundFx = AddToggle("SoundFx", view.transform, view.OnValueChange_SoundFx);
            view.toggleCrowd = AddToggle("Crowd", view.transform, view.OnValueChange_Crowd);
            // Back only hides main settings, which uncovers home again.
            AddSwitch("MainSettingsBack", view.transform, null, view.gameObject);
            return view;
        }

        static ResultsView BuildResultsView(Transform root)
        {
            // A plain results screen: two texts and one submit button, all active under the view.
            ResultsView results = AddView<ResultsView>("ResultsView", root, false);
            results.textScoreInfo = AddText("ScoreInfo", results.transform);
            results.textScore = AddText("FinalScore", results.transform);
            AddButton("SubmitScore", results.transform, results.OnSubmitScore);
            return results;
        }

        /// <summary>The steps switch its hands, line, wind, streak and fireball panels; Skip hides itself once used.</summary>
        static TutorialView BuildTutorialView(Transform root)
        {
            TutorialView view = AddView<TutorialView>("TutorialView", root, false);
            Transform t = view.transform;
            view.textInstruction = AddText("Instruction", t);
            // Both hand animators start on inactive objects, so a tutorial step shows one by
            // turning its object on.
            view.handsAnimator = Child("Hands", t, false).AddComponent<Animator>();
            view.secondaryHandsAnimator = Child("SecondaryHands", t, false).AddComponent<Animator>();
            // As in the HUD, the line's object stays active and only its renderer is off.
            view.lineRenderer = Child("HandsLine", t).AddComponent<LineRenderer>();
            view.lineRenderer.enabled = false;
            // AddWindIndicator makes its bar inactive, so the tutorial's wind stays hidden until a
            // step shows it.
            view.windIndicator = AddWindIndicator(t);
            view.streakIndicator = AddStreakIndicator(t, false);

            view.firemodePanelGameobject = Child("FireModePanel", t, false);
            view.firemodePanelGameobject.AddComponent<Image>();
            // The animation gets three empty sprites, so it has frames to step through even
            // without art.
            view.firemodePanelGameobject.AddComponent<ImageAnimation>().sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
            view.timeIndicator = Child("FireTime", view.firemodePanelGameobject.transform).AddComponent<TimeIndicator>();
            // The fire timer's fill is a child of the timer object, which itself sits under the
            // hidden fire mode panel.
            view.timeIndicator.imageFill = AddImage("FireTimeFill", view.timeIndicator.transform);

            view.tutorialOverPanel = Child("TutorialOver", t, false);
            AddButton("TutorialHome", view.tutorialOverPanel.transform, view.OnHome);
            // Skip uses InputButtonUI with its up event rather than a Button, and starts
            // interactable.
            InputButtonUI skip = Child("Skip", t).AddComponent<InputButtonUI>();
            skip.isInteractable = true;
            skip.upEvent.AddListener(view.OnSkip);
            return view;
        }

        /// <summary>Each button shows its own label.</summary>
        static PopUpView BuildPopUpView(Transform root)
        {
            PopUpView popUp = AddView<PopUpView>("PopUpView", root, false);
            Transform t = popUp.transform;
            popUp.textTitle = AddText("PopUpTitle", t);
            popUp.textDis = AddText("PopUpMessage", t);
            // Each label is a Text added onto its button's own object, not on a child.
            popUp.textButtonOne = AddButton("PopUpButtonOne", t, popUp.OnButtonOne).gameObject.AddComponent<Text>();
            // Button two's object is kept as well, so the view can hide the second button when a
            // pop-up needs only one.
            popUp.goButtonTwo = AddButton("PopUpButtonTwo", t, popUp.OnButtonTwo).gameObject;
            popUp.textButtonTwo = popUp.goButtonTwo.AddComponent<Text>();
            return popUp;
        }

        /// <summary>
        /// The wind bar is its own arrowParent: showing the wind shows it, and hiding it or its view turns it off. A
        /// stronger wind sweeps the arrow faster, from 2 s at no wind to 0.5 s at the most.
        /// </summary>
        static WindIndicatorUI AddWindIndicator(Transform parent)
        {
            // The bar starts inactive; as its own arrowParent, turning the arrow parent on or off
            // shows or hides the whole bar.
            WindIndicatorUI wind = Child("WindIndicator", parent, false).AddComponent<WindIndicatorUI>();
            Transform t = wind.transform;
            wind.arrowParent = t;
            // The arrow's travel runs between these two ends, 150 units either side of the bar's
            // centre, 300 in all.
            wind.leftMostPos = Child("WindLeft", t, new Vector3(-150f, 0f, 0f)).transform;
            wind.rightMostPos = Child("WindRight", t, new Vector3(150f, 0f, 0f)).transform;
            wind.arrowImage = AddImage("WindArrow", t);
            wind.dashText = AddText("WindDash", t, "-");
            wind.mphWindValueText = AddText("Wind", t);
            // A linear curve, so the arrow moves at an even pace between the two ends.
            wind.animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            wind.animationTimeRange = new Vector2(2f, 0.5f);
            return wind;
        }

        /// <summary>
        /// Only the active flag differs between the HUD's copy and the tutorial's copy.
        /// </summary>
        static StreakIndicator AddStreakIndicator(Transform parent, bool active)
        {
            StreakIndicator streak = Child("StreakIndicator", parent, active).AddComponent<StreakIndicator>();
            streak.imageFill = AddImage("StreakFill", streak.transform);
            streak.textStreak = AddText("Streak", streak.transform);
            return streak;
        }

        static Transform AddPage(SettingsView view, string name)
        {
            // Pages start inactive, and the settings view shows one at a time, starting from
            // currentSettingPage.
            SettingPage page = Child(name, view.transform, false).AddComponent<SettingPage>();
            // The order of AddPage calls fixes the page order that the previous and next buttons
            // step through.
            view.settingPages.Add(page);
            return page.transform;
        }

        /// <summary>
        /// A row whose slider, on the row's object, holds its range and value before it is wired: a change of either
        /// raises onValueChanged. The row sets the same again when enabled, which then changes nothing.
        /// </summary>
        static void AddSliderRow(Transform page, string name, float min, float max, float value, UnityAction<float> action)
        {
            ElementSetting row = Child(name, page).AddComponent<ElementSetting>();
            row.minValueOfSlider = min;
            row.maxValueOfSlider = max;
            row.defaultValueOfSlider = value;
            row.rangeText = AddText(name + "Range", row.transform);
            row.currentValueText = AddText(name + "Value", row.transform);
            // The slider sits on the row's own object, beside the ElementSetting, with the range
            // and value texts as children.
            row.sliderOfSetting = row.gameObject.AddComponent<Slider>();
            // Min and max are set before value because Slider clamps value to its range; with the
            // default max of 1, a distance of 1500 set first would be cut to 1.
            row.sliderOfSetting.minValue = min;
            row.sliderOfSetting.maxValue = max;
            // The listener is added only after this, so setting the starting value here raises no
            // handler.
            row.sliderOfSetting.value = value;
            // The slider's new value is dropped; the row's own handler runs instead.
            row.sliderOfSetting.onValueChanged.AddListener(changed => row.OnValueChange());
            // The view's handler is reached through the row's actionToCall, not wired to the
            // slider directly.
            row.actionToCall.AddListener(action);
        }

        /// <summary>A row whose toggle, on the row's object, is set before it is wired.</summary>
        static void AddToggleRow(Transform page, string name, bool on, UnityAction<float> action)
        {
            ElementSetting row = Child(name, page).AddComponent<ElementSetting>();
            // No range fields are set here, since a toggle row uses only the toggle.
            row.toggle = row.gameObject.AddComponent<Toggle>();
            // The toggle is set before the listener is added, so the starting state raises no
            // change.
            row.toggle.isOn = on;
            row.toggle.onValueChanged.AddListener(changed => row.OnValueChangeOfToggle());
            row.actionToCall.AddListener(action);
        }

        /// <summary>
        /// A bare toggle with its handler added straight to onValueChanged, for views that read and
        /// set the toggles themselves.
        /// </summary>
        static Toggle AddToggle(string name, Transform parent, UnityAction<bool> onValueChanged)
        {
            Toggle toggle = Child(name, parent).AddComponent<Toggle>();
            toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }

        /// <summary>
        /// The view component is added to a new child of the parent, which is active or inactive as
        /// given.
        /// </summary>
        static T AddView<T>(string name, Transform parent, bool active) where T : Component, new()
        {
            return Child(name, parent, active).AddComponent<T>();
        }

        /// <summary>A HUD part that is its own text, hidden until shown.</summary>
        static Text AddPart(string name, Transform parent)
        {
            Text part = AddText(name, parent);
            // The part is hidden on its own object, which is also the text's object.
            part.gameObject.SetActive(false);
            return part;
        }

        static Image AddImage(string name, Transform parent)
        {
            // A plain image on a new child of the parent, for fills, arrows and pictures.
            return Child(name, parent).AddComponent<Image>();
        }

        /// <summary>A button that shows one object and hides another, as the inspector wires GameObject.SetActive.</summary>
        static Button AddSwitch(string name, Transform parent, GameObject show, GameObject hide)
        {
            return AddButton(name, parent, () =>
            {
                // Either side may be null: home's switches only show, and the Back buttons only
                // hide.
                if (show != null)
                    show.SetActive(true);
                if (hide != null)
                    hide.SetActive(false);
            });
        }

        /// <summary>A clickable object of the stage; Unity sends OnMouseDown only to an object with a collider.</summary>
        static SpriteButton AddSpriteButton(string name, Transform parent, Vector3 localPosition, UnityAction action)
        {
            // The object takes the given local position under its parent, so it moves with the
            // stage.
            GameObject gameObject = Child(name, parent, localPosition);
            // The collider is added first so the object can receive mouse clicks once the
            // SpriteButton is on it.
            gameObject.AddComponent<BoxCollider>();
            SpriteButton button = gameObject.AddComponent<SpriteButton>();
            // The given action is added to the button's own event, so it runs when the object is
            // clicked.
            button.action.AddListener(action);
            return button;
        }

        static Transform Pose(string name, Transform parent, Vector3 localPosition, float pitch)
        {
            Transform pose = Child(name, parent, localPosition).transform;
            // Only the X rotation is set, so a pose pitches the camera down without yaw or roll;
            // e.g. pitch 15 gives Euler (15, 0, 0).
            pose.localRotation = Quaternion.Euler(pitch, 0f, 0f);
            return pose;
        }

        static Texture[] Textures(string name, int count)
        {
            // Each texture is empty and named by index, e.g. Skin0 to Skin5 for a count of 6; a
            // count of 0 gives an empty array.
            Texture[] textures = new Texture[count];
            for (int i = 0; i < count; i++)
                textures[i] = new Texture { name = name + i };
            return textures;
        }

        /// <summary>The component of that type on a top-level object made so far.</summary>
        static T RootComponent<T>() where T : Component
        {
            // The roots are searched in the order they were made, and the first match wins, so a
            // type on two roots gives the earlier one.
            foreach (GameObject gameObject in roots)
            {
                T component = gameObject.GetComponent<T>();
                if (component != null)
                    return component;
            }
            // A type on no root gives null, which callers that assign through the result must not
            // reach.
            return null;
        }
    }
}
