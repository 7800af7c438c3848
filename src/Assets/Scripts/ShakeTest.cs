/*
 * Shakes the main camera for a set time, putting its x and y at fresh random values near zero each
 * frame while keeping its z, then restores its starting position.
 */
using UnityEngine;
using System.Collections;

public class ShakeTest : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	}

	public void ShakeCamera(float mag, float dur)
	{
		StartCoroutine(Shake(mag, dur));
	}

	IEnumerator Shake(float magnitude, float duration)
	{
		float elapsed = 0f;

		Vector3 originalCamPos = Camera.main.transform.position;

		while(elapsed < duration)
		{
			elapsed += Time.deltaTime;

			float percentComplete = elapsed / duration;
			// The damper stays 1 until 75% of the time has passed, then falls to 0; at 87.5% it is
			// 1 - 0.5 = 0.5.
			float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f ,1f);

			float x = Random.value * 2f - 1f;
			float y = Random.value * 2f - 1f;
			x *= magnitude*damper;
			y *= magnitude*damper;

			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);

			yield return null;
		}

		Camera.main.transform.position = originalCamPos;
	}
}
