/*
 * Runs a twin-barrel enemy tank that steers toward a point in front of the player, flashes red
 * when hit, scores on death and removes itself when far away. Each shot fires from
 * missilePosition1 and, 0.3 s later, from missilePosition2. Fire1 is gated by _fire, which
 * CheckFireRange sets from the last re-aim vector every 0.9 s after the first 10 s. After 30 s,
 * AutoFireOn adds long-range shots every second.
 */
using UnityEngine;

public class EnemyTankB : MonoBehaviour {
	private GameObject gameManager;
	private Transform thisTransform;
	private GameObject target;
	private Transform frontTarget;
	private float trackingTime;
	public float speed = 1.2f;
	public int hp = 20;
	public int getPoint = 3;
	public int damage = 1;
	public float fireRange = 6;
	public GameObject explosion;
	private Vector3 direction;
	
	public GameObject missile;
	public Transform missilePosition1;
	public Transform missilePosition2;
	public float destoryTimeMissile = 2.0f;
	public float fireIntervalMissile = 3.0f;
	private bool _fire;
	
	private Renderer rend;
	private Color currentColor;
	
	void Awake (){
		thisTransform = transform;
		gameManager = GameObject.FindGameObjectWithTag ("GameController");
		target = GameObject.FindGameObjectWithTag("Player");
		// Expects a child named targetFront under the player object.
		frontTarget = target.transform.Find("targetFront").transform;
	}
	
	// Use this for initialization
	void Start () {
		direction = new Vector3(Random.Range(-1f,1f),0, Random.Range(-1f,1f));
		speed += Random.Range(-speed*0.3f, speed*0.3f) + Time.timeSinceLevelLoad/400;
		// Squared for comparison with sqrMagnitude; the default 6 becomes 36.
		fireRange *= fireRange;
		// The cap on the first re-aim delay shrinks with play time, floored at 1: at playTime 600
		// it is 3.
		float trakingTimeLevel = 5 - ProjectData.playTime/300;
		if(trakingTimeLevel < 1) trakingTimeLevel = 1;
		trackingTime = Random.Range(0.2f,trakingTimeLevel);
		Invoke("TrackingPlayer",trackingTime);
		InvokeRepeating("CheckFireRange",10.0f,0.9f);
		Invoke("AutoFire",30.0f);
		InvokeRepeating("Fire1",fireIntervalMissile,fireIntervalMissile);	
		InvokeRepeating("SelfDestory",10.0f,2);
		rend = GetComponent<Renderer>();
		currentColor = rend.material.color;
	}
	void TrackingPlayer(){
		direction = frontTarget.transform.position - thisTransform.position;
		float sqrLen = direction.sqrMagnitude;
		// Switches to the player itself once the front point is within about 5.5 units (30
		// squared).
		if(sqrLen  <30) {		
			direction = target.transform.position - thisTransform.position;
		}
	}
	void CheckFireRange(){
		float sqrLen = direction.sqrMagnitude;
		// Compares against the vector from the last re-aim, so range lags the real position by up
		// to one re-aim delay.
		if(fireRange > sqrLen) {
			_fire = true;
		}
		else {
			_fire = false;
		}
	}
	void Fire1 () {
		if(_fire) {
			var newMissile = Instantiate( missile, missilePosition1.position, missilePosition1.rotation );
			Destroy( newMissile, destoryTimeMissile );
			// The second barrel fires 0.3 s after the first.
			Invoke("Fire2",0.3f);
		}
	}	
	/// <summary>
	/// Fire2 has no _fire check of its own; it only runs when Fire1 or AutoFireOn schedules it.
	/// </summary>
	void Fire2 () {
		var newMissile = Instantiate( missile, missilePosition2.position, missilePosition2.rotation );
		Destroy( newMissile, destoryTimeMissile );
	}	
	void AutoFire () {
		// This holds only until CheckFireRange next recomputes _fire.
		_fire = true;
		InvokeRepeating("AutoFireOn",1.0f,1.0f);
	}	
	void AutoFireOn () {
		float sqrLen = direction.sqrMagnitude;
		// Long-range shots fire only beyond about 24.5 units (600 squared).
		if(sqrLen  > 600) {
			var newMissile = Instantiate( missile, missilePosition1.position, missilePosition1.rotation );
			Destroy( newMissile, destoryTimeMissile );
			Invoke("Fire2",0.3f);
		}
	}	
	// Update is called once per frame
	void Update () {
		if(trackingTime > 0) {
			trackingTime -= Time.deltaTime;
		}
		else {			
			trackingTime = Random.Range(0.3f,4.0f);
			TrackingPlayer();
		}			
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * speed);
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	void ApplyDamage (int i){
		hp -= i;
		if(hp <= 0) {
			Instantiate(explosion, thisTransform.position, thisTransform.rotation);	
			gameManager.SendMessage("GetPoint", getPoint);
			thisTransform.GetComponent<SphereCollider>().enabled = false;
			// Removal waits 0.07 s with the collider off, so no further hits land in that window.
			Destroy	(gameObject,0.07f);
		}
		rend.material.color = Color.red;
		Invoke("ReturnColor",0.1f);
	}
	void ReturnColor () {
		rend.material.color = currentColor;
	}
	void OnTriggerEnter (Collider Coll)	{
		if(Coll.CompareTag("Player"))	{
			// Ramming damages the player and destroys the tank without sending GetPoint.
			Coll.gameObject.SendMessage("ApplyDamage", damage);
			Instantiate(explosion, thisTransform.position, thisTransform.rotation);	
			Destroy	(gameObject);
		}
	}	
	void SelfDestory(){
		float sqrLen = direction.sqrMagnitude;
		if(sqrLen > 30 * 30) {
			Destroy(gameObject);
		}
	}
}
