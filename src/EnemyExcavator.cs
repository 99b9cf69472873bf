/*
 * Drives a wandering enemy that re-aims at the player on a random timer, steers toward that
 * heading and moves forward. It shoves the player on contact, flashes red when hit and awards
 * points when destroyed. The stored heading vector is reused to decide when the enemy has drifted
 * too far and should remove itself.
 */
using UnityEngine;

public class EnemyExcavator : MonoBehaviour {
	private GameObject gameManager;
	private Transform thisTransform;
	private GameObject target;
	private float trackingTime;
	public float speed = 1.2f;
	public int hp = 20;
	public int getPoint = 3;
	public GameObject topObject;
	public GameObject explosion;
	public GameObject effColl;
	private Vector3 direction;
	
	private Renderer rend;
	private Renderer rendTop;
	private Color currentColor;
	
	void Awake (){
		thisTransform = transform;
		gameManager = GameObject.FindGameObjectWithTag ("GameController");
		target = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Use this for initialization
	void Start () {
		direction = new Vector3(Random.Range(-1f,1f),0, Random.Range(-1f,1f));
		// Speed gets up to 30% random variation plus a bonus from level time; 200 s into the level
		// the bonus is 0.5.
		speed += Random.Range(-speed*0.3f, speed*0.3f) + Time.timeSinceLevelLoad/400;
		// The cap on the first re-aim delay shrinks with play time and is floored at 1: at
		// playTime 600 it is 5 - 2 = 3.
		float trakingTimeLevel = 5 - ProjectData.playTime/300;
		if(trakingTimeLevel < 1) trakingTimeLevel = 1;
		trackingTime = Random.Range(0.2f,trakingTimeLevel);
		// Update counts down the same trackingTime, so it also re-aims when that reaches zero and
		// then draws a new 0.3 to 4 s delay.
		Invoke("TrackingPlayer",trackingTime);
		InvokeRepeating("SelfDestory",10.0f,2);
		rend = GetComponent<Renderer>();
		rendTop = topObject.GetComponent<Renderer>();
		currentColor = rend.material.color;
	}
	void TrackingPlayer(){
		direction = target.transform.position - thisTransform.position;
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
		// Turn rate scales with speed, so faster units turn more sharply; movement is along the
		// local forward axis.
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * speed);
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	void ApplyDamage (int i){
		hp -= i;
		if(hp <= 0) {
			Instantiate(explosion, thisTransform.position, thisTransform.rotation);	
			gameManager.SendMessage("GetPoint", getPoint);
			// Disabling the collider during the 0.07 s before destruction stops further trigger
			// contacts.
			thisTransform.GetComponent<SphereCollider>().enabled = false;
			Destroy	(gameObject,0.07f);
		}
		// The flash runs on every hit, including the killing one; both parts return to the body's
		// color captured in Start.
		rend.material.color = Color.red;
		rendTop.material.color = Color.red;
		Invoke("ReturnColor",0.1f);
	}
	void ReturnColor () {
		rend.material.color = currentColor;
		rendTop.material.color = currentColor;
	}
	
	void OnTriggerEnter (Collider Coll)	{
		if(Coll.CompareTag("Player"))	{
			// The player receives this enemy's position through PushTank and then StartMobile; the
			// contact effect appears 0.3 units above the player.
			Coll.gameObject.SendMessage("PushTank", thisTransform.position);
			Coll.gameObject.SendMessage("StartMobile");
			Vector3 effPosition = new Vector3(Coll.gameObject.transform.position.x,Coll.gameObject.transform.position.y+0.3f,Coll.gameObject.transform.position.z);
			Instantiate(effColl, effPosition, thisTransform.rotation);
		}
	}	
	void SelfDestory(){
		// direction holds the vector from the last re-aim, so this uses the distance as of then;
		// beyond 30 units (900 squared) the enemy removes itself, checked every 2 s after the
		// first 10 s.
		float sqrLen = direction.sqrMagnitude;
		if(sqrLen > 30 * 30) {
			Destroy(gameObject);
		}
		
	}
}
