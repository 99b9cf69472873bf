using UnityEngine;

/// <summary>
/// The player's projectile: flies forward and damages the first enemy it touches.
/// </summary>
public class PlayerBullet : MonoBehaviour {
	public float speed = 1;
	public int damage = 1;
	public GameObject explosion;
	private Transform thisTransform;

	void Awake () {
		thisTransform = gameObject.transform;
	}
	void FixedUpdate () {
		// Moves speed units per physics step, like EnemyMissile.
		thisTransform.Translate(Vector3.forward * speed);
	}
	void OnTriggerEnter (Collider Coll) {
		if (Coll.CompareTag("Enemy")) {
			// Not every enemy takes damage (the helicopter has no ApplyDamage).
			Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			Instantiate( explosion, thisTransform.position, thisTransform.rotation );
			Destroy(gameObject);
		}
	}
}
