/*
 * Static JSON helpers over JsonUtility, a column formatter for label/value pairs, and instance
 * helpers that need a scene object: delayed callbacks run as coroutines and random numbers drawn
 * from one shared System.Random.
 */
using UnityEngine;
using System.Collections;
using System;

public class Utility : MonoBehaviour
{

    public static Utility Instance;

    private System.Random randomGen = new System.Random();

    void Awake()
    {
        Instance = this;
    }
    #region Public API
    public static string SerializeObject(object obj)
    {
        return JsonUtility.ToJson(obj);
    }

    public static T DeserializeObject<T>(string value)
    {
        return JsonUtility.FromJson<T>(value);
    }
    
	/// <summary>
	/// Takes alternating label and value strings, one pair per line, label right-aligned in 10
	/// characters and value left-aligned in 10, e.g. ("Score","5") gives "     Score  :  5
	/// ". An odd trailing item is dropped and no newline follows the last pair.
	/// </summary>
	public static string GetDis(params string[] value)
	{ 
		string dis = string.Empty;
		for (int i = 0; i < value.Length / 2; i++)
		{ 
			dis += string.Format("{0,10}  :  {1,-10}", value[i * 2] , value[i * 2 + 1]);
			if (i != value.Length / 2 - 1)
			{
				dis += "\n";
			}
		} 
		return dis;
	}

    public void WaitAndCall(float waitTime, Action action)
    {
        // The coroutine runs on this object and stops if its GameObject is deactivated or
        // destroyed.
        StartCoroutine(DoWaitAndCall(waitTime, action));
    }

    public float GetRandomNumberWithSystemRandom(float lowerLimit, float upperLimit)
    {
        return Remap((float)randomGen.NextDouble(), 0, 1, lowerLimit, upperLimit);
    }
    public int GetRandomNumberWithSystemRandom(int lowerLimit, int upperLimit)
    {
        return (int)Remap((float)randomGen.NextDouble(), 0, 1, lowerLimit, upperLimit);
    }
    #endregion
    #region Private API
    /// <summary>
    /// Linear map without clamping, e.g. 0.25 from [0,1] to [10,20] gives 12.5.
    /// </summary>
    float Remap(float from, float fromMin, float fromMax, float toMin, float toMax)
    {
        var fromAbs = from - fromMin;
        var fromMaxAbs = fromMax - fromMin;

        var normal = fromAbs / fromMaxAbs;

        var toMaxAbs = toMax - toMin;
        var toAbs = toMaxAbs * normal;

        var to = toAbs + toMin;

        return to;
    }

    IEnumerator DoWaitAndCall(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
    #endregion
}
