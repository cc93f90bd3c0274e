/*
 * Component whose Awake is empty, so attaching it changes nothing.
 */
using UnityEngine;

public class PortraitSetter : MonoBehaviour {

	
	void Awake ()
    {
        
    }
}
