/*
 * Grants health on pickup: when a Player-tagged collider enters the trigger, it sends SupplyHP
 * with 1, spawns the effect and destroys itself.
 */
using UnityEngine;

public class SupplyLife : MonoBehaviour {

	public GameObject effectSupplyHp;

	void OnTriggerEnter(Collider Coll)
	{
		if(Coll.CompareTag("Player")){
			Coll.gameObject.SendMessage("SupplyHP", 1);
			Instantiate(effectSupplyHp, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
