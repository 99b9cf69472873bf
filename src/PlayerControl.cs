/*
 * Controls the player's tank: builds the selected hull and turret models, drives the hull from the
 * left joystick, turns the turret from the right one, and tracks hit points, damage, healing and
 * knock-back. Start runs ChangeTank, which spawns the parts picked by ProjectData.tankSelection,
 * sets speed from that choice and restarts the repeating WheelMark timer. Update then reads both
 * joysticks each frame, and LateUpdate keeps the turret on the hull. Handlers such as ApplyDamage,
 * SupplyHP, PushTank and DestoryPlayer take effect when sent as messages, and GameOver is sent to
 * the object tagged GameController.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour {
	
	private Transform thisTransform;
	private GameObject gameManager;
	private GameObject playerBottom;
	private GameObject playerTop;
	
	public GameObject[] tankBottom = new GameObject[1];
	public GameObject[] tankTop = new GameObject[1];
	public GameObject tankBase;
	public UILabel labelTankNum;
	public GameObject unlockMark;
	public GameObject[] pageMark = new GameObject[1];
		
	public Transform topMain;
	public UIJoystick joystickL;
	/// <summary>
	/// Holds the last squared left-stick deflection; after release it drives coasting and falls by
	/// one per second to 0, and it also scales tread scrolling and engine volume.
	/// </summary>
	private float accelation;
	public UIJoystick joystickR;
	private float speed = 10f;
	public float speedFirstTank = 2f;
	public float rotSpeedTop = 1f;
	
	public GameObject caterpillar;
	private Renderer rendCaterpillar;
	private float speedCaterpillar = 1f;
	private float caterpillarU;
	
	private List<GameObject> wheelMarkL;
	private List<GameObject> wheelMarkR;
	public GameObject wheelMark;
	public Transform wheelMarkPosL;
	public Transform wheelMarkPosR;
	public int amountWheelMark = 30;
	public float wheelIntaval = 0.3f;
	
	public GameObject effectSmoke;
	/// <summary>
	/// Holds the smoke particles' original start size: MoveStart restores it and MoveStop sets it
	/// to 0.
	/// </summary>
	private float maxParticleValue;
	
	public GameObject effectDamage;
	public GameObject effectSupplyHP;
	
	public int startHP = 3;
	/// <summary>
	/// Start and the HP refresh loops expect at least startHP entries, and each refresh clears
	/// indices 0 to 2.
	/// </summary>
	public GameObject[] markHP = new GameObject[3];
	
	private bool tempInvincible;
	
	/// <summary>
	/// Holds the remaining knock-back speed, which PushTank resets to speedPushAttack and Update
	/// runs down.
	/// </summary>
	private float _speedPushAttack;
	public float speedPushAttack = 10f;
	private Vector3 pushDirection = Vector3.zero;
	private bool pushAttack = false;
	
	/// <summary>
	/// False for two seconds after a hit, which blocks further damage.
	/// </summary>
	private bool getDamage = true;
	/// <summary>
	/// While false, left-stick driving, coasting, tread scroll and engine volume stop updating; the
	/// turret still turns.
	/// </summary>
	private bool _mobile = true;
	
	public float volumeMax = 0.5f;
	private AudioSource audio;
	
	void Awake() {
		thisTransform = transform;
	}
	
	void Start () {
		
		gameManager = GameObject.FindGameObjectWithTag("GameController");
		ChangeTank ();
		
		// Keeps the prefab's smoke size for MoveStart, then hides the smoke by shrinking its
		// particles to 0.
		maxParticleValue = effectSmoke.GetComponent<ParticleSystem>().startSize;
		effectSmoke.GetComponent<ParticleSystem>().startSize = 0f;
		
		for(int i=0; i<startHP; i++){
			markHP[i].SetActive(true);
		}
			
		_speedPushAttack = speedPushAttack;
		
		wheelMarkL = new List<GameObject>();
		// Pools amountWheelMark marks per side; each is left active, so WheelMark can reuse a mark
		// only after it has been deactivated.
		for(int i=0; i<amountWheelMark; i++){
			GameObject newWheel = (GameObject)Instantiate(wheelMark);
			newWheel.SetActive(true);
			wheelMarkL.Add(newWheel);
		}
		wheelMarkR = new List<GameObject>();
		for(int i=0; i<amountWheelMark; i++){
			GameObject newWheel = (GameObject)Instantiate(wheelMark);
			newWheel.SetActive(true);
			wheelMarkR.Add(newWheel);
		}
		
		effectSmoke.SetActive(false);
		effectDamage.SetActive(false);
		effectSupplyHP.SetActive(false);
		
		audio = thisTransform.GetComponent<AudioSource>();
		// The engine sound plays from the start at zero volume, and Update raises the volume with
		// accelation.
		audio.volume = 0f;
		audio.Play();
		
	}
	
	void Update () {
		if(_mobile){
			float sqrMagnitude = joystickL.position.sqrMagnitude;
					
			Vector3 dir = new Vector3(joystickL.position.x, 0, joystickL.position.y);
			
			if(joystickL.position.x != 0 || joystickL.position.y != 0){
				Quaternion _lookRotation = Quaternion.LookRotation(dir);
				float angle = Vector3.Angle(thisTransform.forward, dir);
				
				// The step limit grows with the remaining angle, so turning eases in: at angle 90,
				// speed 10 and deltaTime 0.02 the hull may turn up to 18 degrees this frame.
				thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, _lookRotation, Time.deltaTime * angle * speed);
			
				// Distance scales with the squared deflection, so half deflection gives a quarter
				// of full speed.
				thisTransform.Translate(Vector3.forward * Time.deltaTime * sqrMagnitude * speed);
				accelation = sqrMagnitude;
			} else {
				// Coasts at twice accelation; e.g. after full deflection accelation is 1 and
				// reaches 0 in about one second.
				thisTransform.Translate(Vector3.forward * accelation * Time.deltaTime * 2);
				if(accelation > 0){
					accelation -= Time.deltaTime;
				}else{
					accelation = 0;
				}
			}
			
			caterpillarU -= Time.deltaTime * accelation * speedCaterpillar;
			rendCaterpillar.material.SetTextureOffset ("_MainTex", new Vector2(caterpillarU, 0f));
			// Volume runs from 0.01 at rest to volumeMax + 0.01 at full stick, which is 0.51 with
			// the default.
			audio.volume = accelation * volumeMax + 0.01f;
		}
		
		if(joystickR.position.x != 0 || joystickR.position.y != 0){
			Vector3 dir = new Vector3(joystickR.position.x, 0, joystickR.position.y);
			Quaternion _lookRotation = Quaternion.LookRotation(dir);
			float angle = Vector3.Angle(topMain.transform.forward, dir);
					
			topMain.transform.rotation = Quaternion.RotateTowards(topMain.transform.rotation, _lookRotation, Time.deltaTime * angle * rotSpeedTop);
		}
	
		if(pushAttack){
			// Moves in world space whatever the hull's rotation; pushDirection is not normalised,
			// so its length also scales the push.
			thisTransform.Translate(pushDirection * Time.deltaTime * _speedPushAttack, Space.World);
			
			if(_speedPushAttack > 0){
				// Speed drops by 30 per second, so the default 10 lasts about a third of a second.
				_speedPushAttack -= Time.deltaTime * 30f;
			} else {
				pushAttack = false;
			}
		}
	}
	
	void LateUpdate () {
		// Runs after Update, so the turret sits at the hull's final position each frame while
		// keeping its own rotation.
		topMain.transform.position = thisTransform.position;
	}
	
	void MoveStart() {
		effectSmoke.GetComponent<ParticleSystem>().startSize = maxParticleValue;
	}
	void MoveStop() {
		effectSmoke.GetComponent<ParticleSystem>().startSize = 0;
	}
	
	void WheelMark(){
		effectSmoke.SetActive(true);
		
		// Takes the first inactive left mark and reuses the right mark at the same index; if every
		// left mark is active, no mark is laid this tick.
		for(int i=0; i<wheelMarkL.Count; i++){
			if(wheelMarkL[i].activeInHierarchy == false){
				wheelMarkL[i].transform.position = wheelMarkPosL.position;
				wheelMarkL[i].transform.rotation = wheelMarkPosL.rotation;
				wheelMarkL[i].SetActive(true);
				wheelMarkR[i].transform.position = wheelMarkPosR.position;
				wheelMarkR[i].transform.rotation = wheelMarkPosR.rotation;
				wheelMarkR[i].SetActive(true);
				break;
			}
		}
	}
	
	void ApplyDamage(int i) {
		if(getDamage){
			getDamage = false;
			Invoke("ReadyDamage", 2);
			rendBottom.material.color = Color.red;
			rendTop.material.color = Color.red;
			// While tempInvincible is set, a hit still tints, vibrates and locks out damage but
			// costs no HP.
			if(tempInvincible == false){
				startHP -= i;
			}
			for(int x=0; x<3; x++){
				markHP[x].SetActive(false);
			}
			// Shows one marker per remaining HP; at 0 or below none are shown.
			for(int x=0; x<startHP; x++){
				markHP[x].SetActive(true);
			}
			
			effectDamage.SetActive(true);
			
			if(ProjectData.optionVibration == 1){
				Handheld.Vibrate();
			}
			
			if(startHP <= 0){
				gameManager.SendMessage("GameOver");
			}
		}
	}
	
	void ReadyDamage () {
		getDamage = true;
		effectDamage.SetActive(false);
		rendBottom.material.color = currentColor;
		rendTop.material.color = currentColor;
	}
	
	void SupplyHP (int i) {
		// Healing applies only below 3 HP and stores the result in ProjectData.currentHP; the
		// effect plays either way.
		if(startHP < 3){
			startHP += i;
			ProjectData.currentHP = startHP;
			for(int x=0; x<3; x++){
				markHP[x].SetActive(false);
			}
			for(int x=0; x<startHP; x++){
				markHP[x].SetActive(true);
			}
		}
		effectSupplyHP.SetActive(true);
		Invoke("OffSupplyEffect", 2);
	}
	
	void OffSupplyEffect () {
		effectSupplyHP.SetActive(false);
	}
	
	void StopFire () {
		playerBottom.SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
		playerTop.SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
	}
	
	void StopMobile () {
		_mobile = false;
	}
	void StartMobile () {
		_mobile = true;
	}
	
	void DestoryPlayer () {
		// Zero speed stops stick-driven movement and hull turning, and zero rotSpeedTop freezes
		// the turret.
		speed = 0;
		rotSpeedTop = 0;
		StopFire ();
		CancelInvoke("WheelMark");
	}
	
	void PushTank (Vector3 dir) {
		// Points from dir toward the tank, so the push carries the tank away from dir.
		pushDirection = thisTransform.position - dir;
		_speedPushAttack = speedPushAttack;
		pushAttack = true;
	}
	
	private Renderer rendBottom;
	private Renderer rendTop;
	private Color currentColor;
	
	void ChangeTank () {
		tankBase.transform.GetComponent<TweenPosition>().ResetToBeginning();
		tankBase.transform.GetComponent<TweenPosition>().PlayForward();
		
		if(playerBottom){
			Destroy(playerBottom);
		}
		if(playerTop){
			Destroy(playerTop);
		}
		
		// The parts are spawned while hull and turret have identity rotation, so each keeps a -90
		// degree x tilt relative to its parent; the parents are then turned to -125 and 125
		// degrees about y.
		thisTransform.rotation = Quaternion.identity;
		Quaternion _toRotation  = Quaternion.Euler(-90f, 0f, 0f);
		// tankSelection is 1-based, so selection 1 uses index 0.
		playerBottom = (GameObject)Instantiate(tankBottom[ProjectData.tankSelection - 1], thisTransform.position, _toRotation);
		playerBottom.transform.parent = thisTransform;
		thisTransform.rotation = Quaternion.Euler(0,-125,0);
		topMain.transform.rotation = Quaternion.identity;
		playerTop = (GameObject)Instantiate(tankTop[ProjectData.tankSelection - 1], topMain.position, _toRotation);
		playerTop.transform.parent = topMain;
		topMain.transform.rotation = Quaternion.Euler(0,125,0);

		labelTankNum.text = ProjectData.tankSelection.ToString();
		for(int i=0; i<pageMark.Length; i++){
			pageMark[i].SetActive(false);
		}
		pageMark[ProjectData.tankSelection - 1].SetActive(true);
		
		
		// Shows the lock marker when the selected tank is above ProjectData.classLevel.
		if(ProjectData.tankSelection > ProjectData.classLevel){
			unlockMark.SetActive(true);
		} else {
			unlockMark.SetActive(false);
		}
		
		// E.g. speedFirstTank 2 and tank 3 give speed 2.36, a wheel-mark interval of 0.3/2.36 ≈
		// 0.127 seconds and a tread speed of about 0.283.
		speed = speedFirstTank + (ProjectData.tankSelection * 0.12f);
		// Cancelling first keeps repeated tank changes from stacking timers.
		CancelInvoke("WheelMark");
		InvokeRepeating("WheelMark", wheelIntaval/speed, wheelIntaval/speed);
		rendCaterpillar = caterpillar.GetComponent<Renderer>();
		speedCaterpillar = speed * 0.12f;
		rendBottom = playerBottom.GetComponent<Renderer>();
		rendTop = playerTop.GetComponent<Renderer>();
		// Stores the new hull's colour so ReadyDamage can undo the red hit tint.
		currentColor = rendBottom.material.color;
	}
	
	public void ChangeTankLeft () {
		// Keeps the selection within 1..tankBottom.Length and saves it under the tankSelection key
		// before rebuilding.
		if(ProjectData.tankSelection > 1){
			ProjectData.tankSelection -= 1;
			PlayerPrefs.SetInt("tankSelection",ProjectData.tankSelection);
			ChangeTank();
		}
		
	}
	public void changeTankRight () {
		if(ProjectData.tankSelection < tankBottom.Length){
			ProjectData.tankSelection += 1;
			PlayerPrefs.SetInt("tankSelection",ProjectData.tankSelection);
			ChangeTank();
		}
		
	}
	
	public void TempInvincible () {
		tempInvincible = !tempInvincible;
	}
	
}
