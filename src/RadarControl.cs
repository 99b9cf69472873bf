/*
 * Draws radar marks for objects tagged Enemy or Reload. Awake starts CreateMark, which runs after
 * 1 second and then every intervalTime seconds. Each run places a mark under this transform at the
 * object's offset from the player, using world x and z scaled by 6. Each mark is destroyed after
 * intervalTime, so every run replaces the last set of marks.
 */
using UnityEngine;

public class RadarControl : MonoBehaviour {

	private Transform thisTransform;

	public GameObject gameManager;

	public Transform playerTransform;

	public GameObject enemyAMark;

	public GameObject reloadMark;

	public float intervalTime = 1f;

	// Use this for initialization
	void Awake () {
		thisTransform = this.transform;

		// The repeat period is read once here, so later changes to intervalTime do not change it.
		InvokeRepeating("CreateMark", 1f, intervalTime);
	}

	void CreateMark () {

		GameObject[] enemyAs = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i=0; i<enemyAs.Length; i++)
		{
			Vector3 direction = enemyAs[i].transform.position - playerTransform.position;

			// A square distance of 560 is about 23.7 units, so only enemies closer than that get a
			// mark; one 20 units east sits at local x 120.
			if(direction.sqrMagnitude < 560f && enemyAs[i])
			{
				GameObject markAs = Instantiate(enemyAMark, enemyAMark.transform.position, enemyAMark.transform.rotation) as GameObject;
				markAs.transform.parent = thisTransform;
				markAs.transform.localScale = Vector3.one;
				// World z becomes local y, which flattens the map onto the radar plane.
				markAs.transform.localPosition = new Vector3(direction.x * 6, direction.z * 6, 0);

				Destroy(markAs, intervalTime);
			}
		}

		GameObject[] reloadTimers = GameObject.FindGameObjectsWithTag("Reload");
		for (int i=0; i<reloadTimers.Length; i++)
		{
			if(reloadTimers != null)
			{
				Vector3 direction = reloadTimers[i].transform.position - playerTransform.position;

				GameObject markAs = Instantiate(reloadMark, reloadMark.transform.position, reloadMark.transform.rotation) as GameObject;
				markAs.transform.parent = thisTransform;
				markAs.transform.localScale = Vector3.one;
				markAs.transform.localPosition = new Vector3(direction.x * 6, direction.z * 6, 0);

				// Reload marks are always shown; one 30 units east would be at 180, and
				// normalizing pins it to the rim at 140.
				if(direction.sqrMagnitude > 560f)
				{
					markAs.transform.localPosition = markAs.transform.localPosition.normalized * 140f;
				}

				Destroy(markAs, intervalTime);
			}
		}

	}

}
