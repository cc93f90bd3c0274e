using UnityEngine;

public class TwoAxisRotation : MonoBehaviour
{
	public float angleRangeZ;
	public float timeZ;
	public Transform axisZ;

	public float speedY;
	public Transform axisY;
	
	void Update ()
    {
        axisY.Rotate(0, Time.deltaTime * speedY, 0);
        // Time.time % timeZ repeats every timeZ seconds. The resulting angle is the tilt, within
        // ±angleRangeZ.
        axisZ.localRotation = Quaternion.Euler(angleRangeZ* Mathf.Sin(Time.time % timeZ * Mathf.PI * 2), 0, 0);
	}
}
