/*
 * Coordinates a match from start to end. On the static game-start event it picks an environment,
 * rebuilds difficulty data from the Skillz match rules or from fixed defaults, shows the gameplay
 * root, creates a fresh GameInfo, and activates and initializes the mode object chosen by the mode
 * field; on game end it hides that object again. Between those events it counts shots and goals
 * into gameInfo. It also wraps the SkillzCrossPlatform calls for player name, cash status, score
 * reporting and random numbers. Settings are written straight into other singletons, so those must
 * have run Awake before a match starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the most recently awakened GameManager becomes the shared instance.
    /// </summary>
    public static GameManager Instance;
    public GameObject goGamePlay;
    /// <summary>
    /// Moves between NONE, GAME_PLAY and TUTORIAL through the event handlers below; Update only
    /// reacts to Escape in GAME_PLAY.
    /// </summary>
    public GameState gameState;
    public GameInfo gameInfo;
    /// <summary>
    /// Read by SetMode on each game start to choose gameMode; MULTI_PLAYER also suppresses the
    /// intro animation.
    /// </summary>
    public GameMode mode;

    [Header("Concrete GameMode")]
    public NewChallengeMode newChallengeMode;
    public AcceptChallengeMode acceptChallengeMode;
    public ChallengeMode challengeMode;
    public ArcadeMode arcadeMode;
    public TimeAttackMode timeAttackMode;
    public NotMissMode notMissMode;
    public PracticeMode practiceMode;
    public GoalKeeperMode goalKeeperMode;
    public MissionMode missionMode;

    [Header("ForPlay Anim")]
    public ForPlayAnimation forPlayAnimation;

    [Header("Uncomplete Challenges")]
    public List<GameInfo> uncompleteChallengesInfo;
    public GameInfo acceptChallengeInfo;

    [Header("Fairness Testing Control")]
    public bool isFairnessTestingOn = false;

    public Transform bgParent;

    /// <summary>
    /// Holds the active mode between SetMode and game end. Implementations are cast to
    /// MonoBehaviour, so each must be a component for the activation lines to work.
    /// </summary>
    public IGameMode gameMode;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable, so a disabled GameManager
        // stops counting shots and goals and ignores game start and end.
        EventManager.onGameStart += EventManager_onGameStart;
        EventManager.onTutorialStart += EventManager_onTutorialStart;
        EventManager.onTutorialEnd += EventManager_onTutorialEnd;
        EventManager.onBallShoot += EventManager_onBallShoot;
        EventManager.onGoal += EventManager_onGoal;
        EventManager.onGameEnd += EventManager_onGameEnd;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameState == GameState.GAME_PLAY)
            {
                // Escape leaves a match by fading to the home and top bar views and hiding the
                // gameplay view. RaiseOnGameEnd is passed as the fade callback rather than called
                // here.
                UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject }, new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
            }
        }
    }

    private void Start()
    {
        UIManager.Instance.selectionView.SetTextures();
    }

    private void OnDisable()
    {
        EventManager.onTutorialStart -= EventManager_onTutorialStart;
        EventManager.onTutorialEnd -= EventManager_onTutorialEnd;
        EventManager.onGameStart -= EventManager_onGameStart;
        EventManager.onBallShoot -= EventManager_onBallShoot;
        EventManager.onGoal -= EventManager_onGoal;
        EventManager.onGameEnd -= EventManager_onGameEnd;
    }

    public void StartActualGame()
    {
        // gameMode is only assigned during the game-start handler, so this must follow a raised
        // onGameStart.
        gameMode.StartMode();
    }

    #region SKILLZ
    public string GetSkillzUserName()
    {
        if (IsSkillzMatchRunning())
        {
            return SkillzCrossPlatform.GetPlayer().DisplayName;
        }
        else
        {
            return "Player";
        }
    }

    public bool IsThisMatchWithRealCashGame()
    {

        if (SkillzCrossPlatform.GetMatchInfo().IsCash == true)
        {
            return true;
        }

        return false;
    }

    public bool IsSkillzMatchRunning()
    {
        if (SkillzCrossPlatform.IsMatchInProgress())
            return true;
        return false;
    }

    public void SetGameParameters()
    {
        if (IsSkillzMatchRunning())
        {
            // The rules come back as string values, so every number goes through int.Parse or
            // float.Parse. A key read without an IsNullOrEmpty guard is required, since a missing
            // one hands null to Parse, which throws.
            Hashtable config = SkillzCrossPlatform.GetMatchRules();
            if (config != null)
            {
                SetMatchLength(int.Parse((string)config[Constants.Match_Length]));

                // Each status flag only adds its target type to a list that ResetDifficultyData
                // emptied beforehand; a flag of 0 adds nothing.
                SetStationaryTargetStatus(GetStatus(int.Parse((string)config[Constants.Stationary_Target])));
                SetCornerTargetStatus(GetStatus(int.Parse((string)config[Constants.Corner_Target])));

                SetMovingTargetStatus(GetStatus(int.Parse((string)config[Constants.Moving_Target])));

                // Movement directions are read only when moving targets are enabled; otherwise
                // possibleMovementType stays empty after the reset.
                if (GetStatus(int.Parse((string)config[Constants.Moving_Target])))
                {
                    SetMovingTargetHorizontalMovementStatus(GetStatus(int.Parse((string)config[Constants.Moving_Target_Horizontal])));
                    SetMovingTargetVerticleMovementStatus(GetStatus(int.Parse((string)config[Constants.Moving_Target_Vertical])));
                }

                SetWindStatus(GetStatus(int.Parse((string)config[Constants.Wind])));

                // With wind off, the min and max keys are not read, and WindManager keeps its
                // earlier bounds.
                if (GetStatus(int.Parse((string)config[Constants.Wind])))
                {
                    SetMinWind(int.Parse((string)config[Constants.Min_Wind]));
                    SetMaxWind(int.Parse((string)config[Constants.Max_Wind]));
                }

                SetObstacleStatus(GetStatus(int.Parse((string)config[Constants.Obstacles])));
                string obstacleProbability = (string)config[Constants.Obstacles_Probability];
                // Optional keys are applied only when present. When one is absent, the target
                // singleton keeps its previous value, whether from the inspector or an earlier
                // match.
                if (!string.IsNullOrEmpty(obstacleProbability))
                {
                    SetObstacleProbability(float.Parse(obstacleProbability));
                }

                SetTargets(int.Parse((string)config[Constants.Targets]));
                // Argument order is yellow, red, blue, corner; SetTargetPoints maps them to the
                // perfect, middle, outer and corner scores.
                SetTargetPoints(int.Parse((string)config[Constants.Yellow_Target_Points]), int.Parse((string)config[Constants.Red_Target_Points]), int.Parse((string)config[Constants.Blue_Target_Points]), int.Parse((string)config[Constants.Corner_Points]));
                SetMovingTargetMultiplierPoints(float.Parse((string)config[Constants.Moving_Target_Multiplier]));

                SetNumberOfStreaksToActivateBonusMode(int.Parse((string)config[Constants.Streak_Count]));
                SetTimeDurationOfBonusMode(int.Parse((string)config[Constants.Bonus_Mode_Duration]));

                string pointRingState = (string)config[Constants.Is_Point_Ring_Generate];
                if (!string.IsNullOrEmpty(pointRingState))
                {
                    SetPointRingState(GetStatus(int.Parse(pointRingState)));
                }

                string pointRingMultiplier = (string)config[Constants.Point_Ring_Multiplier];
                if (!string.IsNullOrEmpty(pointRingMultiplier))
                {
                    SetPointRingMultiplier(int.Parse(pointRingMultiplier));
                }

                string pointRingProbability = (string)config[Constants.Point_Ring_Probability];
                if (!string.IsNullOrEmpty(pointRingProbability))
                {
                    SetPointRingProbability(float.Parse(pointRingProbability));
                }

                string pointRingProbabilityWhileObstacle = (string)config[Constants.Point_Ring_Probability_While_Obtacle];
                if (!string.IsNullOrEmpty(pointRingProbabilityWhileObstacle))
                {
                    SetPointRingProbabilityWhileObstacle(float.Parse(pointRingProbabilityWhileObstacle));
                }
            }
            else
            {
                // A running match without rules and no match at all both fall back to the same
                // fixed values.
                SetDefaultData();
            }
        }
        else
        {
            SetDefaultData();
        }
    }

    public int GetSkillzDifficulty()
    {                
            // The result is a random draw through the int overload with bounds 1 and 6, whether or
            // not a match is running.
            if (IsSkillzMatchRunning())
            {
            Hashtable config = SkillzCrossPlatform.GetMatchRules();
            return GetSkillzRandomNumberBetween(1, 6);
        }
            else
            {
            return GetSkillzRandomNumberBetween(1, 6);
            }        
    }

    public void AbortSkillzMatch()
    {
        if (IsSkillzMatchRunning())
        {
            SkillzCrossPlatform.AbortMatch();
        }
    }

    public void SubmitScoreToSkillz(int score)
    {
        if (IsSkillzMatchRunning())
        {
            if (IsThisMatchWithRealCashGame())
            {
                // Analytics events differ by match type: cash matches record EntryCash under
                // Cash_Game, and others record EntryPoints under Z_Game, each with the tournament
                // name.
                string matchName = "Cash_Game";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("amount", SkillzCrossPlatform.GetMatchInfo().EntryCash);
                eventData.Add("tournament_name", SkillzCrossPlatform.GetMatchInfo().Name);
                UnityEngine.Analytics.Analytics.CustomEvent(matchName, eventData);
            }
            else
            {
                string matchName = "Z_Game";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("amount", SkillzCrossPlatform.GetMatchInfo().EntryPoints);
                eventData.Add("tournament_name", SkillzCrossPlatform.GetMatchInfo().Name);
                UnityEngine.Analytics.Analytics.CustomEvent(matchName, eventData);
            }
        }
        // The final score is reported even when no match is in progress; only the analytics event
        // depends on the match check.
        SkillzCrossPlatform.ReportFinalScore(score);
    }

    public void UpdateScoreToSkillz(int score)
    {
        if (IsSkillzMatchRunning())
        {
            SkillzCrossPlatform.UpdatePlayersCurrentScore(score);
        }
    }

    /// <summary>
    /// Two overloads exist. Calls with float arguments use this one, while calls with int literals,
    /// such as 0 and 2 in EnvironmentManager, bind to the int version below.
    /// </summary>
    public float GetSkillzRandomNumberBetween(float minNumber, float maxNumber)
    {
        return SkillzCrossPlatform.Random.Range(minNumber, maxNumber);
    }

    public int GetSkillzRandomNumberBetween(int minNumber, int maxNumber)
    {
        return SkillzCrossPlatform.Random.Range(minNumber, maxNumber);
    }

    void SetDefaultData()
    {
        // Reaching here is logged as an error, even though it is the normal path outside a Skillz
        // match.
        Debug.LogError("NO PARAMETERS FOUND... SETTING MEDIUM DIFFICULTY DATA");
        SetMatchLength(90);

        SetStationaryTargetStatus(true);
        SetCornerTargetStatus(true);
        SetMovingTargetStatus(true);

        // Unlike the rules path, both movement directions and the wind bounds are always set here.
        SetMovingTargetHorizontalMovementStatus(true);
        SetMovingTargetVerticleMovementStatus(true);

        SetWindStatus(false);
        SetMinWind(0);
        SetMaxWind(5);

        SetObstacleStatus(true);
        SetObstacleProbability(50.0f);

        SetTargets(3);
        SetTargetPoints(100, 60, 40, 50);
        SetMovingTargetMultiplierPoints(1.5f);

        SetNumberOfStreaksToActivateBonusMode(3);
        SetTimeDurationOfBonusMode(12);

        SetPointRingState(true);
        SetPointRingMultiplier(2);
        SetPointRingProbability(50.0f);
        SetPointRingProbabilityWhileObstacle(50.0f);
    }

    void ResetDifficultyData()
    {
        // Must run before SetGameParameters, because the status setters only Add. Without this
        // clear, a second match with stationary targets enabled would hold STATIONARY twice, and a
        // disabled type would linger from the previous match.
        TargetGenerator.instance.possibleTargetGeneration.Clear();
        TargetGenerator.instance.possibleMovementType.Clear();
    }

    void SetMatchLength(int metchLength)
    {
        // Only the new-challenge mode receives the match length here.
        newChallengeMode.numberOfSecondsForChallange = metchLength;
    }

    void SetStationaryTargetStatus(bool status)
    {
        if (status)
        {
            TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.STATIONARY);
        }
    }

    void SetMovingTargetStatus(bool status)
    {
        if (status)
        {
            TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.MOVING);
        }
    }

    void SetCornerTargetStatus(bool status)
    {
        if (status)
        {
            TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.CORNER);
        }
    }

    void SetMovingTargetHorizontalMovementStatus(bool status)
    {
        if (status)
        {
            TargetGenerator.instance.possibleMovementType.Add(MovementType.HORIZONTAL);
        }
    }

    void SetMovingTargetVerticleMovementStatus(bool status)
    {
        if (status)
        {
            TargetGenerator.instance.possibleMovementType.Add(MovementType.VERTICLE);
        }
    }

    void SetWindStatus(bool status)
    {
        WindManager.Instance.isUseWind = status;
    }

    void SetMinWind(int minWind)
    {
        WindManager.Instance.minWind = minWind;
    }

    void SetMaxWind(int maxWind)
    {
        WindManager.Instance.maxWind = maxWind;
    }

    void SetObstacleStatus(bool status)
    {
        ObstacleGenerator.instance.canGenerateObstacles = status;
    }

    void SetObstacleProbability(float probability)
    {
        ObstacleGenerator.instance.obstacleGenerationProbability = probability;
    }

    void SetTargets(int targetNumbers)
    {
        TargetGenerator.instance.numberOfTargetsToBeGeneratedAtOnce = targetNumbers;
    }

    void SetTargetPoints(int yellowTarget, int redTarget, int blueTarget, int cornerPoints)
    {
        ScoreManager.Instance.perfectPartHitScore = yellowTarget;
        ScoreManager.Instance.middlePartHitScore = redTarget;
        ScoreManager.Instance.outerPartHitScore = blueTarget;
        ScoreManager.Instance.cornerHitScore = cornerPoints;
    }

    void SetMovingTargetMultiplierPoints(float multiplier)
    {
        ScoreManager.Instance.movingTargetScoreMultiplier = multiplier;
    }

    void SetNumberOfStreaksToActivateBonusMode(int streak)
    {
        FireballMode.Instance.numberOfStreak = streak;
    }

    void SetTimeDurationOfBonusMode(int timeDuration)
    {
        FireballMode.Instance.durationOfModeInSeconds = timeDuration;
    }

    void SetPointRingState(bool state)
    {
        PointRingManager.Instance.isPointRingGenerate = state;
    }

    void SetPointRingMultiplier(int multiplier)
    {
        PointRingManager.Instance.pointRingHitScoreMultiplier = multiplier;
    }

    void SetPointRingProbability(float probability)
    {
        PointRingManager.Instance.pointRingGenerateProbability = probability;
    }

    void SetPointRingProbabilityWhileObstacle(float probability)
    {
        PointRingManager.Instance.pointRingGenerateProbabilityWhileObstacleIsPresent = probability;
    }

    /// <summary>
    /// Any nonzero value, including negative ones, counts as enabled: 0 gives false, while 1 or 2
    /// gives true.
    /// </summary>
    bool GetStatus(int status)
    {
        if (status == 0)
        {
            return false;
        }

        return true;
    }
    #endregion

    /// <summary>
    /// MULTI_PLAYER and MINI_GAME have no mode class; for them the previous value stays, and a null
    /// gameMode throws when it is activated below.
    /// </summary>
    void SetMode()
    {
        switch (mode)
        {
            case GameMode.NEW_CHALLENGE:
                gameMode = newChallengeMode;
                break;
            case GameMode.ACCEPT_CHALLENGE:
                gameMode = acceptChallengeMode;
                break;
            case GameMode.CHALLENGE:
                gameMode = challengeMode;
                break;
            case GameMode.ARCADE:
                gameMode = arcadeMode;
                break;
            case GameMode.TIME_ATTACK:
                gameMode = timeAttackMode;
                break;
            case GameMode.NOT_MISS:
                gameMode = notMissMode;
                break;
            case GameMode.PRACTICE:
                gameMode = practiceMode;
                break;
            case GameMode.GOALKEEPER:
                gameMode = goalKeeperMode;
                break;
            case GameMode.MISSION:
                gameMode = missionMode;
                break;
            default:
                break;
        }
    }

    void EventManager_onGameStart()
    {
        EnvironmentManager.Instance.SelectRandomEnvironment();
        // Order matters: the environment and difficulty are set before the gameplay root is shown,
        // and the mode is chosen before its object is activated and initialized. MatchManager also
        // handles onGameStart and overwrites possibleTargetGeneration and the wind values through
        // its difficulty preset. Whichever of the two handlers subscribed later runs later and
        // leaves the final values.
        ResetDifficultyData();
        SetGameParameters();
        bgParent.gameObject.SetActive(false);
        goGamePlay.SetActive(true);
        gameState = GameState.GAME_PLAY;
        // A new GameInfo per match resets score, shots and goals to zero.
        gameInfo = new GameInfo();
        SetMode();
        (gameMode as MonoBehaviour).gameObject.SetActive(true);
        gameMode.Init();
        if (mode != GameMode.MULTI_PLAYER)
            forPlayAnimation.ShowAnimation();
    }

    void EventManager_onTutorialStart()
    {
        // The tutorial skips environment, difficulty and mode setup; it only shows the gameplay
        // root with a fresh GameInfo.
        goGamePlay.SetActive(true);
        gameInfo = new GameInfo();
        gameState = GameState.TUTORIAL;
        TutorialManager.Instance.StartTutorial();
    }

    void EventManager_onTutorialEnd()
    {
        gameState = GameState.NONE;
        goGamePlay.SetActive(false);
    }

    void EventManager_onBallShoot(Vector3 shootDirection)
    {
        // Shots and goals are counted independently, and Missed in GameInfo is their difference.
        gameInfo.shots++;
    }

    void EventManager_onGoal(Vector3 goalPosition)
    {
        gameInfo.goals++;
    }

    /// <summary>
    /// Deactivates the mode object set at game start. gameMode must be assigned, so raising
    /// onGameEnd before any game start throws here.
    /// </summary>
    void EventManager_onGameEnd()
    {
        (gameMode as MonoBehaviour).gameObject.SetActive(false);
        gameState = GameState.NONE;
        goGamePlay.SetActive(false);
        bgParent.gameObject.SetActive(true);
    }
}

/// <summary>
/// Per-match statistics that GameManager recreates on each game or tutorial start.
/// </summary>
[System.Serializable]
public class GameInfo
{
    public string playerName;
    public int score;
    public int shots;
    public int goals;

    public int seed;

    public List<ShotInput> gameShotInputs = new List<ShotInput>();

    /// <summary>
    /// Must be set to Time.time when timing starts; left at its default of zero, GameTime equals
    /// Time.time itself.
    /// </summary>
    public float startTime;
    
    public int currentShotIndex;

    /// <summary>
    /// Example: 10 shots and 7 goals give 3 missed.
    /// </summary>
    public int Missed
    {
        get
        {
            return this.shots - this.goals;
        }
    }

    public float GameTime
    {
        get
        {
            return Time.time - this.startTime;
        }
    }
}

/// <summary>
/// Serializable, so it is stored with GameInfo's gameShotInputs list when GameInfo is serialized.
/// </summary>
[System.Serializable]
public class ShotInput
{
    public List<Vector3> transformedTouchInputs;

    public Vector3 debugSpherePos;

    public Vector2 pointerDownPosition;

    public Vector2 finalPosition;

    public float shotTime;
}
