/*
 * Holds settings for an intro animation. ShowAnimation starts the game straight away through
 * GameManager.StartActualGame, while StartGame first stops coroutines and hides the ribbon effect
 * and the animator object.
 */
using CameraFunctions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForPlayAnimation : MonoBehaviour {

    public Animator animator;
    public bool showAnimation = true;
    public float animTime = 7f;
    public Vector3 startPosition;
    public Vector3 startEularRotation;
    public Transform transformCamLookTarget;

    public Vector3 cameraFxOffset;

    public void ShowAnimation()
    {
        GameManager.Instance.StartActualGame();
    }

    /// <summary>
    /// Pins the ribbon effect to the camera every frame at cameraFxOffset in camera space, tilted
    /// 90 degrees about the camera's X axis, until StartGame stops all coroutines.
    /// </summary>
    IEnumerator FollowFxtoCamera()
    {
        Transform fx = FXManager.Instance.goRibbonFX.transform;

        Transform camera = CameraManager.Instance.transform;

        while (true)
        {
            
            fx.position = camera.TransformPoint(cameraFxOffset);
            fx.rotation = camera.rotation * Quaternion.Euler(90, 0, 0);
            yield return null;
        }
        
    }

    void StartGame()
    {
        StopAllCoroutines();
        FXManager.Instance.goRibbonFX.SetActive(false);
        animator.gameObject.SetActive(false);
        GameManager.Instance.StartActualGame();
    }
}
