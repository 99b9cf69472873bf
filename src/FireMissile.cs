/*
 * Fires a missile from each missilePosition every fireIntervalMissile seconds, each destroyed
 * after destoryTimeMissile, until StopFire cancels the repeating call.
 */
using UnityEngine;

public class FireMissile : MonoBehaviour {
	public GameObject missile;
	public Transform[] missilePosition = new Transform[1];
	public float destoryTimeMissile = 2.0f;
	public float fireIntervalMissile = 0.4f;
	private Object[] _missile;

	// Use this for initialization
	void Start () {
		_missile = new Object [missilePosition.Length];
		InvokeRepeating("Fire",fireIntervalMissile,fireIntervalMissile);	
	}
	void Fire () {
		// _missile holds only the latest volley's references.
		for(int i = 0; i < missilePosition.Length; i++){
			_missile[i] = Instantiate( missile, missilePosition[i].position, missilePosition[i].rotation );
			Destroy( _missile[i], destoryTimeMissile );
		}
	}
	void StopFire () {
		CancelInvoke("Fire");
	}
}
