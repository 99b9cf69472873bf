/*
 * Flies an enemy toward the player, re-aiming every 0.3 s, until it comes within nearDistance. It
 * then stops steering, so it overshoots in a straight line, and it is removed once it is 30 units
 * away.
 */
using UnityEngine;

public class EnemyHelicopter : MonoBehaviour {
	private GameObject gameManager;
	private Transform thisTransform;
	private GameObject target;
	private Vector3 direction;
	private float distance;
	public float speed = 2;
	public float rotationSpeed = 1;
	public int hp = 5;
	public int getPoint = 3;
	public int damage = 1;
	private float trackingTime = 0.3f;
	public float nearDistance = 7;
	private bool nearPlayer;
		
	void Awake (){
		thisTransform = transform;
		gameManager = GameObject.FindGameObjectWithTag ("GameController");
		target = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Use this for initialization
	void Start () {
		direction = new Vector3(Random.Range(-1f,1f),0, Random.Range(-1f,1f));
		// Speed and turn rate rise with play time; playTime 600 adds 1 to each.
		speed += ProjectData.playTime/600;
		rotationSpeed += ProjectData.playTime/600;
		// Squared once so it can be compared with sqrMagnitude; the default 7 becomes 49.
		nearDistance *= nearDistance;
		InvokeRepeating("TrackingPlayer", trackingTime, trackingTime);
	}
	void TrackingPlayer(){
		direction = target.transform.position - thisTransform.position;
		distance = direction.sqrMagnitude;
		if(distance < nearDistance) {
			// Nothing clears this flag, so steering never resumes after the first close pass.
			nearPlayer = true;
		}
		// Removal only happens after the close pass, at more than 30 units (900 squared).
		if(nearPlayer && distance > 30 * 30) {
			Destroy(gameObject);
		}
	}	
	
	// Update is called once per frame
	void Update () {
		if(!nearPlayer) {
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
		}
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
