/*
 * Runs a shooting enemy tank that steers toward a point in front of the player, fires missile
 * volleys when in range, and after 30 s also fires at long range. Several timers from Start share
 * direction and _fire. TrackingPlayer sets direction and CheckFireRange turns it into _fire, which
 * Fire reads; AutoFireOn and SelfDestory also read direction. Ramming the player damages the
 * player and destroys the tank without awarding points.
 */
using UnityEngine;

public class EnemyTank : MonoBehaviour {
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
	public Transform[] missilePosition = new Transform[1];
	public float destoryTimeMissile = 2.0f;
	public float fireIntervalMissile = 3.0f;
	private Object[] _missile;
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
		// Squared so CheckFireRange can compare it with sqrMagnitude; 6 becomes 36.
		fireRange *= fireRange;
		// The cap on the first re-aim delay starts at 4 and shrinks with play time, floored at 1:
		// at playTime 300 it is 3.
		float trakingTimeLevel = 4 - ProjectData.playTime/300;
		if(trakingTimeLevel < 1) trakingTimeLevel = 1;
		trackingTime = Random.Range(0.2f,trakingTimeLevel);
		Invoke("TrackingPlayer",trackingTime);
		InvokeRepeating("CheckFireRange",5.0f,1.2f);
		Invoke("AutoFire",30.0f);
		InvokeRepeating("SelfDestory",10.0f,2);
		_missile = new Object [missilePosition.Length];
		InvokeRepeating("Fire",fireIntervalMissile,fireIntervalMissile);	
		rend = GetComponent<Renderer>();
		currentColor = rend.material.color;
	}
	void TrackingPlayer(){
		// Aims at the front point unless that point is within about 5.5 units (30 squared); then
		// it aims at the player directly.
		direction = frontTarget.transform.position - thisTransform.position;
		float sqrLen = direction.sqrMagnitude;
		if(sqrLen  <30) {		
			direction = target.transform.position - thisTransform.position;
		}
	}
	void CheckFireRange(){
		float sqrLen = direction.sqrMagnitude;
		// Uses the vector from the last re-aim, not the current position.
		if(fireRange > sqrLen) {
			_fire = true;
		}
		else {
			_fire = false;
		}
	}
	void Fire () {
		if(_fire) {
			for(int i = 0; i < missilePosition.Length; i++){
				// _missile keeps only the latest volley; each missile is scheduled for destruction
				// after destoryTimeMissile.
				_missile[i] = Instantiate( missile, missilePosition[i].position, missilePosition[i].rotation );
				Destroy( _missile[i], destoryTimeMissile );
			}
		}
	}	
	void AutoFire () {
		// CheckFireRange keeps running and overwrites this flag on its next call.
		_fire = true;
		InvokeRepeating("AutoFireOn",1.0f,1.0f);
	}	
	void AutoFireOn () {
		float sqrLen = direction.sqrMagnitude;
		// Fires only beyond about 24.5 units (600 squared), well outside the normal fire range.
		if(sqrLen  > 600) {
			for(int i = 0; i < missilePosition.Length; i++){
				_missile[i] = Instantiate( missile, missilePosition[i].position, missilePosition[i].rotation );
				Destroy( _missile[i], destoryTimeMissile );
			}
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
			// Contact costs the tank itself, with no GetPoint message, unlike a kill in
			// ApplyDamage.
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
