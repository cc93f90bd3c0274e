/*
 * Stores the touch-position list handed to MakeFootballPath by reference, and requires a Football
 * on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Football))]
public class FootballPathFinder : MonoBehaviour {

    private List<Vector3> userInputTouchPositions;

    public FootballPathFinder() {
    }

    public void MakeFootballPath(List<Vector3> userInputPos) {
        userInputTouchPositions = userInputPos;
    }

    private void StartMakingPath() {
    }
}
