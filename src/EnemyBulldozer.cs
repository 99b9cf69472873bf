using UnityEngine;


	public class EnemyBulldozer : MonoBehaviour {
	public float speed = 1.5f;// 移动速度
	public int hp = 80;//生命力
	public int getPoint = 7;//得分
	public float stopTime = 3f;//停止时间
	//GameObject对象
	private GameObject gameManager;
	private Transform thisTransform;
	private GameObject target ;//钢铁侠的身体
	private float trackingTime; //追踪时间
	private GameObject collObject;//当前碰撞的对象
	public GameObject explosion ;

	//移动模式 Vector3
	private Vector3 direction;//移动方向
	/// <summary>
	/// Update drives only 0 (forward) and 2 (backward); 1 leaves the vehicle standing still.
	/// </summary>
	private int stopMobile;//1停止前进  2后退  0正常开始
	
	//颜色变换
	private Renderer rend;		//渲染器
	private Color currentColor;	//颜色
	
	//初始化前先执行的方法
	void Awake () {
		//缓存Transform
		thisTransform = transform;
		//获取GameController
		gameManager = GameObject.FindGameObjectWithTag ("GameController");
		//获取钢铁侠的身体
		target = GameObject.FindGameObjectWithTag ("Player");
		
	}
	
	//游戏开始执行的方法
	void Start () {
		//方向随机找一个点 ，X，Z范围-1~1
		direction = new Vector3 (Random.Range (-1f, 1f), 0, Random.Range (-1f, 1f)) ;
		
		//速度 玩的时间越长，移动速度越快
		speed += Random.Range(-speed * 0.3f ,speed * 0.3f)+ ProjectData.playTime / 400;
		// The first tracking delay's upper bound shrinks as play time grows, e.g. playTime 600
		// gives 3 seconds, and never drops below 1.
		float trackingMaxTime = 5 - ProjectData.playTime / 300;
		if (trackingMaxTime<1) trackingMaxTime =1 ;
		 trackingTime = Random.Range(0.2f,trackingMaxTime);
		//刷新开始转向
		Invoke ("TrackingPlayer", trackingTime);
		
		//方法在开始后10秒执行，之后间隔2秒执行一次
		InvokeRepeating ("SelfDestory", 10, 2);
		//颜色变换
		rend = GetComponent<Renderer>();
		currentColor = rend.material.color ;//存储当前颜色
		
		
	}
	//不断修改方向，让目标转向钢铁侠
	void TrackingPlayer(){
		direction = (target.transform.position - thisTransform.position);
	}
	
	//每帧刷新 执行的方法
	void Update ( ) {
		if (stopMobile == 0) {
			if (trackingTime>0 ) {
				trackingTime -= Time.deltaTime;
			} else {
				//每隔一段时间重新获取方向
				trackingTime = Random.Range (0.3f, 4f);
				//跟踪钢铁侠的方向，更改方向
				TrackingPlayer ();
			}
			//渐变转向目标方向
			thisTransform.rotation = Quaternion.Lerp (thisTransform.rotation, Quaternion.LookRotation (direction), Time.deltaTime * speed);
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
		} else if (stopMobile == 2) {
			if (trackingTime>0 ) {
				trackingTime -= Time.deltaTime;
			} else {
				//每隔一段时间重新获取方向
				trackingTime = Random.Range (0.3f, 4f);
				//跟踪钢铁侠的方向，更改方向
				TrackingPlayer ();
			}
			//渐变转向目标方向
			thisTransform.rotation = Quaternion.Lerp (thisTransform.rotation, Quaternion.LookRotation (direction), Time.deltaTime * speed);
			transform.Translate (Vector3.back * speed * Time.deltaTime);
		}

	}

	//被子弹击中的方法
	void ApplyDamage(int i){
		hp -= i ;
		
		//判断HP是否小于等于0，是则执行爆炸 分数增加
		if (hp <= 0) {
			Instantiate (explosion, thisTransform.position, thisTransform.rotation);
			//为游戏控制器添加分数
			gameManager.SendMessage ("GetPoint",getPoint);
			//判断是否有碰撞对象
			if(collObject)
				//让碰撞对象恢复移动
				collObject.SendMessage("StartMobile");
			//关闭碰撞检测
			thisTransform.GetComponent<SphereCollider>().enabled = false ;
			//消失等待
			Destroy (gameObject,0.07f);
			
		}
		//颜色变换
		rend.material.color = Color.red;
		// ReturnColor restores the color cached in Start, so the red flash lasts 0.1 seconds.
		Invoke ("ReturnColor",0.1f);
	}
	//颜色回归
	void ReturnColor(){
		rend.material.color = currentColor;
	}
	
	//目标和钢铁侠触碰后先停止，再后退
	//当物体开始碰撞时执行该方法 参数：被碰撞的物体
	void OnTriggerEnter(Collider  Coll){
		// Only a moving vehicle reacts, so contact while stopped or backing off does not restart
		// the sequence.
		if (stopMobile == 0 && Coll.CompareTag ("Player")) {
			//停止状态
			stopMobile = 1 ;
			
			// Kept so that dying during the stop still lets the player move again.
			collObject = Coll.gameObject ;
			//让钢铁侠停止移动
			collObject.SendMessage("StopMobile");
			//取消原有调用
			CancelInvoke ("StartMobile");
			//停止stopTime
			Invoke ("ToBackward", stopTime) ;
		}
	}
	//后退方法
	void  ToBackward(){
		// Backs away for stopTime, then returns to normal tracking.
		stopMobile = 2 ;
		// The player is let go here, so dying later must not release it from another stop.
		collObject = null ;
		//启动mobile
		Invoke("StartMobile", stopTime) ;
		//钢铁侠恢复移动
		target.SendMessage ("StartMobile");
	}
	
	//启动mobile
	void StartMobile(){
		stopMobile = 0 ;
	}
	//自销毁
	void SelfDestory(){
		//获取向量magnitude(与0向量的距离)平方 ，减少计算量
		float distance = direction.sqrMagnitude ;
		// direction is the player offset from the last TrackingPlayer call, so this is distance as
		// of then; 900 is 30 units squared.
		if (distance > 900) {
			Destroy(gameObject);
		}
	}
	
	
}
