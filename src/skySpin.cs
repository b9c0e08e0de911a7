/*
 * Turns the object around the world y axis at spinSpeed degrees per second, plus a random 0 to 0.2
 * each frame; a speed of zero or less stops it.
 */
using UnityEngine;

public class skySpin : MonoBehaviour {
	public float spinSpeed;

    void Update() {
        if (spinSpeed <= 0)
        {
            return;
        }

        float randomOffset = Random.Range(0.0f, 0.2f);
		Vector3 rot = transform.rotation.eulerAngles;
        rot.y += Time.deltaTime * (spinSpeed + randomOffset);
        transform.rotation = Quaternion.Euler(rot);
    }
}
