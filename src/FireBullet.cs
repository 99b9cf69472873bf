/*
 * Fires bullets from each bulletPosition on a fixed interval, skipping volleys at random, until
 * StopFire cancels the timer.
 */
using UnityEngine;

public class FireBullet : MonoBehaviour {
	public GameObject bullet;
	public Transform[] bulletPosition = new Transform[1];
	public float destoryTimeBullet = 1.0f;
	public float fireIntervalBullet = 0.4f;
	private Object[] _bullet;

	// Use this for initialization
	void Start () {
		_bullet = new Object [bulletPosition.Length];
		InvokeRepeating("Fire",fireIntervalBullet,fireIntervalBullet);	
	}
	void Fire () {
		// The integer Random.Range excludes its max, so 0, 1 or 2 is drawn and a volley fires two
		// times in three.
		if(Random.Range(0,3) < 2) {
			for(int i = 0; i < bulletPosition.Length; i++){
				_bullet[i] = Instantiate( bullet, bulletPosition[i].position, bulletPosition[i].rotation );
				Destroy( _bullet[i], destoryTimeBullet );
			}
		}
	}
	void StopFire () {
		CancelInvoke("Fire");
	}
}
