// The game's part of the scene: the managers, the difficulty settings, the two environments, the mode objects, the
// opening animation and the tutorial with its eight steps.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>The Skillz match delegate, for the host's `match` command.</summary>
        public static GameController gameController;

        /// <summary>
        /// Reads goGamePlay, environmentRoot and circularTarget, which BuildGameplay assigns, so
        /// BuildGameplay must run first; otherwise goGamePlay.transform would throw a
        /// NullReferenceException.
        /// </summary>
        static void BuildGame()
        {
            // A plain object, not a component; the host's match command hands it to
            // EngineHost.BeginSkillzMatch.
            gameController = new GameController();

            // MatchManager is enabled before GameManager, so its game-start handler runs first and the match rules win.
            MatchManager matchManager = Root("MatchManager").AddComponent<MatchManager>();
            // Five settings for intensities 1 to 5, with arguments in NewDifficulty's order:
            // stationary and moving scale, motion length, motion time, corner triangle length,
            // obstacles, wind, and the wind range. Each level up shrinks both scale ranges by 0.1,
            // lengthens motion by 0.25, cuts motion time by a second and shortens the triangle.
            // Corner targets join at level 2, and moving targets and obstacles at 3. Wind is
            // enabled from level 4, with intensity 0 to 3 there and 2 to 5 at level 5.
            matchManager.difficultySettings.difficultySettings = new List<DifficultySetting>
            {
                NewDifficulty(1, new[] { TargetType.STATIONARY }, new Vector2(1.1f, 1.2f), new Vector2(1f, 1.1f),
                    new Vector2(1f, 1.5f), new Vector2(6f, 7f), new Vector2(1.4f, 1.6f), false, false, 0, 0),
                NewDifficulty(2, new[] { TargetType.STATIONARY, TargetType.CORNER }, new Vector2(1f, 1.1f), new Vector2(0.9f, 1f),
                    new Vector2(1.25f, 1.75f), new Vector2(5f, 6f), new Vector2(1.3f, 1.5f), false, false, 0, 3),
                NewDifficulty(3, new[] { TargetType.STATIONARY, TargetType.CORNER, TargetType.MOVING }, new Vector2(0.9f, 1f),
                    new Vector2(0.8f, 0.9f), new Vector2(1.5f, 2f), new Vector2(4f, 5f), new Vector2(1.1f, 1.3f), true, false, 0, 5),
                NewDifficulty(4, new[] { TargetType.STATIONARY, TargetType.CORNER, TargetType.MOVING }, new Vector2(0.8f, 0.9f),
                    new Vector2(0.7f, 0.8f), new Vector2(1.75f, 2.25f), new Vector2(3f, 4f), new Vector2(1f, 1.2f), true, true, 0, 3),
                NewDifficulty(5, new[] { TargetType.STATIONARY, TargetType.CORNER, TargetType.MOVING }, new Vector2(0.7f, 0.8f),
                    new Vector2(0.6f, 0.7f), new Vector2(2f, 2.5f), new Vector2(2f, 3f), new Vector2(0.8f, 1f), true, true, 2, 5),
            };

            ScoreManager scoreManager = Root("ScoreManager").AddComponent<ScoreManager>();
            // Target hits score 100, 60 and 40 from the centre out, the same values BuildGoal
            // gives the circular target's inner, middle and outer rings; a corner hit scores 50.
            scoreManager.perfectPartHitScore = 100;
            scoreManager.middlePartHitScore = 60;
            scoreManager.outerPartHitScore = 40;
            scoreManager.cornerHitScore = 50;
            scoreManager.movingTargetScoreMultiplier = 1.5f;
            scoreManager.additionalScoreMultiplier = 3;

            DataManager dataManager = Root("DataManager").AddComponent<DataManager>();
            // Ball 0 starts owned and has no price; balls 1 to 3 cost 1000, 2000 and 5000. Each id
            // equals its array index.
            dataManager.defaultBallInfo = new[]
            {
                new BallInfo { id = 0, isBought = true },
                new BallInfo { id = 1, buyValue = 1000 },
                new BallInfo { id = 2, buyValue = 2000 },
                new BallInfo { id = 3, buyValue = 5000 },
            };
            // All six skins and all four cloths start owned, with ids 0 to 5 and 0 to 3 matching
            // their indexes.
            dataManager.defaultCharacterSkinInfo = new CharacterSkinInfo[6];
            for (int i = 0; i < 6; i++)
                dataManager.defaultCharacterSkinInfo[i] = new CharacterSkinInfo { id = i, isBought = true };
            dataManager.defaultCharacterClothInfo = new CharacterClothInfo[4];
            for (int i = 0; i < 4; i++)
                dataManager.defaultCharacterClothInfo[i] = new CharacterClothInfo { id = i, isBought = true };

            Root("PlayerDataManager").AddComponent<PlayerDataManager>();
            Root("SoundManager").AddComponent<SoundManager>();
            Root("Utility").AddComponent<Utility>();
            Root("EventManager").AddComponent<EventManager>();
            BuildEnvironments();

            GameManager gameManager = Root("GameManager").AddComponent<GameManager>();
            gameManager.goGamePlay = goGamePlay;
            // GameManager starts in NEW_CHALLENGE, which BuildModes sets to 90 seconds after a
            // 3-second countdown.
            gameManager.mode = GameMode.NEW_CHALLENGE;
            gameManager.bgParent = Root("Background").transform;
            BuildModes(gameManager);

            // The opening animation sits under goGamePlay, so it is active only while that object
            // is. Its Animator is on a child, and the camera effect is offset 2 units along z.
            ForPlayAnimation forPlayAnimation = Child("ForPlayAnimation", goGamePlay.transform).AddComponent<ForPlayAnimation>();
            forPlayAnimation.animator = Child("ForPlayAnimator", forPlayAnimation.transform).AddComponent<Animator>();
            forPlayAnimation.cameraFxOffset = new Vector3(0f, 0f, 2f);
            gameManager.forPlayAnimation = forPlayAnimation;

            BuildTutorial();
        }

        static DifficultySetting NewDifficulty(int intensity, TargetType[] targets, Vector2 stationaryScale, Vector2 movingScale,
            Vector2 motionLength, Vector2 motionTime, Vector2 triangleLength, bool obstacles, bool wind, int minWind, int maxWind)
        {
            // The target types are copied into a new list, so the setting does not share the array
            // passed in.
            return new DifficultySetting
            {
                difficultyIntensity = intensity,
                possibleTargetGeneration = new List<TargetType>(targets),
                targetScaleRange_Stationary = stationaryScale,
                targetScaleRange_Moving = movingScale,
                lengthOfMotionRange_Moving = motionLength,
                motionTimeRange_Moving = motionTime,
                triangleLengthRange_Corner = triangleLength,
                canGenerateObstacles = obstacles,
                canUseWind = wind,
                minWindIntensity = minWind,
                maxWindIntensity = maxWind,
            };
        }

        /// <summary>The stadium's renderers, sky and light under environmentRoot, and a day and a night setting.</summary>
        static void BuildEnvironments()
        {
            EnvironmentManager environmentManager = Root("EnvironmentManager").AddComponent<EnvironmentManager>();
            // stdMat and the Stands renderer share one material instance, so a change to it shows
            // in both; the pitch and the banners each get their own. The banner renderer is
            // appended to the bannerMat list the component already holds.
            environmentManager.stdMat = new Material { name = "Stadium" };
            environmentManager.stadiumMat = StadiumRenderer("Stands", environmentManager.stdMat);
            environmentManager.groundMat = StadiumRenderer("Pitch", new Material { name = "Pitch" });
            environmentManager.bannerMat.Add(StadiumRenderer("Banners", new Material { name = "Banner" }));
            // The player light starts inactive; of the two environments, only night sets
            // isPlayerLight.
            environmentManager.playerLight = Child("PlayerLight", environmentRoot, false);
            environmentManager.skybox = Child("Sky", environmentRoot).AddComponent<Skybox>();
            // Day is added before night, so index 0 is DAY and index 1 is NIGHT.
            environmentManager.environments.Add(NewEnvironment(EnvironmentType.DAY, false));
            environmentManager.environments.Add(NewEnvironment(EnvironmentType.NIGHT, true));
        }

        static MeshRenderer StadiumRenderer(string name, Material material)
        {
            MeshRenderer renderer = Child(name, environmentRoot).AddComponent<MeshRenderer>();
            renderer.sharedMaterial = material;
            return renderer;
        }

        static tag.Environment NewEnvironment(EnvironmentType type, bool isPlayerLight)
        {
            // Asset names are built from the enum: DAY gives "DAYStadium", "DAYClouds" and
            // "DAYSky". The clouds sit on an inactive child of environmentRoot.
            return new tag.Environment
            {
                environmentType = type,
                stadiumTexture = new Texture { name = type + "Stadium" },
                cloudPS = Child(type + "Clouds", environmentRoot, false).AddComponent<ParticleSystem>(),
                skyBoxMaterial = new Material { name = type + "Sky" },
                isPlayerLight = isPlayerLight,
            };
        }

        /// <summary>One object per mode under goGamePlay, inactive until its mode starts.</summary>
        static void BuildModes(GameManager gameManager)
        {
            // New Challenge runs 90 seconds after a 3-second countdown; Accept Challenge, below,
            // runs 30.
            gameManager.newChallengeMode = ModeObject<NewChallengeMode>();
            gameManager.newChallengeMode.numberOfSecondsForChallange = 90;
            gameManager.newChallengeMode.numberOfSecondsForCountdown = 3;

            gameManager.acceptChallengeMode = ModeObject<AcceptChallengeMode>();
            gameManager.acceptChallengeMode.numberOfSecondsForChallange = 30;
            // The one circular target from BuildGoal is shared by the accept-challenge, challenge,
            // time-attack and mission modes.
            gameManager.acceptChallengeMode.circularTarget = circularTarget;

            gameManager.challengeMode = ModeObject<ChallengeMode>();
            gameManager.challengeMode.circularTarget = circularTarget;
            // Two 30-second challenges: the first from 0 to 100, the second from 50 to 200.
            gameManager.challengeMode.challenges = new[]
            {
                new ChallengeInfo { startScore = 0, targetScore = 100, time = 30 },
                new ChallengeInfo { startScore = 50, targetScore = 200, time = 30 },
            };

            gameManager.arcadeMode = ModeObject<ArcadeMode>();
            // Arcade and time attack share a score range of 1 to 3 and a multiplier of 10; arcade
            // allows 3 chances and time attack 30 seconds.
            gameManager.arcadeMode.maxChance = 3;
            gameManager.arcadeMode.minScore = 1;
            gameManager.arcadeMode.maxScore = 3;
            gameManager.arcadeMode.scoreMultiplier = 10;

            gameManager.timeAttackMode = ModeObject<TimeAttackMode>();
            gameManager.timeAttackMode.time = 30;
            gameManager.timeAttackMode.minScore = 1;
            gameManager.timeAttackMode.maxScore = 3;
            gameManager.timeAttackMode.scoreMultiplier = 10;
            gameManager.timeAttackMode.circularTarget = circularTarget;

            gameManager.notMissMode = ModeObject<NotMissMode>();
            gameManager.notMissMode.scores = new[] { 10, 20, 30 };

            gameManager.practiceMode = ModeObject<PracticeMode>();
            gameManager.practiceMode.maxChance = 3;
            gameManager.practiceMode.scores = new[] { 10, 20, 30 };

            // Goal keeper mode gets no settings beyond its object.
            gameManager.goalKeeperMode = ModeObject<GoalKeeperMode>();

            gameManager.missionMode = ModeObject<MissionMode>();
            gameManager.missionMode.circularTarget = circularTarget;
            gameManager.missionMode.scores = new[] { 1, 2 };
            // Two missions, each won when its property reaches the value: 100 score in a 30-second
            // time attack on the circular target, and 3 goals in arcade with 3 chances and a time
            // of 0.
            gameManager.missionMode.missionDetail = new[]
            {
                NewMission("Target Practice", "Score 100 on the target within 30 seconds.", GameMode.TIME_ATTACK, 30, 0, true,
                    Property.SCORE, 100),
                NewMission("Hat-trick", "Score 3 goals before you miss 3 times.", GameMode.ARCADE, 0, 3, false,
                    Property.GOAL, 3),
            };
        }

        static T ModeObject<T>() where T : Component, new()
        {
            // The object is named after the type, such as "ArcadeMode", so host commands can find
            // it by that name once the game activates it.
            return Child(typeof(T).Name, goGamePlay.transform, false).AddComponent<T>();
        }

        static MissionDetail NewMission(string title, string dis, GameMode mode, int time, int maxChance, bool isCircularTarget,
            Property property, int value)
        {
            // Every win condition uses GRATER_OR_EQUAL, so reaching the value exactly wins.
            return new MissionDetail
            {
                title = title,
                dis = dis,
                mode = mode,
                time = time,
                maxChance = maxChance,
                isCircularTarget = isCircularTarget,
                winCondition = new Condition { property = property, comparision = Comparision.GRATER_OR_EQUAL, value = value },
            };
        }

        /// <summary>
        /// TutorialManager and its steps in order, each inactive until the manager starts it. The ball stands 20 units in
        /// front of the goal's centre, where the ball position reference starts; the targets stand on the goal line.
        /// </summary>
        static void BuildTutorial()
        {
            TutorialManager tutorialManager = Root("TutorialManager").AddComponent<TutorialManager>();
            // Tutorial hand animations go under a child of goGamePlay; the hand prefab is a bare
            // SpriteRenderer object kept under prefabs.
            tutorialManager.gameplayAnimationParent = Child("TutorialHands", goGamePlay.transform).transform;
            GameObject hand = Child("Hand", prefabs);
            hand.AddComponent<SpriteRenderer>();
            tutorialManager.handObjectPrefab = hand;
            // One SwipeHands controller is shared by steps one, two, four, five and seven. Step
            // three gets none, and step six gets its own TapHands controller as its secondary.
            RuntimeAnimatorController hands = new RuntimeAnimatorController { name = "SwipeHands" };
            // One Vector3 is reused, so steps one to seven all put the ball at the same spot.
            Vector3 ball = new Vector3(0f, 0.25f, -20f);

            TutorialStepZero zero = TutorialStep<TutorialStepZero>(tutorialManager);
            zero.waitTime = 3f;
            zero.messageToDisplay = "Welcome! Swipe from the ball towards the goal to shoot.";

            TutorialStepOne one = TutorialStep<TutorialStepOne>(tutorialManager);
            one.ballPos = TutorialPoint("BallPos", one, ball);
            // Targets stand at y 1.2, about half the goal's 2.44 height, 1.5 units left or right
            // of the centre.
            one.stationaryTargetPos = TutorialPoint("TargetPos", one, new Vector3(-1.5f, 1.2f, 0f));
            one.handsAnimator = hands;
            one.messageToDisplay = "Swipe the ball into the target.";

            TutorialStepTwo two = TutorialStep<TutorialStepTwo>(tutorialManager);
            two.ballPos = TutorialPoint("BallPos", two, ball);
            two.stationaryTargetPos = TutorialPoint("TargetPos", two, new Vector3(-1.5f, 1.2f, 0f));
            two.handsAnimator = hands;
            two.messageToDisplay = "Hit the centre of the target for 100 points.";

            TutorialStepThree three = TutorialStep<TutorialStepThree>(tutorialManager);
            three.ballPos = TutorialPoint("BallPos", three, ball);
            // The moving target travels between x −2.5 and 2.5, inside the mouth's 3.66
            // half-width.
            three.leftMostPos = TutorialPoint("LeftMostPos", three, new Vector3(-2.5f, 1.2f, 0f));
            three.rightMostPos = TutorialPoint("RightMostPos", three, new Vector3(2.5f, 1.2f, 0f));
            three.messageToDisplay = "Hit the moving target.";

            TutorialStepFour four = TutorialStep<TutorialStepFour>(tutorialManager);
            four.ballPos = TutorialPoint("BallPos", four, ball);
            four.stationaryTargetPos = TutorialPoint("TargetPos", four, new Vector3(1.5f, 1.2f, 0f));
            four.handsAnimator = hands;
            four.messageToDisplay = "The wind pushes the ball. Aim against it.";

            TutorialStepFive five = TutorialStep<TutorialStepFive>(tutorialManager);
            five.ballPos = TutorialPoint("BallPos", five, ball);
            five.stationaryTargetPos = TutorialPoint("TargetPos", five, new Vector3(1.5f, 1.2f, 0f));
            five.handsAnimator = hands;
            five.messageToDisplay = "Curve your swipe to bend the ball around the wall.";

            TutorialStepSix six = TutorialStep<TutorialStepSix>(tutorialManager);
            six.ballPos = TutorialPoint("BallPos", six, ball);
            // stationaryTargetPos is a list the step already holds; the three points are appended
            // in the order written.
            six.stationaryTargetPos.Add(TutorialPoint("TargetPosLeft", six, new Vector3(-1.5f, 1.2f, 0f)));
            six.stationaryTargetPos.Add(TutorialPoint("TargetPosCentre", six, new Vector3(-2.5f, 1.2f, 0f)));
            six.stationaryTargetPos.Add(TutorialPoint("TargetPosRight", six, new Vector3(1.5f, 1.2f, 0f)));
            // The corner target sits on the goal's top corner at x 3.66 and y 2.44, the
            // GoalHalfWidth and GoalHeight of Scene.Gameplay.
            six.cornerTargetPosition = TutorialPoint("CornerPos", six, new Vector3(3.66f, 2.44f, 0f));
            six.handsSecondaryAnimator = new RuntimeAnimatorController { name = "TapHands" };
            six.primaryMessageToDisplay = "Hit a centre or the corner 3 times in a row.";
            six.secondaryMessageToDisplay = "Fireball! Every hit scores double.";
            // A streak of 3 and a 10-second bonus apply to this step; the FireballMode in
            // BuildManagers uses 3 hits and 12 seconds.
            six.numberOfStreakToSet = 3;
            six.numberOfSecondsForBonusMode = 10;
            six.defaultNumberOfStreak = 0;

            TutorialStepSeven seven = TutorialStep<TutorialStepSeven>(tutorialManager);
            seven.ballPos = TutorialPoint("BallPos", seven, ball);
            seven.stationaryTargetPos = TutorialPoint("TargetPos", seven, new Vector3(-1.5f, 1.2f, 0f));
            seven.handsAnimator = hands;
            seven.messageToDisplay = "Shoot through the ring to double your points.";
        }

        static T TutorialStep<T>(TutorialManager tutorialManager) where T : BaseTutorialStep, new()
        {
            T step = Child(typeof(T).Name, tutorialManager.transform, false).AddComponent<T>();
            // The index is the list's count before the add, so steps are numbered 0 to 7 in call
            // order; reordering the calls renumbers them.
            step.tutorialStepIndex = tutorialManager.tutorialSteps.Count;
            tutorialManager.tutorialSteps.Add(step);
            return step;
        }

        static Transform TutorialPoint(string name, Component step, Vector3 position)
        {
            // Points are children of their own step, so several steps can each have a "BallPos"
            // without clashing under one parent.
            return Child(name, step.transform, position).transform;
        }
    }
}
