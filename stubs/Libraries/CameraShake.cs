// Stand-in for the CameraShake script (shakes the camera while enabled): nothing is drawn, so the
// shake amount only runs down over game time.
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public float shake;

	void Update()
	{
		if (shake > 0f) shake = Mathf.Max(0f, shake - Time.deltaTime);
	}
}
