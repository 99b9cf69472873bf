/*
 * Every wheelIntaval seconds from Start on, spawns a wheel mark at each of two anchors and
 * destroys each copy three seconds later, so about 18 pairs exist at once with the default.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {
	public GameObject wheelMark;
	public Transform wheelMarkPosL;
	public Transform wheelMarkPosR;
	public float wheelIntaval = 0.16f;

	// Use this for initialization
	void Start () {
		InvokeRepeating("WheelMark", wheelIntaval, wheelIntaval);
	}

	void WheelMark () {
		Object wheelClone1 = Instantiate(wheelMark, wheelMarkPosL.position, wheelMarkPosL.rotation);
		Object wheelClone2 = Instantiate(wheelMark, wheelMarkPosR.position, wheelMarkPosR.rotation);
		Destroy(wheelClone1, 3f);
		Destroy(wheelClone2, 3f);
	}
}
