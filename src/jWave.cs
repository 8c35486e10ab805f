/*
 * Each frame, moves the object left along its own x axis by 0.01 × moveSpeed units per second, and
 * jumps it back to local x -404 once it reaches -870.
 */
using UnityEngine;

public class jWave : MonoBehaviour {
	public float moveSpeed = 1.0f;
	
	void LateUpdate () {
		transform.Translate(-0.01f * moveSpeed * Time.deltaTime, 0, 0);
		
		if(transform.localPosition.x <= -870)
		{
			transform.localPosition = new Vector3(-404f, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
