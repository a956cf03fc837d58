/*
 * Runs one play session of a ball that bounces along a track of pooled cubes. Awake loads the
 * saved level, builds the block sequence and gold flags, clones a fixed pool of cube instances
 * under a root transform, and lays out the first five cubes. FixedUpdate scrolls that root toward
 * the ball, moves the ball's height along a parabola driven by tm and state, and follows the
 * finger sideways. OnTriggerEnter sorts each hit by collider name into scoring, gold, fail (pin,
 * floor, missed circle) or a landing; a landing advances hitCount, recycles cubes through
 * MoveInCube and may finish the level. The static fields and the OnBtStart/OnContinue pair are how
 * outside UI code pauses and resumes the ball.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ball : MonoBehaviour {

	/// <summary>
	/// Cube controllers in placement order: InitStart adds blocks 0 to 4 and each MoveInCube call
	/// adds block hitCount+5, so allCube[i] matches blockList[i] while every MoveInCube call is
	/// followed by one hitCount increment.
	/// </summary>
	List<CubeCtrl> allCube = new List<CubeCtrl>();

	/// <summary>
	/// Shared with other scripts; set by HitPin, Break and OnFinish, cleared by OnBtStart, and
	/// while true FixedUpdate only keeps a floor-drop going.
	/// </summary>
	public static bool bPause;
	public static int level = 1;
	/// <summary>
	/// Set when a fail can be resumed; OnBtStart then keeps the current position and root instead
	/// of restarting the run.
	/// </summary>
	public static bool bContinue;

	//test
	int trail1Count = 10;
	int trail2Count = 10;

	//test
	float tms = 0.2357f;
	/// <summary>
	/// Copied into speed and aBall by OnBtStart when a fresh run starts.
	/// </summary>
	float speeds = 1.98f;
	float aBalls = 36;

	//autotest
	float cubeMoveSpeed = 0.2f;



	public Texture[] texListWave;

	public Texture[] texNum1;
	public Texture[] texNum2;
	public Texture[] texNum3;
	public Texture[] texNum4;
	public Texture[] texNum5;
	int[] gold;

	/// <summary>
	/// Time.timeScale per speed tier, indexed by curSpeedNum; ChangeSpeed stops at the last entry,
	/// so the fastest rate is 1.15.
	/// </summary>
	float[] timeScale = new float[]{
		1f,1.02f,1.04f,1.07f,1.1f,1.15f
	};

	MeshRenderer render;

	Transform cam;
	Transform trsRoot;

	public AudioClip[] clip;
	/// <summary>
	/// Four voices for PlaySound, so up to four clips can overlap.
	/// </summary>
	AudioSource[] audioPlayer = new AudioSource[4];

	ParticleSystem trailRender1;
	ParticleSystem trailRender2;
	Color colGray = Color.gray;

	List<block> blockList = new List<block>();

	/// <summary>
	/// Level colour palette; InitColors picks colCur as colors[level % 14], so level 15 uses entry
	/// 1.
	/// </summary>
	Color[] colors;

	GameObject[] PrefabCubes;
	/// <summary>
	/// One pool per cube type 0 to 11 with objBufferNum instances each; type 12 has three, types 13
	/// and 14 one each, and GetOneCube hands them out.
	/// </summary>
	GameObject[] obj01 = new GameObject[objBufferNum];
	GameObject[] obj02 = new GameObject[objBufferNum];
	GameObject[] obj03 = new GameObject[objBufferNum];
	GameObject[] obj04 = new GameObject[objBufferNum];
	GameObject[] obj05 = new GameObject[objBufferNum];
	GameObject[] obj06 = new GameObject[objBufferNum];
	GameObject[] obj07 = new GameObject[objBufferNum];
	GameObject[] obj08 = new GameObject[objBufferNum];
	GameObject[] obj09 = new GameObject[objBufferNum];
	GameObject[] obj10 = new GameObject[objBufferNum];
	GameObject[] obj11 = new GameObject[objBufferNum];
	GameObject[] obj12 = new GameObject[objBufferNum];
	GameObject[] obj13 = new GameObject[3];
	GameObject[] obj14 = new GameObject[1];
	GameObject[] obj15 = new GameObject[1];
	// objBufferNum 用于计算 单种格子 一次摆设时 使用到的 最大次数
	// 第一次摆放10个方块 方块02 使用 0 ~ 9 的位置 
	// 需要 新摆放一个方块的时候　删除　前５位的　obj0x[index]
	// 此时索引应为　0 此后索引循环查找到 8 重置为 0
	// 需要新摆设         第一种方块时  obj01[10]  需异常　　此时位置已经被使用 所以需要设计 超出 8的时候自动重置位置为0
	// 之后同理 0~7循环
	const int objBufferNum = 8;    //随便设置一个较大的值　设置一个较大的数字 保证 任意组合 都不会超出该量
	/// <summary>
	/// Next slot to hand out in each type's pool; it wraps to 0, so the ninth request for a type
	/// returns the first instance again and moves it.
	/// </summary>
	int[] usedObj  = new int[13];            //记录使用了 几次位置 因为 不同格子 同一时间点只可能有 一种之前早就分配过　不存在一格子使用一种方块的情况 且一格子每次都移动到第一排

	Transform trs;
	Vector3 pos;
	Vector3 pos0;
	bool bStart;
	float aBall;
	/// <summary>
	/// Bounce phase: 1 makes FixedUpdate lower tm (ball rising toward tm = 0), 2 raises it (ball
	/// falling); it flips to 2 when tm drops below zero.
	/// </summary>
	int state;
	float tm;
	MeshRenderer renderStart;
	Rigidbody rbody;
	float speed;
	int hitCount;
	int sucCount;
	/// <summary>
	/// Counts landings; every time it reaches 19 modulo 20, ChangeSpeed moves up one tier.
	/// </summary>
	int changeSpeedCount;
	/// <summary>
	/// Upper bound of the dot streak in sucCount; one more dot hit wraps the streak to 0.
	/// </summary>
	const int BeSuperNum = 10;
	int curSpeedNum;
	bool bInSlowMode;

	waveCtrl curWave;

	Transform curShadow;
	Color32 colCur;
	Color32 colorBall;

	/// <summary>
	/// Gain applied to finger drag, so a finger movement of 0.5 world units moves the ball 0.59.
	/// </summary>
	const float zoomX = 1.18f;
	bool bScore;
	float tmpMove;

	byte step;

	public static ball ballCtrl;
	/// <summary>
	/// Height of the last landed collider, added to the bounce curve so raised cubes lift the whole
	/// arc.
	/// </summary>
	float addY;
	bool bHitGold;
	bool bHitDot;
	bool bHitPin;
	bool bHitFloor;
	bool bFinish;
	bool bEnterBall;
	float RotFace;
  /// <summary>
  /// Camera offset used during slow motion; DelayShowAnim flips its x between -1 and 1 so each slow
  /// shot views from the other side.
  /// </summary>
  Vector3 camPosAdd = new Vector3(-1,0.4f,0.6f);
	Vector3 camWantPos;
	Vector3 camOldPos;

	GameObject score10;
	PartHappy happy;
	Vector3 oldRot;

	float StartTm;
	bool bCanResetSuper;
	CubeCtrl hitPinCube;


	/// <summary>
	/// Returns the first ball that ran Awake; later instances do not replace it.
	/// </summary>
	public static ball GetBallCtrl(){
		return ballCtrl;
	}

	/// <summary>
	/// Order matters here: InitColors sets colCur before the templates are tinted, InitBlocks fills
	/// blockList and gold before InitStart reads them, and InitCubes clones the templates before
	/// hiding them.
	/// </summary>
	void Awake(){
		if(ballCtrl == null){
			ballCtrl = this;
		}

		trs = transform;

		audioPlayer[0] = GameObject.Find ("sound0").GetComponent<AudioSource> ();
		audioPlayer[1] = GameObject.Find ("sound1").GetComponent<AudioSource> ();
		audioPlayer[2] = GameObject.Find ("sound2").GetComponent<AudioSource> ();
		audioPlayer[3] = GameObject.Find ("sound3").GetComponent<AudioSource> ();

		render = GetComponent<MeshRenderer>();
		colorBall = render.material.color;
		step = (byte)(colorBall.a/10);

		cam = GameObject.Find("Main Camera").GetComponent<Transform>();
		camWantPos = cam.transform.position;
		camOldPos = cam.transform.position;
		trsRoot = GameObject.Find("root").GetComponent<Transform>();
		rbody = GetComponent<Rigidbody>();

		trailRender1	= transform.FindChild ("trail1").GetComponent<ParticleSystem>();
		trailRender2	= transform.FindChild ("trail2").GetComponent<ParticleSystem>();

		renderStart	= GameObject.Find ("root/start").GetComponent<MeshRenderer>();

		// The first launch stores level 1 and keeps the static default; later launches load the
		// saved level.
		if (!PlayerPrefs.HasKey ("CurLevel")) {
			PlayerPrefs.SetInt ("CurLevel",1);
		} else {
			level =	PlayerPrefs.GetInt ("CurLevel");
		}


		happy = GameObject.Find ("Main Camera/happy").GetComponent<PartHappy> ();

		InitColors ();
		blockList = new List<block> ();
		InitBlocks ();

		PrefabCubes = new GameObject[15];
		PrefabCubes[0] 	= GameObject.Find ("Cube01");
		PrefabCubes[1] 	= GameObject.Find ("Cube02");
		PrefabCubes[2] 	= GameObject.Find ("Cube03");
		PrefabCubes[3] 	= GameObject.Find ("Cube04");
		PrefabCubes[4] 	= GameObject.Find ("Cube05");
		PrefabCubes[5] 	= GameObject.Find ("Cube06");
		PrefabCubes[6] 	= GameObject.Find ("Cube07");
		PrefabCubes[7] 	= GameObject.Find ("Cube08");
		PrefabCubes[8] 	= GameObject.Find ("Cube09");
		PrefabCubes[9] 	= GameObject.Find ("Cube10");
		PrefabCubes[10] = GameObject.Find ("Cube11");
		PrefabCubes[11] = GameObject.Find ("Cube12");
		PrefabCubes[12] = GameObject.Find ("Cube13");
		PrefabCubes[13] = GameObject.Find ("Cube14");
		PrefabCubes[14] = GameObject.Find ("Cube15");
		for(int i=0;i<PrefabCubes.Length;i++){
			PrefabCubes[i].GetComponent<MeshRenderer>().material.color = colCur;
		}
		renderStart.material.color = colCur;
		InitCubes ();
		Application.targetFrameRate = 60;
		// Initial speed tier: levels 1-4 use 0, 5-10 use 1, higher levels use 2; OnBtStart sets
		// its own tier when a new run begins.
		if (level == 1 || level == 2 || level == 3 || level == 4) {
			curSpeedNum = 0;
		} else  if (level == 5 || level == 6 || level == 7 || level == 8 || level == 9 || level == 10) {
			curSpeedNum = 1;
		} else {
			curSpeedNum = 2;
		}
		Time.timeScale = timeScale [curSpeedNum];
		InitStart ();
	}

	/// <summary>
	/// Builds a fixed 14-entry palette; the chosen entry tints the ball templates, the start marker
	/// and every cube placed.
	/// </summary>
	void InitColors(){
		colors = new Color[14];
		colors [0] 		= 	new Color(85.5f/255,200f/255,243.5f/255);
		colors [1] 		= 	new Color(85/255f,249/255f,252.5f/255); 
		colors [2] 		=	new Color(34/255f,160.5f/255,212.5f/255);
		colors [3] 		=	new Color(246/255f,100/255f,251/255f);
		colors [4] 		=	new Color(0/255f,229/255f,172.5f/255);
		colors [5] 		=	new Color(200.5f/255,200.5f/255,200.5f/255);
		colors [6] 		=	new Color(89.5f/255,238/255f,134.5f/255);
		colors [7] 		=	new Color(252.5f/255,105.5f/255,114.5f/255);
		colors [8] 		=	new Color(232/255f,145.5f/255,75.5f/255);
		colors [9] 		=	new Color(184.5f/255,83.5f/255,221/255f);
		colors [10] 		=	new Color(247.5f/255,208.5f/255,123/255f);
		colors [11] 	=	new Color(238/255f,231/255f,21/255f);
		colors [12] 	=	new Color(252.5f/255,172.5f/255,112/255f);
		colors [13] 	=	new Color(151/255f,109.5f/255,233/255f);
		colCur = colors[level%colors.Length];
	}

	/// <summary>
	/// Places blocks 0 to 4 from the pools, switches each one's gold child on or off from gold[i],
	/// and registers them in allCube.
	/// </summary>
	void InitStart(){
		for(byte i=0;i<5;i++){
			GameObject prefab = GetOneCube(i);
			prefab.SetActive (true);

			if(gold[i] == 0){
				prefab.transform.FindChild("gold").gameObject.SetActive(false);
			}else{
				prefab.transform.FindChild("gold").gameObject.SetActive(true);
			}

			CubeCtrl ctrl = prefab.GetComponent<CubeCtrl>();
			ctrl.ChangeColor(colCur);
			allCube.Add(ctrl);
		}
	}

	/// <summary>
	/// Clones every template into its pool, parents each clone under root so moving root scrolls
	/// them all, and hides them; the templates themselves are hidden at the end so only pooled
	/// copies appear.
	/// </summary>
	void InitCubes(){
		for (int i = 0; i < objBufferNum; i++) {
			obj01 [i] = GameObject.Instantiate (PrefabCubes [0]); 
			obj02 [i] = GameObject.Instantiate (PrefabCubes [1]); 
			obj03 [i] = GameObject.Instantiate (PrefabCubes [2]); 
			obj04 [i] = GameObject.Instantiate (PrefabCubes [3]); 
			obj05 [i] = GameObject.Instantiate (PrefabCubes [4]); 
			obj06 [i] = GameObject.Instantiate (PrefabCubes [5]); 
			obj07 [i] = GameObject.Instantiate (PrefabCubes [6]); 
			obj08 [i] = GameObject.Instantiate (PrefabCubes [7]); 
			obj09 [i] = GameObject.Instantiate (PrefabCubes [8]); 
			obj10 [i] = GameObject.Instantiate (PrefabCubes [9]); 
			obj11 [i] = GameObject.Instantiate (PrefabCubes [10]); 
			obj12 [i] = GameObject.Instantiate (PrefabCubes [11]); 
			obj01[i].transform.SetParent(trsRoot);
			obj02[i].transform.SetParent(trsRoot);
			obj03[i].transform.SetParent(trsRoot);
			obj04[i].transform.SetParent(trsRoot);
			obj05[i].transform.SetParent(trsRoot);
			obj06[i].transform.SetParent(trsRoot);
			obj07[i].transform.SetParent(trsRoot);
			obj08[i].transform.SetParent(trsRoot);
			obj09[i].transform.SetParent(trsRoot);
			obj10[i].transform.SetParent(trsRoot);
			obj11[i].transform.SetParent(trsRoot);
			obj12[i].transform.SetParent(trsRoot);
			obj01[i].SetActive(false);
			obj02[i].SetActive(false);
			obj03[i].SetActive(false);
			obj04[i].SetActive(false);
			obj05[i].SetActive(false);
			obj06[i].SetActive(false);
			obj07[i].SetActive(false);
			obj08[i].SetActive(false);
			obj09[i].SetActive(false);
			obj10[i].SetActive(false);
			obj11[i].SetActive(false);
			obj12[i].SetActive(false);
		}
		for(int i=0;i<3;i++){
			obj13 [i] = GameObject.Instantiate (PrefabCubes [12]); 
			obj13[i].transform.SetParent(trsRoot);
			obj13[i].SetActive(false);
		}

		obj14 [0] = GameObject.Instantiate (PrefabCubes [13]); 
		obj14[0].transform.SetParent(trsRoot);
		obj14[0].SetActive(false);

		obj15 [0] = GameObject.Instantiate (PrefabCubes [14]); 
		obj15[0].transform.SetParent(trsRoot);
		// Score marker inside the single type-14 cube, kept hidden.
		score10 = obj15[0].transform.FindChild("blank/score").gameObject;
		score10.SetActive(false);
		obj15[0].SetActive(false);
		for(int i=0;i<PrefabCubes.Length;i++){
			PrefabCubes[i].SetActive(false);
		}
	}

	/// <summary>
	/// Takes the next pooled instance for blockList[index].type, advances that type's ring slot and
	/// places it at z = index+1; types 13 and 14 always reuse their single instance, and a type
	/// outside 0 to 14 leaves the ball's own object.
	/// </summary>
	GameObject GetOneCube(int index){
		GameObject prefab = gameObject;
		switch(blockList[index].type){
		case 0:
			prefab = obj01[usedObj[0]];
			usedObj [0] ++;
			if (usedObj [0] == objBufferNum) {
				usedObj [0] = 0;
			}
			break;
		case 1:
			prefab = obj02[usedObj[1]];
			usedObj [1] ++;
			if (usedObj [1] == objBufferNum) {
				usedObj [1] = 0;
			}
			break;
		case 2:
			prefab = obj03[usedObj[2]];
			usedObj [2] ++;
			if (usedObj [2] == objBufferNum) {
				usedObj [2] = 0;
			}
			break;
		case 3:
			prefab = obj04[usedObj[3]];
			usedObj [3] ++;
			if (usedObj [3] == objBufferNum) {
				usedObj [3] = 0;
			}
			break;
		case 4:
			prefab = obj05[usedObj[4]];
			usedObj [4] ++;
			if (usedObj [4] == objBufferNum) {
				usedObj [4] = 0;
			}
			break;
		case 5:
			prefab = obj06[usedObj[5]];
			usedObj [5] ++;
			if (usedObj [5] == objBufferNum) {
				usedObj [5] = 0;
			}
			break;
		case 6:
			prefab = obj07[usedObj[6]];
			usedObj [6] ++;
			if (usedObj [6] == objBufferNum) {
				usedObj [6] = 0;
			}
			break;
		case 7:
			prefab = obj08[usedObj[7]];
			usedObj [7] ++;
			if (usedObj [7] == objBufferNum) {
				usedObj [7] = 0;
			}
			break;
		case 8:
			prefab = obj09[usedObj[8]];
			usedObj [8] ++;
			if (usedObj [8] == objBufferNum) {
				usedObj [8] = 0;
			}
			break;
		case 9:
			prefab = obj10[usedObj[9]];
			usedObj [9] ++;
			if (usedObj [9] == objBufferNum) {
				usedObj [9] = 0;
			}
			break;
		case 10:
			prefab = obj11[usedObj[10]];
			usedObj [10] ++;
			if (usedObj [10] == objBufferNum) {
				usedObj [10] = 0;
			}
			break;
		case 11:
			prefab = obj12[usedObj[11]];
			usedObj [11] ++;
			if (usedObj [11] == objBufferNum) {
				usedObj [11] = 0;
			}
			break;
		case 12:
			prefab = obj13[usedObj[12]];
			usedObj [12] ++;
			if (usedObj [12] == 3) {
				usedObj [12] = 0;
			}
			break;
		case 13:
			prefab = obj14[0];
			break;
		case 14:
			prefab = obj15[0];
			break;
		}
		// The object is renamed to its block index every time it is reused.
		prefab.name = index.ToString();
		// The first five cubes sit on x = 0; later ones start at x = 2 for odd and -2 for even
		// indices, so index 7 lands at (2, 0, 8).
		if(index<5){
			prefab.transform.localPosition = new Vector3(0,0,index+1);
		}else{
			if(index % 2 == 1){
				prefab.transform.localPosition = new Vector3(2,0,index+1);
			}else{
				prefab.transform.localPosition = new Vector3(-2,0,index+1);
			}
		}
		return prefab;
	}

	/// <summary>
	/// Uses the first idle voice; if all four are busy, voice 0 is stopped and reused.
	/// </summary>
	void PlaySound(AudioClip _clip){
		if(!audioPlayer[0].isPlaying){
			audioPlayer[0].PlayOneShot(_clip);
		}else if(!audioPlayer[1].isPlaying){
			audioPlayer[1].PlayOneShot(_clip);
		}else if(!audioPlayer[2].isPlaying){
			audioPlayer[2].PlayOneShot(_clip);
		}else if(!audioPlayer[3].isPlaying){
			audioPlayer[3].PlayOneShot(_clip);
		}else{
			audioPlayer[0].Stop();
			audioPlayer[0].PlayOneShot(_clip);
		}
	}

	public void PlaySoundWithIndex(int index){
		PlaySound(clip[index]);
	}

	void FixedUpdate(){
		// Before a run, a tap or click below the top fifth of the screen starts the game through
		// the UI; the touch path also records pos0 so the first drag is measured from there.
		if (!bStart) {
			if (Input.touchCount > 0){
				if (Input.touches[0].position.y < Screen.height * 0.8f) {
					pos0 = Camera.main.ScreenToWorldPoint (new Vector3(Input.touches[0].position.x, 0, 2.63f));
					DayCtrl.GetUICtrl ().OnBtStart ();
					return;
				}
			}
			// The mouse path is skipped on Android so a touch is not handled twice.
			if (Input.GetMouseButtonDown (0) && Application.platform != RuntimePlatform.Android) {
				if (Input.mousePosition.y < Screen.height * 0.8f) {
					DayCtrl.GetUICtrl ().OnBtStart ();
					return;
				}
			}
		}
		if (!bStart || bPause) {
			// After a floor hit the ball keeps following its arc while paused, without the addY
			// lift.
			if (bHitFloor) {
				pos = trs.position;
				if (state == 2) {
					tm += Time.fixedDeltaTime;
				} else if (state == 1) {
					tm -= Time.fixedDeltaTime;
				}
				pos.y = 1.2f - 0.5f * aBall * tm * tm;
				trs.position = pos;
			}
			return;
		}

		Vector3 trsEulerAngle = trs.localEulerAngles;
		// Cosmetic spin of the ball every physics step.
		trsEulerAngle.z = Mathf.LerpAngle (trsEulerAngle.z,trsEulerAngle.z + 100,0.1f);
		trsEulerAngle.y = Mathf.LerpAngle (trsEulerAngle.y,trsEulerAngle.y + 60,0.02f);
		trs.localEulerAngles = trsEulerAngle;

		// The track moves toward -z instead of the ball moving forward, so the ball's z stays put.
		trsRoot.Translate (0,0, -speed * Time.fixedDeltaTime);

		pos = trs.position;
		if (state == 2) {
			tm += Time.fixedDeltaTime;
		} else if (state == 1) {
			tm -= Time.fixedDeltaTime;
		}
		// Height from the bounce parabola: base 1.2 (1.4 in slow motion) minus 0.5*aBall*tm², plus
		// addY.
		float yadd = 0.5f * aBall * tm * tm;
		if (bInSlowMode) {
			pos.y = 1.4f - yadd + addY;
		} else {
			pos.y = 1.2f - yadd + addY;
		}
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
			pos0 = Camera.main.ScreenToWorldPoint (new Vector3(Input.touches[0].position.x, 0, 2.63f));
		}

		// Sideways drag is ignored in slow motion; pos0 is updated each step so only the new
		// movement is added.
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && !bInSlowMode){
			pos.x = pos.x + zoomX * (Camera.main.ScreenToWorldPoint (new Vector3(Input.touches[0].position.x, 0, 2.63f)).x - pos0.x);
			pos0 = Camera.main.ScreenToWorldPoint (new Vector3(Input.touches[0].position.x, 0, 2.63f));
		}
		// In the macOS editor the ball's x follows the mouse directly.
		if(Application.platform == RuntimePlatform.OSXEditor && !bInSlowMode){
			pos.x = Camera.main.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, 0, 2.63f)).x;
		}
		trs.position = pos;

		// tm below zero means the apex was passed, so the ball starts falling.
		if (tm < 0) {
			tm = 0;
			state = 2;
		}

		// The camera closes 5% of the gap to camWantPos each physics step.
		cam.position = Vector3.Lerp (cam.position, camWantPos, 0.05f);
	}

	void OnTriggerEnter(Collider collider){
		// A circle hit within 0.1 of its centre in x scores 10 and flags bEnterBall; a wider miss
		// ends the attempt like a pin hit but allows a continue.
		if(collider.name == "circle"){
			float x = trs.position.x - collider.transform.position.x;
			if(x > -0.1f && x < 0.1f){
				bEnterBall = true;
				DayCtrl.GetUICtrl().AddScore(10);
				PlaySound(clip[23]);
				DayCtrl.GetUICtrl().ShowGoal();
				collider.GetComponent<animCircle>().BeHit();


			}else{
				Time.timeScale = timeScale[curSpeedNum];

				trail1Count = 0;
				bFinish = true;
				bContinue = true;
				PlaySound(clip[12]);
				HitPin();
			}
			return;
		}
		// After a pin or floor hit, further triggers are ignored until OnBtStart clears the flags.
		if (!bHitPin && !bHitFloor) {
			// Falling to the floor restores the tier speed, allows a continue, recycles cubes and
			// asks the UI for the break screen.
			if (collider.name == "floor") {
				print("hit floor");
				Time.timeScale = timeScale[curSpeedNum];
				bContinue = true;
				bHitFloor = true;
				PlaySound (clip [7]);
				MoveInCube ();
				hitCount++;
				Break ();
			} else if (collider.name == "pin") {
				// Stored so OnContinue can hide that cube's pins before play resumes.
				hitPinCube = collider.transform.parent.GetComponent<CubeCtrl> ();
				bHitPin = true;
				PlaySound (clip [12]);
				MoveInCube ();
				hitCount++;
				HitPin ();
			} else if (collider.name == "dot") {
				// Dot hits build a streak: at streaks 1 to 5 the score added equals the streak,
				// from 6 on it is 5; streak 6 plays clip 6 and 7 to 10 play clips 16 to 19, and an
				// eleventh consecutive dot wraps to 0, which resets the hit counter.
				bHitDot = true;
				sucCount++;
				if (sucCount > BeSuperNum) {
					sucCount = 0;
				}
				if (sucCount > 5) {
					DayCtrl.GetUICtrl ().AddScore (5);
					if (sucCount > 0) {
						DayCtrl.GetUICtrl ().AddHit (5);
					} else {
						DayCtrl.GetUICtrl ().ResetHit ();
					}
					if (sucCount == 6) {
						PlaySound (clip [6]);  
					} else {
						PlaySound (clip [sucCount + 9]);
					}
					if (sucCount == BeSuperNum) {
						PlaySound(clip[14]);  
						DayCtrl.GetUICtrl ().ShowPrefect ();
					} 
				} else {
					DayCtrl.GetUICtrl ().AddScore (sucCount);
					if (sucCount > 0) {
						DayCtrl.GetUICtrl ().AddHit (sucCount);
					} else {
						DayCtrl.GetUICtrl ().ResetHit ();
					}
					PlaySound (clip [sucCount]);

					if (sucCount == 3) {
						// Streak 3 starts the second trail; it stops after eight more landings
						// through trail2Count.
						trail2Count = 0;
						trailRender2.Play ();
					} else if (sucCount == 5) {
						PlaySound (clip [13]);
						DayCtrl.GetUICtrl ().ShowGood ();
					} 
				}

				// Marks the dot, greys and waves the cube at the current hitCount; the landing
				// collider that follows advances hitCount.
				allCube[hitCount].dotCtrl.BeHit(sucCount);
				allCube[hitCount].ChangeGray (colGray);
				allCube[hitCount].waveCtrl.BeHit();
				bScore = true;
			} else if (collider.name == "gold") {
				bHitGold = true;
				PlaySound (clip [11]);
				DayCtrl.GetUICtrl ().AddGold ();
				CubeCtrl cubeCtrl = collider.transform.parent.GetComponent<CubeCtrl> ();
				cubeCtrl.goldCtrl.BeHit ();
			} else {
				// Any other collider is a landing on a cube. trail1Count restarts at 0 when the
				// first trail begins, so the next landing stops it.
				trail1Count ++;
				trail2Count ++;
				if (trail1Count == 1) {
					trailRender1.Stop ();
				}
				if (trail2Count == 8) {
					trailRender2.Stop ();
				}
				addY = collider.transform.position.y;

				// A raised landing surface plays a sound and starts slow motion 0.3 s later;
				// Invoke waits in scaled time.
				if(addY > 0){
					PlaySound(clip[22]);
					Invoke("DelayShowAnim",0.3f);
				}else if(bEnterBall){
					// Landing after a circle goal leaves slow motion at half the tier speed and
					// puts the camera back.
					if (bInSlowMode) {
						Time.timeScale = timeScale[curSpeedNum] / 2;
						bInSlowMode = false;
						Camera.main.fieldOfView = 60;
						Camera.main.transform.eulerAngles = oldRot;
						Camera.main.transform.Translate(-camPosAdd,Space.World);
						camWantPos = camOldPos;
						trail1Count = 0;
					}
					bEnterBall = false;
					PlaySound(clip[21]);
				}
				bHitPin = false;
				MoveInCube ();
				// A landing that did not touch a dot or gold breaks the streak and enlarges the
				// cube's shadow.
				if (bHitDot || bHitGold) {
					bHitDot = false;
					bHitGold = false;
				} else {
					PlaySound (clip [0]);
					if (hitCount < blockList.Count) {
						allCube [hitCount].shadow.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
					}
					sucCount = 0;
				}
				if (hitCount < blockList.Count) {
					allCube [hitCount].ChangeGray (colGray);
				}
				hitCount ++;
				RotFace += 60;
				changeSpeedCount++;
				// The last block ends the level.
				if (hitCount == blockList.Count) {
					DayCtrl.GetUICtrl ().HideMask ();
					happy.ShowHappy ();
					OnFinish ();
				}
				// Progress as a percentage of blockList.Count-1, capped at 100; with 41 blocks and
				// hitCount 20 it shows 50.
				int progress_index = (int)((float)hitCount / (blockList.Count - 1) *100);
				if (progress_index > 100) {
					progress_index = 100;
				}
				DayCtrl.GetUICtrl ().NextStep (progress_index.ToString());
				state = 1;
				bScore = false;
				// Speeds up on landings 19, 39, 59 and so on.
				if (changeSpeedCount % 20 == 19) {
					ChangeSpeed ();
				}
				// Snaps root to z = -hitCount so the scroll lines up again with the one-unit cube
				// spacing.
				Vector3 trsRootPos = trsRoot.position;
				trsRootPos.z = -hitCount;
				trsRoot.position = trsRootPos;
			}
		}
	}

	/// <summary>
	/// Slow-motion shot: time runs at 0.16, the view narrows, the old rotation is saved for
	/// restoring, the camera target moves to the alternate side, and the second trail is swapped
	/// for the first.
	/// </summary>
	void DelayShowAnim(){
		Time.timeScale = 0.16f;
		bInSlowMode = true;
		Camera.main.fieldOfView = 45;
		oldRot = Camera.main.transform.eulerAngles;
		if(camPosAdd.x == 1){
			camPosAdd.x = -1;
		}else{
			camPosAdd.x = 1;
		}
		camWantPos = camOldPos + camPosAdd;
		if(trailRender2.isPlaying){
			trailRender2.Stop();
			trailRender2.Clear();
		}
		trailRender1.Play();
	}

	void LateUpdate(){
		// Runs after FixedUpdate has moved the camera, so the slow-motion shot keeps the ball in
		// view.
		if (bInSlowMode) {
			Camera.main.transform.LookAt (ballCtrl.transform);
		}
	}

	/// <summary>
	/// Prepares a resume after a fail: hides the pins that were hit, puts the ball back at height
	/// 0.2, shows it again after HitPin hid it, and stops the cube at hitCount-1, so hitCount must
	/// be at least 1; bStart false makes the next tap go through OnBtStart.
	/// </summary>
	public void OnContinue(){
		state = 1;
		bPause = true;
		Vector3 poss = trs.position;
		if(hitPinCube != null){
			hitPinCube.HidePins ();
		}

		poss.y = 0.2f;
		trs.position = poss;
		gameObject.SetActive (true);
		CubeCtrl cur = allCube[hitCount-1].GetComponent<CubeCtrl>();
		if (cur != null) {
			cur.StopMove ();
		}
		bStart = false;
	}

	public void OnBtStart(){
		PlaySound (clip [20]);
		// A continue keeps position, root, speed tier and hitCount and only restarts the bounce.
		if(bContinue){
			tm = tms;
			bStart = true;
			bPause = false;
			StartTm = Time.realtimeSinceStartup;
			bHitPin = false;
			bHitFloor = false;
		}else{
			// A fresh run resets the ball and root; tiers here are level 1-2 → 0, 3-9 → 1, 10-17 →
			// 2, higher → 3.
			state = 1;
			aBall = aBalls;
			speed = speeds;
			trs.position = new Vector3 (0, 0.2f, 0);
			trsRoot.position = Vector3.zero;
			tm = tms;
			bStart = true;
			bPause = false;
			StartTm = Time.realtimeSinceStartup;
			bHitPin = false;
			bHitFloor = false;
			if(level <= 2){
				curSpeedNum = 0;
			}else if(level <= 9){
				curSpeedNum = 1;
			}else if(level <= 17){
				curSpeedNum = 2;
			}else{
				curSpeedNum = 3;
			}
			Time.timeScale = timeScale[curSpeedNum];
			print (curSpeedNum);
		}
	}

	public void BtReplay(bool bReset){
		PlaySound (clip [10]);
	}


	/// <summary>
	/// Pauses and sets the ball down at height 0.2 before the finish screen.
	/// </summary>
	void OnFinish(){
		bPause = true;
		print(transform.position.y);
		transform.position = new Vector3 (transform.position.x,0.2f,transform.position.z);
		PlaySound (clip [24]);
		DayCtrl.GetUICtrl ().ShowFinish ();
	}

	/// <summary>
	/// Keeps a window of cubes around the ball: the cube three behind is recoloured and hidden, and
	/// block hitCount+5 is pulled from its pool, so at hitCount 4 cube 1 is hidden and cube 9
	/// appears.
	/// </summary>
	void MoveInCube(){
		if(hitCount - 3 > 0){
			allCube[hitCount - 3].ChangeColor(colCur);
			allCube[hitCount - 3].gameObject.SetActive (false);
		}
		if(hitCount + 5 < blockList.Count){
			GameObject prefab = GetOneCube(hitCount + 5);
			prefab.SetActive(true);

			CubeCtrl cur = prefab.GetComponent<CubeCtrl>();
			cur.ShowPins();
			allCube.Add(cur);
			cur.ChangeColor(colCur);
			cur.shadow.localScale = Vector3.zero;

			// The resting position goes in oldPos with x reset to 0; ordinary cubes get a fresh
			// dot, their gold flag and their move pattern, while blank cubes take x and y offsets
			// of 0.75*pos and 0.075*mov from the block.
			Vector3 pos = prefab.transform.localPosition;
			pos.x = 0;
			if (!cur.bBlank) {
				cur.dotCtrl.Reset();
				if(gold[hitCount+5]==0){
					prefab.transform.FindChild("gold").gameObject.SetActive(false);
				}else{
					prefab.transform.FindChild("gold").gameObject.SetActive(true);
				}
				cur.move = blockList [hitCount + 5].mov;
			}else{
				pos.x += 0.75f*blockList[hitCount+5].pos;
				pos.y += 0.075f * blockList[hitCount + 5].mov;
			}
			cur.oldPos = pos;
			cur.style = -1;

		}
	}

	public void Break(){
		bPause = true;
		DayCtrl.GetUICtrl ().Break ();
	}

	/// <summary>
	/// Fail effect: vibrate, pause, hide the ball and start the explosion where it was.
	/// </summary>
	public void HitPin(){
		Handheld.Vibrate();
		bPause = true;
		gameObject.SetActive(false);
		Boom.boom.Begin (trs.position,false);
	}

	/// <summary>
	/// Moves up one tier unless already at the last one, then applies its time scale.
	/// </summary>
	void ChangeSpeed(){
		if(curSpeedNum < timeScale.Length - 1){
			curSpeedNum ++;
		}
		Time.timeScale = timeScale[curSpeedNum];
	}

	public void OnBtQuit(){
		Application.Quit ();
	}

	/// <summary>
	/// Restores the ball material to colorBall.
	/// </summary>
	public void Reset(){
		render.material.color = colorBall;
	}

	public void  BeHit() {
			StartCoroutine(show());
	}

	/// <summary>
	/// Sets green and blue to 0 so the ball shows red, then after 0.5 s raises both by 10 every 0.3
	/// s for 13 steps (ending at 130), then sets bCanResetSuper; colorBall keeps those values, so a
	/// later Reset uses them.
	/// </summary>
	IEnumerator show(){
		colorBall.g = 0;
		colorBall.b = 0;
		render.material.color = colorBall;
		yield return new WaitForSeconds (0.5f);
		for(byte i=0;i<13;i++){
			colorBall.b += 10;
			colorBall.g += 10;
			render.material.color = colorBall;
			yield return new WaitForSeconds (0.3f);
		}
		bCanResetSuper = true;
	}

	/// <summary>
	/// Builds the track by appending random lists from the level1 to level4 generators, chosen by
	/// level tier, then four fixed closing blocks.
	/// </summary>
	void InitBlocks(){
		if (level == 1) {
			level1 l1 = new level1 ();
			l1.Init ();
			blockList.Clear ();
			List<block> tmp = l1.GetRandomList (2);
			for(int i=0;i<tmp.Count;i++){
				blockList.Add (tmp[i]);
			}
		}else if (level == 2) {
			level1 l1 = new level1 ();
			l1.Init ();
			blockList.Clear ();
			List<block> tmpList = l1.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level2 l2 = new level2 ();
			l2.Init ();
			tmpList = l2.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 3) {
			level1 l1 = new level1 ();
			l1.Init ();
			blockList.Clear ();
			List<block> tmpList = l1.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level2 l2 = new level2 ();
			l2.Init ();
			tmpList = l2.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}

			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 4 || level == 5 || level == 6) {
			level1 l1 = new level1 ();
			l1.Init ();
			blockList.Clear ();
			List<block> tmpList = l1.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level2 l2 = new level2 ();
			l2.Init ();
			tmpList = l2.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 7 || level == 8 || level == 9) {
			level2 l2 = new level2 ();
			l2.Init ();
			List<block> tmpList = l2.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 10 || level == 11 || level == 12) {
			level2 l2 = new level2 ();
			l2.Init ();
			List<block> tmpList = l2.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 13 || level == 14 || level == 15) {
			level2 l2 = new level2 ();
			l2.Init ();
			List<block> tmpList = l2.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 16 || level == 17 || level == 18) {
			level2 l2 = new level2 ();
			l2.Init ();
			List<block> tmpList = l2.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (4);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 19 || level == 20 || level == 21) {
			level2 l2 = new level2 ();
			l2.Init ();
			List<block> tmpList = l2.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level3 l3 = new level3 ();
			l3.Init ();
			tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 22 || level == 23 || level == 24) {
			level3 l3 = new level3 ();
			l3.Init ();
			List<block> tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 25 || level == 26 || level == 27) {
			level3 l3 = new level3 ();
			l3.Init ();
			List<block> tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}else if (level == 28 || level == 29 || level == 30) {
			level3 l3 = new level3 ();
			l3.Init ();
			List<block> tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (2);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		} else {
			level3 l3 = new level3 ();
			l3.Init ();
			List<block> tmpList = l3.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			level4 l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (3);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			tmpList = l3.GetRandomList (1);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
			l4 = new level4 ();
			l4.Init ();
			tmpList = l4.GetRandomList (4);
			for(int i=0;i<tmpList.Count;i++){
				blockList.Add (tmpList[i]);
			}
		}
		AddOtherBlock ();
		print(blockList.Count);
		// One gold cube is picked at random in each full group of 7 blocks; with 45 blocks, six
		// groups cover indices 0 to 41 and the last three get none.
		gold = new int[blockList.Count];
		for(int step=7,j=0;j<blockList.Count/step;j++){
			gold[Random.Range(0,step) + j * step] = 1;
		}
	}

	/// <summary>
	/// Appends four fixed blocks after the random section, so every level ends with the same
	/// closing blocks.
	/// </summary>
	void AddOtherBlock(){
		block l = new block ();
		l.Init (12, 0, 0);
		blockList.Add (l);
		l = new block ();
		l.Init (13, 0, 1);
		blockList.Add (l);
		l = new block ();
		l.Init (14, 0, 0);
		blockList.Add (l);
		l = new block ();
		l.Init (12, 0, 0);
		blockList.Add (l);
	}

}
