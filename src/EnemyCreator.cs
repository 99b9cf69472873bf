/*
 * Spawns enemies and health supplies on a ring around the player, and keeps a per-type spawn tally
 * on a label. Start resets the play clock and starts a once-per-second tick that advances
 * ProjectData.playTime and redraws the label. It also starts one self-rescheduling CreateEnemyN
 * chain per enemyType slot. Each chain spawns only while ProjectData.currentStatus is 1 and
 * shortens its own interval after each spawn. Every chain queues its next call in all cases, so it
 * keeps polling even while spawning is paused.
 */
using UnityEngine;

public class EnemyCreator : MonoBehaviour {
	/// <summary>
	/// Scratch position that RandomCreatePosition writes and the calling spawn reads right after.
	/// </summary>
	private Vector3 createPositon;
	public GameObject player;
	public GameObject[] enemyType = new GameObject[4];
	public float createRadius = 100f;
	/// <summary>
	/// The per-type first-spawn delay, current interval, interval floor and per-spawn decrease, all
	/// indexed like enemyType.
	/// </summary>
	public float[] createStartSec = new float[4];
	public float[] createRatioSec = new float[4];
	public float[] createMinTimeSec = new float[4];
	public float[] subtractRatioSec = new float[4];
	public float supplyTime = 180;
	public GameObject supplyLife;
	
	private int tempCountEnemy1;
	private int tempCountEnemy2;
	private int tempCountEnemy3;
	private int tempCountEnemy4;
	private int tempCountEnemy5;
	private int tempCountEnemy6;
	public UILabel LabelenemyCount;
	
	void Start () {
		ProjectData.playTime = 1;
		InvokeRepeating("CountTime",1,1);
		InvokeRepeating("CreateSupplyLife",supplyTime,supplyTime);
		for (int i =0; i<enemyType.Length; i++)	{
			// The method is looked up by name, so slot i needs a matching CreateEnemy{i} method.
			string callFunc = "CreateEnemy" + i.ToString();
			// Each higher slot starts tankSelection seconds earlier per index; for example,
			// tankSelection 2 moves slot 3 forward by 6 s.
			float selectionTime = ProjectData.tankSelection * 1f * i;
			Invoke(callFunc,createStartSec[i] - selectionTime);
		}
	}
	void CountTime () {
		ProjectData.playTime++;
		TempCount();
	}
	void TempCount () {
		LabelenemyCount.text = "E1 :" + tempCountEnemy1.ToString() + "\nE2 :" + tempCountEnemy2.ToString() 
			+ " \nE3 :"+ tempCountEnemy3.ToString()+ " \nE4 :"+ tempCountEnemy4.ToString()
			+ " \nE5 :"+ tempCountEnemy5.ToString()+ " \nE6 :"+ tempCountEnemy6.ToString();
	}
	void RandomCreatePosition () {
		// Picks a point createRadius away from the player on the horizontal XZ plane, at the
		// player's height; angle 0 gives the player position plus (createRadius, 0, 0).
		float ang = Random.Range(0.0f, 2f * Mathf.PI);
		createPositon = player.transform.position + new Vector3(createRadius * Mathf.Cos(ang),0,createRadius * Mathf.Sin(ang));		
	}
	
	void CreateSupplyLife () {
		RandomCreatePosition();
		Instantiate( supplyLife, createPositon, Quaternion.identity );
	}
	
	void CreateEnemy0 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy1++;
			RandomCreatePosition();
			Instantiate( enemyType[0], createPositon, Quaternion.identity );
			// The floor is checked before subtracting, so the interval can end one step below it:
			// interval 5, floor 4 and step 1.5 give 3.5, after which it stops shrinking.
			if(createRatioSec[0] > createMinTimeSec[0])	{
				createRatioSec[0] -= subtractRatioSec[0];
			}
		}
		// Clearing any pending call of this name first leaves a single pending call in this chain.
		CancelInvoke("CreateEnemy0");
		// Rescheduling sits outside the status check so the chain survives pauses; this slot uses
		// its interval as is, with no jitter.
		Invoke("CreateEnemy0",createRatioSec[0]);
	}
	void CreateEnemy1 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy2++;
			RandomCreatePosition();
			Instantiate( enemyType[1], createPositon, Quaternion.identity );
			if(createRatioSec[1] > createMinTimeSec[1])	{
				createRatioSec[1] -= subtractRatioSec[1];
			}
		}
		CancelInvoke("CreateEnemy1");
		// Jitter of up to half the interval either way: an interval of 4 s puts the next spawn
		// anywhere from 2 to 6 s away.
		float delta = Random.Range(-createRatioSec[1]*0.5f,createRatioSec[1]*0.5f);
		Invoke("CreateEnemy1",createRatioSec[1]+delta);
	}
	void CreateEnemy2 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy3++;
			RandomCreatePosition();
			Instantiate( enemyType[2], createPositon, Quaternion.identity );
			if(createRatioSec[2] > createMinTimeSec[2])	{
				createRatioSec[2] -= subtractRatioSec[2];
			}
		}
		CancelInvoke("CreateEnemy2");
		float delta = Random.Range(-createRatioSec[2]*0.5f,createRatioSec[2]*0.5f);
		Invoke("CreateEnemy2",createRatioSec[2]+delta);
	}
	void CreateEnemy3 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy4++;
			RandomCreatePosition();
			Instantiate( enemyType[3], createPositon, Quaternion.identity );
			if(createRatioSec[3] > createMinTimeSec[3])	{
				createRatioSec[3] -= subtractRatioSec[3];
			}
		}
		CancelInvoke("CreateEnemy3");
		float delta = Random.Range(-createRatioSec[3]*0.5f,createRatioSec[3]*0.5f);
		Invoke("CreateEnemy3",createRatioSec[3]+delta);

	}
	void CreateEnemy4 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy5++;
			RandomCreatePosition();
			Instantiate( enemyType[4], createPositon, Quaternion.identity );
			if(createRatioSec[4] > createMinTimeSec[4])	{
				createRatioSec[4] -= subtractRatioSec[4];
			}
		}
		CancelInvoke("CreateEnemy4");
		float delta = Random.Range(-createRatioSec[4]*0.5f,createRatioSec[4]*0.5f);
		Invoke("CreateEnemy4",createRatioSec[4]+delta);
	}

	void CreateEnemy5 () {
		if(ProjectData.currentStatus == 1) {
			tempCountEnemy6++;
			RandomCreatePosition();
			Instantiate( enemyType[5], createPositon, Quaternion.identity );
			if(createRatioSec[5] > createMinTimeSec[5])	{
				createRatioSec[5] -= subtractRatioSec[5];
			}
		}
		CancelInvoke("CreateEnemy5");
		float delta = Random.Range(-createRatioSec[5]*0.5f,createRatioSec[5]*0.5f);
		Invoke("CreateEnemy5",createRatioSec[5]+delta);

	}

}
