/*
 * Moves an enemy projectile forward each physics step. It explodes on reaching ground level or on
 * touching the player, who receives damage through ApplyDamage.
 */
using UnityEngine;

public class EnemyMissile : MonoBehaviour {
	public float speed = 1;
	public int damage = 1;
	public GameObject explosion;
	private Transform thisTransform;
		
	void Awake () {
		thisTransform = gameObject.transform;
	}
	// Use this for initialization
	void Start () {
		thisTransform.localScale = new Vector3(1,0,1);
	}
	void FixedUpdate () {
		// Moves speed units per fixed step, with no frame-time scaling.
		thisTransform.Translate(Vector3.forward * speed);
		if(thisTransform.position.y <= 0)
		{
			Instantiate( explosion, thisTransform.position, thisTransform.rotation );
			Destroy(gameObject);
		}
	}
	void OnTriggerEnter (Collider Coll)	{
		if (Coll.CompareTag("Player")) {
			Coll.gameObject.SendMessage("ApplyDamage", damage);
			Instantiate( explosion, thisTransform.position, thisTransform.rotation );
			Destroy(gameObject);
		}
	}
}
