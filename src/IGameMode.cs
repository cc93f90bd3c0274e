/*
 * Contract for a game mode: setup, start, and handling each tap.
 */
using UnityEngine;

public interface IGameMode {

    void Init();
    void StartMode();
    void OnTapInput();

}
