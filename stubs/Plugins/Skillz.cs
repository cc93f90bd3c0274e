// Stand-in of the Skillz SDK (a tournament and cash-game service). The match state lives in SkillzCrossPlatform's
// internal fields, which the engine host sets to begin a match and to close Skillz.
using System.Collections;
using SkillzSDK;

namespace SkillzSDK
{
    public interface SkillzMatchDelegate
    {
        void OnMatchWillBegin(Match matchInfo);

        void OnSkillzWillExit();
    }

    public class Match
    {
        public string Name { get; internal set; } = "Tournament";
        public bool IsCash { get; internal set; }
        public float EntryCash { get; internal set; }
        public int EntryPoints { get; internal set; }
    }

    public class Player
    {
        public string DisplayName { get; internal set; } = "Skillz Player";
    }
}

public static class SkillzCrossPlatform
{
    internal static SkillzMatchDelegate matchDelegate;
    internal static Match match;
    internal static Hashtable matchRules;
    internal static bool matchInProgress;
    internal static Player player = new Player();
    internal static int? currentScore;
    internal static int? finalScore;

    public static bool IsMatchInProgress() => matchInProgress;

    public static Match GetMatchInfo() => match;

    public static Player GetPlayer() => player;

    /// <summary>The match's rules, each value a string; null when the match has none.</summary>
    public static Hashtable GetMatchRules() => matchRules;

    public static void UpdatePlayersCurrentScore(int score)
    {
        currentScore = score;
        UnityEngine.Debug.Log("Skillz: current score " + score);
    }

    /// <summary>Reports the score and ends the match.</summary>
    public static void ReportFinalScore(int score)
    {
        finalScore = score;
        matchInProgress = false;
        UnityEngine.Debug.Log("Skillz: final score " + score);
    }

    public static void AbortMatch()
    {
        matchInProgress = false;
        UnityEngine.Debug.Log("Skillz: match aborted");
    }

    /// <summary>The match's shared random draws, taken from UnityEngine.Random.</summary>
    public static class Random
    {
        public static float Range(float min, float max) => UnityEngine.Random.Range(min, max);

        public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);
    }
}
