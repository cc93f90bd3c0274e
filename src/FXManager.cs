using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns the short-lived effects of a shot at world positions. Each copy destroys itself after
/// fxLifetime seconds. goRibbonFX is the scene's ribbon, which ForPlayAnimation drives.
/// </summary>
public class FXManager : MonoBehaviour
{
    public static FXManager Instance;

    public GameObject goRibbonFX;

    [Header("Prefabs")]
    public Text scoreTextPrefab;
    /// <summary>
    /// A world-space canvas, which a UI text needs to be drawn.
    /// </summary>
    public Transform scoreTextParent;
    public GameObject fireParticlesPrefab;
    public GameObject wrongSignPrefab;
    public GameObject hitEffectPrefab;
    public GameObject goalpostFXPrefab;

    [Header("Settings")]
    public float fxLifetime = 2f;
    /// <summary>
    /// One colour per ShotHitType value; NONE's is for texts shown without a zone.
    /// </summary>
    public Color[] scoreTextColors;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowScoreTextFX(string text, Vector3 position)
    {
        ShowScoreTextFX(text, position, (int)ShotHitType.NONE);
    }

    /// <summary>
    /// zone is a target's GetTargetHitRegion, which picks the text's colour.
    /// </summary>
    public void ShowScoreTextFX(string text, Vector3 position, int zone)
    {
        Text scoreText = Instantiate(scoreTextPrefab, position, Quaternion.identity, scoreTextParent);
        scoreText.text = text;
        scoreText.color = scoreTextColors[zone];
        Destroy(scoreText.gameObject, fxLifetime);
    }

    public void ShowFireParticles(Vector3 position)
    {
        SpawnFX(fireParticlesPrefab, position, Quaternion.identity);
    }

    public void ShowWrongSign(Vector3 position)
    {
        SpawnFX(wrongSignPrefab, position, Quaternion.identity);
    }

    public void ShowHitEffect(Vector3 position, Quaternion rotation)
    {
        SpawnFX(hitEffectPrefab, position, rotation);
    }

    public void ShowGoalpostFX(Vector3 position)
    {
        SpawnFX(goalpostFXPrefab, position, Quaternion.identity);
    }

    private void SpawnFX(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject fx = Instantiate(prefab, position, rotation);
        Destroy(fx, fxLifetime);
    }
}
