/*
 * Game mode whose Init, StartMode and OnTapInput do nothing.
 */
using UnityEngine;

public class GoalKeeperMode : MonoBehaviour, IGameMode
{
    public void Init()
    {

    }

    public void StartMode()
	{
		
	}

	public void OnTapInput()
	{

	}
}
