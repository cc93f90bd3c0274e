/*
 * Switches the stadium's look between preset environments, looked up by type. Its texture goes
 * onto the banners, ground and stadium, its clouds and skybox are applied, and the player light is
 * turned on when the preset asks for it. The previous selection is kept in a field so that Reset
 * can turn off its clouds and light before the new one is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public static EnvironmentManager Instance;
    [Header("Environment Settings")]
    public List<MeshRenderer> bannerMat;
    public MeshRenderer groundMat;
    public Material stdMat;
    public MeshRenderer stadiumMat;
    public GameObject playerLight;
    public Skybox skybox;

    [Header("Settings")]
    public List<tag.Environment> environments;
    public EnvironmentType envToSet;
    tag.Environment selectedEnvironment;

    private void Awake()
    {
        Instance = this;
    }

    [ContextMenu("Select R")]
    public void SelectRandomEnvironment()
    {
        SetThisEnvironment((EnvironmentType)GameManager.Instance.GetSkillzRandomNumberBetween(0, 2));
    }

    public void SetThisEnvironment(EnvironmentType environmentType)
    {
        Reset();

        // The list must contain an entry for the requested type; otherwise selectedEnvironment is
        // null and the following steps dereference it.
        selectedEnvironment = environments.Find(x => x.environmentType == environmentType);

        SetTextures();
        ShowClouds();
        SetSkyBox();
        SetPlayerLight();
    }

    void SetTextures()
    {
        foreach (MeshRenderer banner in bannerMat)
        {
            foreach (Material material in banner.materials)
                material.mainTexture = selectedEnvironment.stadiumTexture;
        }
        // stdMat is a material asset rather than a renderer, so its texture change reaches every
        // renderer sharing it.
        stdMat.mainTexture = selectedEnvironment.stadiumTexture;
        groundMat.material.mainTexture = selectedEnvironment.stadiumTexture;
        stadiumMat.material.mainTexture = selectedEnvironment.stadiumTexture;
    }

    void ShowClouds()
    {
        selectedEnvironment.cloudPS.gameObject.SetActive(true);
    }

    void SetSkyBox()
    {
        skybox.material = selectedEnvironment.skyBoxMaterial;
    }

    void SetPlayerLight()
    {
        // This only switches the light on; turning it off is left to Reset, which runs at the
        // start of every switch.
        if (selectedEnvironment.isPlayerLight)
        {
            playerLight.SetActive(true);
        }
    }

    void Reset()
    {
        if (selectedEnvironment != null)
        {
            playerLight.SetActive(false);
            selectedEnvironment.cloudPS.gameObject.SetActive(false);
        }
    }
}

namespace tag
{
    [System.Serializable]
    public class Environment
    {
        public EnvironmentType environmentType;
        public Texture stadiumTexture;
        public ParticleSystem cloudPS;
        public Material skyBoxMaterial;
        public bool isPlayerLight;
    }
}
