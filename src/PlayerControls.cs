/*
 * Drives the player in a one-on-one basketball scene. Update reads keys and axes each frame, sets
 * the Rigidbody velocity, and starts coroutines that animate the limbs by lerping local positions
 * and Euler angles. The action key (Space or RightShift) picks the ball up when the player doesn't
 * hold it; when holding it, it cues a shot on offense or checks the ball to the NPC on defense.
 * The flags hasBall, dribbling, pickingUp, cueingShot, midShot and myMS decide which coroutine may
 * start, and each coroutine clears its own flags when it ends. The ball, the NPC and the check
 * marker are reached through the instance properties of BallBehavior, NPCBehavior and FlashColor.
 * The class also runs the intro text sequence and reloads the scene on R or after a long idle
 * period.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerControls : MonoBehaviour {
	/// <summary>
	/// Cached singleton, filled lazily by the instance getter.
	/// </summary>
	private static PlayerControls _instance;
	private Rigidbody myRB;
	/// <summary>
	/// While frozen, Update skips Moving, so input no longer rewrites the velocity; pick-up,
	/// shooting and the handshake set it.
	/// </summary>
	private enum MoveState{
		canMove,
		frozen
	}
	
	public Vector3 hoopPos;
	public Transform npcPos;
	
	public enum OffDef{
		offense,
		defense
	}
	/// <summary>
	/// Decides what the action key does while holding the ball: offense cues a shot, defense checks
	/// the ball to the NPC.
	/// </summary>
	public OffDef myOffDef;
	
	public bool hasBall;
	/// <summary>
	/// True while a Dribble coroutine runs, so Update doesn't start another over it.
	/// </summary>
	private bool dribbling;
	
	private MoveState myMS;
	
	public float xSpeed;
	public float zSpeed;
	
	public Transform leftArm;
	
	public Transform ballHoldSpot;
	
	public float ballDistToPickUp;
	
	private Transform rotObj;
	
	public Text[] texts;
	
	//resetting
	private float resetCounting;
	/// <summary>
	/// Seconds with no key held before the scene reloads.
	/// </summary>
	private float resetTime = 240;
	
	private bool isMoving;
	
	
	// anims
	public Transform rightArm; 
	public Transform rightLeg; 
	public Transform leftLeg;
	public Transform head; 
	public Transform torso;
	
	private bool midRun;
	
	private bool pickingUp;
	private bool cueingShot;
	/// <summary>
	/// cueingShot is set by pressing the action key on offense and cleared on release; midShot
	/// stays true from Shoot until ShootAction ends.
	/// </summary>
	private bool midShot;
	
	public float dribbleTime;
	public float dribbleArmDist;
	
	public float shootDistY;
	public float shootDistX;
	public float shootRot;
	
	//Checking To First NPC.
	private bool nPCIntrod;
	public Text oneOnOne;
	
	/// <summary>
	/// Largest horizontal distance from the torso to the FlashColor marker that still counts as
	/// being at the check spot.
	/// </summary>
	private float checkDistMin = 4;
	
	
	 /// <summary>
	 /// determines if instance of PlayerControls is active
	 /// </summary>
	 public static bool isActive
	 {
	     get {
	           // Reports only the cached reference and never searches the scene.
	           return _instance != null;
	         }
	 }
	 /// <summary>
	 /// returns instance of PlayerControls if persistant game object already exists in scene
	 /// </summary>
	 public static PlayerControls instance
	 {
	     get
	     {
	         if (_instance == null)
	         {
	             // The scene is searched only while the cache is empty; the result is null if no
	             // PlayerControls exists.
	             _instance = FindObjectOfType(typeof(PlayerControls)) as  PlayerControls;
	            
	         }
	       
	         return _instance;
	     }
	    
	    
	 }



	/// <summary>
	/// Moving calls this only while midRun is false, so only one leg cycle runs at a time.
	/// </summary>
	private void RunLegs(){
		StartCoroutine(RunAction());
	}
	
	/// <summary>
	/// Runs one stride in three phases of about 0.25 s each (t grows by deltaTime*4): left leg
	/// forward, then right leg forward while the left returns, then right leg back.
	/// </summary>
	IEnumerator RunAction(){
		midRun = true;
		
		// localEulerAngles reads back in 0..360, so a tilt of -10 arrives as 350; LerpAngle takes
		// the shorter way round, so this still turns by 55 degrees.
		float lSA = leftLeg.localEulerAngles.x;
		float lTA = 45;
		float rSA = rightLeg.localEulerAngles.x;
		float rTA = 45;
		
		float lA = 0;
		float rA = 0;
		
		Vector3 rLSP = rightLeg.localPosition;
		Vector3 lLTP = new Vector3(1.78f, -6.35f, -10.16f);
		
		Vector3 lLSP = leftLeg.localPosition;
		Vector3 rLTP = new Vector3(0.5f, -6.35f, -12.68f);
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 4){
			// 1-(1-t)^3 ease-out: at t=0.5 it gives 0.875, so the leg moves fast at first and
			// slows near the target.
			float val = t * t * t - 3 * t * t + 3 * t;
			lA = Mathf.LerpAngle(lSA, lTA, val);
			SetAngleX(lA, leftLeg);
			leftLeg.localPosition = Vector3.Lerp(lLSP, lLTP, val);
			yield return null;
		}
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 4){
			float val = t * t * t - 3 * t * t + 3 * t;
			rA = Mathf.LerpAngle(rSA, rTA, val);
			SetAngleX(rA, rightLeg);
			rightLeg.localPosition = Vector3.Lerp(rLSP, rLTP, val);
			
			lA = Mathf.LerpAngle(lTA, lSA, val);
			SetAngleX(lA, leftLeg);
			leftLeg.localPosition = Vector3.Lerp(lLTP, lLSP, val);
			yield return null;
		}
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 4){
			float val = t * t * t - 3 * t * t + 3 * t;
			rA = Mathf.LerpAngle(rTA, rSA, val);
			SetAngleX(rA, rightLeg);
			rightLeg.localPosition = Vector3.Lerp(rLTP, rLSP, val);
			yield return null;
		}
		midRun = false;
	}
	
	/// <summary>
	/// Bends over in about 0.5 s, tries the pick-up at the lowest point, holds for 0.25 s, then
	/// straightens. rSA and lSA are 0 rather than the current angles, so both arms end at an X
	/// angle of 0.
	/// </summary>
	IEnumerator BendAction(){
		float tSA = torso.localEulerAngles.x;
		float tTA = -60;
		float tA = 0;
		
		Vector3 hSP = head.localPosition;
		Vector3 hTarg = new Vector3(3.1f,-0.57f,-11.5f);
		
		Vector3 rAP = rightArm.localPosition;
		Vector3 rTP = new Vector3(0,-0.27f,-1.12f);
		float rSA = 0;
		float rTA = 45;
		float rA = 0;
		
		float lSA = 0;
		float lTA = 45;
		float lA = 0;
		
		Vector3 lSP = leftArm.localPosition;
		Vector3 lTP = new Vector3(0.33f,-0.54f,-0.81f);
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 2){
			float val = t * t * t - 3 * t * t + 3 * t;
			tA = Mathf.LerpAngle(tSA, tTA, val);
			SetAngleX(tA, torso);
			head.localPosition = Vector3.Lerp(hSP, hTarg, val);
			
			rightArm.localPosition = Vector3.Lerp(rAP, rTP, val);
			rA = Mathf.LerpAngle(rSA, rTA, val);
			SetAngleX(rA, rightArm);
			
			lA = Mathf.LerpAngle(lSA, lTA, val);
			SetAngleX(lA, leftArm);
			leftArm.localPosition = Vector3.Lerp(lSP, lTP, val);
			yield return null;
		}
		
		// The ball is grabbed only at the bottom of the bend; if it isn't near, the motion
		// completes empty-handed.
		PickUpBall();
		yield return new WaitForSeconds(.25f);
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 2){
			// Ease-in t^3: at t=0.5 only 0.125 of the way, so rising starts slowly.
			float val = t * t * t ;
			tA = Mathf.LerpAngle(tTA, tSA, val);
			SetAngleX(tA, torso);
			head.localPosition = Vector3.Lerp(hTarg, hSP, val);
			
			rightArm.localPosition = Vector3.Lerp(rTP, rAP, val);
			rA = Mathf.LerpAngle(rTA, rSA, val);
			SetAngleX(rA, rightArm);
			
			lA = Mathf.LerpAngle(lTA, lSA, val);
			SetAngleX(lA, leftArm);
			
			leftArm.localPosition = Vector3.Lerp(lTP, lSP, val);
			yield return null;
		}
		
		// The loops stop before t reaches 1, so the saved start pose is applied exactly here.
		SetAngleX(tSA, torso);
		SetAngleX(rSA, rightArm);
		
		SetAngleX(lSA, leftArm);
		
		rightArm.localPosition = rAP;
		head.localPosition = hSP;
		leftArm.localPosition = lSP;
		
		// Undoes the freeze and the pickingUp flag set by PickUp.
		EndPickUp();
		
	}

	//----------------------------------------
	//Basic Functions
	//---------------------------------------
	void Awake(){
		// Searches this object and then its parents.
		myRB = GetComponentInParent<Rigidbody>();
		myMS = MoveState.canMove;
		myOffDef = OffDef.offense;
		
		
		hasBall = false; 
		
		// The object is looked up by name; Moving turns it each frame to set which way the player
		// faces.
		rotObj = GameObject.Find("RotObj").GetComponent<Transform>();
	}
	
	void Start(){
		TurnOffAllTexts();
		Cursor.visible = false;
	}
	
	void Update () {
		// T replays the intro sequence at any time.
		if(Input.GetKeyDown(KeyCode.T)){
			StartCoroutine(CanvasIntro());
		}
		// A shot requested between dribbles starts here; movement and key handling are skipped for
		// this frame.
		if(cueingShot && !dribbling && !midShot){
			Shoot();
		}
		else{
			// Letting go of both keys during a shot clears cueingShot, which ShootAction watches
			// to release the ball.
			if(!Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.RightShift)){
				if(cueingShot && midShot){
					EndShot();
				}
			}
			if(myMS == MoveState.canMove){
				Moving();
			}
			// Makes dribbling continuous: a new bounce starts as soon as the previous one clears
			// dribbling.
			if(hasBall && !dribbling && !pickingUp && !midShot){
				if(myOffDef != OffDef.defense){
					DribbleStart();
				}
			}
			
			if(hasBall && (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightShift))){
				if(!pickingUp){
					if(myOffDef == OffDef.offense){
						cueingShot = true;
					}else{
						CheckToNPC();
					}
				}
			}
			else if(!hasBall && (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightShift)) ){
				if(!pickingUp && !midShot){
					PickUp();
				}
			
			}
		}
		if(Input.GetKeyDown(KeyCode.R)){
			RestartGame();
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		
		// After the intro, this retries every frame until GetChecked succeeds.
		if(awaitingFirstCheck && CheckDist() < checkDistMin){
			GetChecked();
		}
		
		//Reset if not moved for a given amount of time.
		resetCounting += Time.deltaTime;
		// A key held on any frame restarts the idle count, so 240 s without keys reloads the
		// scene.
		if(Input.anyKey){
			resetCounting = 0;
		}
		if(resetCounting > resetTime){
			RestartGame();
		}
	}
	
	//--------------------------------------
	//Checking
	//-------------------------------------
	private float CheckDist(){
		Vector3 ftpos = FlashColor.instance.transform.position;
		Vector3 checkPos = torso.position;
		checkPos = new Vector3(checkPos.x, ftpos.y, checkPos.z);
		
		return Vector3.Distance(ftpos,checkPos);
	}
	public void PrepHandShake(){
		StartCoroutine(PrepHandShakeAction());
	}
	/// <summary>
	/// Detaches and drops the ball, then moves the left arm into a handshake pose over about a
	/// third of a second.
	/// </summary>
	IEnumerator PrepHandShakeAction(){
		float startXPos = leftArm.transform.localPosition.x;
		float targXPos = .66f;
		float xP = 0;
		
		float startZAng = leftArm.transform.localEulerAngles.z;
		float targZAng = 50;
		float zA = 0;
		
		float startYPos = leftArm.transform.localPosition.y;
		float targYPos = .19f;
		float yP = 0;
		
		
		BallBehavior.instance.attachedTrans = null;
		BallBehavior.instance.Drop();
		
		
		for(float t = 0f; t < 1; t += Time.deltaTime * 3){
			xP = Mathf.LerpAngle(startXPos, targXPos, t);
			zA = Mathf.LerpAngle(startZAng, targZAng, t);
			yP = Mathf.Lerp(startYPos, targYPos, t);
			
			SetPosX(xP, leftArm);
			SetAngleZ(zA, leftArm);
			SetPosY(yP, leftArm);
			
			
			yield return null;
		}
		
		
	}
	//--------------------------------
	//Picking Ball Up
	//--------------------------------
	
	private bool NearBall(){
		// The ball counts as near only when it isn't attached to anything and is within
		// ballDistToPickUp of the left arm.
		if(BallBehavior.instance.attachedTrans == null && Vector3.Distance(BallBehavior.instance.transform.position, leftArm.position) < ballDistToPickUp){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Does nothing outside checkDistMin. Before the game ends, the NPC takes the ball; afterwards,
	/// the player freezes and the NPC starts its handshake.
	/// </summary>
	private void CheckToNPC(){
		if(CheckDist() < checkDistMin){
			if(!BallBehavior.instance.gameended){
				NPCBehavior.instance.GetBallFromGround();
			}else{
				myMS = MoveState.frozen;
				NPCBehavior.instance.PrepHandShake();
			}
			if(FlashColor.instance != null){
				FlashColor.instance.Turnoff();
			}
		}
	}
	/// <summary>
	/// Zeroing the velocity and freezing stops Moving during the bend; pickingUp blocks dribbling
	/// and a second pick-up.
	/// </summary>
	private void PickUp(){
		myMS = MoveState.frozen;
		myRB.velocity = Vector3.zero;
		pickingUp = true;
		
		StartCoroutine(BendAction());
	}
	
	private void EndPickUp(){
		myMS = MoveState.canMove;
		pickingUp = false;
	}
	
	
	
	private void PickUpBall(){
		if(NearBall()){
			if(!hasBall){
				BallBehavior.instance.GetPickedUpByPlayer(leftArm, .5f);
				hasBall = true;
				// Only once play has started does the marker move and light up, to show where the
				// ball must be checked.
				if(BallBehavior.instance.gameStarted){
					FlashColor.instance.MoveToOtherSpot();
					FlashColor.instance.TurnOn();
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing until the NPC has reached its destination; Update keeps calling until then.
	/// </summary>
	public void GetChecked(){
		if(NPCBehavior.instance.reachedDest){
			myMS = MoveState.frozen;
			myRB.velocity = Vector3.zero;
			
			FlashColor.instance.Turnoff();
			oneOnOne.enabled = false;
			
			BallBehavior.instance.GetPickedUpByPlayer(leftArm, .5f);
			hasBall = true;
			
			// The freeze above is lifted within the same call, so the net effect is only the
			// zeroed velocity.
			myMS = MoveState.canMove;
			
			myOffDef = OffDef.offense;
			NPCBehavior.instance.myMoveState = NPCBehavior.MoveState.defense; 
			
			BallBehavior.instance.gameStarted = true;
			awaitingFirstCheck = false;
		}
	}
	
	
	//------------------------------------------
	//Dribbling
	//-----------------------------------------
	
	private void DribbleStart(){
		StartCoroutine(Dribble(leftArm));
	}
	
	/// <summary>
	/// One bounce: the arm goes down over half of dribbleTime, comes back up over the other half,
	/// then pauses for about 0.5 s. Example: dribbleTime 0.6 gives 0.3 s down, 0.3 s up and a 0.5 s
	/// pause.
	/// </summary>
	IEnumerator Dribble(Transform hand){
		if(!cueingShot){
			dribbling = true;
			BallBehavior.instance.NPCBounceBall(hand, dribbleTime);
			float startAngle = 0;
			float targAngle = -30;
			float hA = 0;
			
			float startPos = hand.localPosition.y;
			float targPos = startPos - dribbleArmDist;
			float hP = 0;
			
			for(float t = 0f; t < 1; t += Time.deltaTime / (dribbleTime / 2)){
				if(cueingShot){
					// Setting t to 1 runs one last step at the full target, then ends the phase
					// early so the shot isn't delayed.
					t = 1;
				}
				float val = t * t * t - 3 * t * t + 3 * t;
				hA = Mathf.LerpAngle(startAngle, targAngle, val);
				hP = Mathf.Lerp(startPos, targPos, t);
				
				SetPosY(hP, hand);
				SetAngleZ(hA, hand);
				yield return null;
			}
			
			for(float t = 0f; t < 1; t += Time.deltaTime / (dribbleTime / 2)){
				if(cueingShot){
					t = 1;
				}
				hA = Mathf.LerpAngle(targAngle, startAngle, t);
				hP = Mathf.Lerp(targPos, startPos, t);
				
				SetPosY(hP, hand);
				SetAngleZ(hA, hand);
				
				
				yield return null;
			}
			SetAngleZ(startAngle, hand);
			SetPosY(startPos, hand);
			
			
			if(!cueingShot){
				for(float t = 0f; t < 1; t += Time.deltaTime * 2){
					if(cueingShot){
						t = 1;
					}
					
					yield return null;
				}
			}else{
				// A shot cued during the bounce fires here; if it was cued during the pause,
				// Update starts it once dribbling is false.
				Shoot();
				dribbling = false;
				yield break;
			}
			dribbling = false;
		}else{
			Shoot();
		}
	}
	
	//-----------------------------------------------
	// Misc Functions
	//-----------------------------------------------
	
	private void RestartGame(){
		// Reloads the first scene in the build settings.
		Application.LoadLevel(0);
	}
	
	
	private void TryToBlock(){
	}
	
	/// <summary>
	/// Freezing movement and setting midShot keep Update from starting movement, dribbling,
	/// pick-ups or another shot.
	/// </summary>
	private void Shoot(){
		cueingShot = true;
		StartCoroutine(ShootAction());
		myMS = MoveState.frozen;
		midShot = true;
	}
	
	private void EndShot(){
		cueingShot = false;
	}
	/// <summary>
	/// Raises the arm over about 0.67 s and lowers it over about 1 s, pinning the ball's height to
	/// ballHoldSpot until release. Power is timeHeld/maxTime: letting go at 0.665 s gives 0.5, and
	/// holding throughout gives about 1.67/1.33 ≈ 1.25. The arm lerps from local zero to its
	/// current pose plus the offsets.
	/// </summary>
	IEnumerator ShootAction(){
		Debug.Log("SHOOT ACTION STARTING");
		
		float timeHeld = 0;
		float maxTime = 1.33f;
		
		float startPos = 0;
		float targPos = leftArm.transform.localPosition.y + shootDistY;
		float yPos = 0;
		
		float startRot = 0;
		float targRot = leftArm.transform.localEulerAngles.z + shootRot;
		float zRot = 0;
		
		float startPosX = 0;
		float targPosX = leftArm.transform.localPosition.x + shootDistX;
		float xPos = 0;
		
		bool shotDone = false;
		float minTime = .2f;
		
		//up shot
		for(float t = 0f; t < 1; t += Time.deltaTime * 1.5f){
			
			//shoot the ball 
			yPos = Mathf.Lerp(startPos, targPos, t);
			zRot = Mathf.Lerp(startRot, targRot, t);
			xPos = Mathf.Lerp(startPosX, targPosX, t);
			
			SetPosY(yPos, leftArm);
			if(!shotDone){
				SetPosY(ballHoldSpot.position.y, BallBehavior.instance.transform);
			}
			SetAngleZ(zRot, leftArm);
			SetPosX(xPos, leftArm);
			
			timeHeld += Time.deltaTime;
			
			// During the rise, minTime keeps a tap shorter than 0.2 s from firing; during the
			// lowering, any release fires.
			if(!cueingShot && !shotDone && timeHeld > minTime){
				DoTheShot((timeHeld / maxTime));
				shotDone = true;
			}
			
			yield return null;
		}
		//down shot
		for(float t = 0f; t < 1; t += Time.deltaTime ){
			
			//shoot the ball 
			yPos = Mathf.Lerp(targPos, startPos, t);
			zRot = Mathf.Lerp(targRot, startRot, t);
			xPos = Mathf.Lerp(targPosX, startPosX, t);
			
			SetPosY(yPos, leftArm);
			if(!shotDone){
				SetPosY(ballHoldSpot.position.y, BallBehavior.instance.transform);
			}
			SetAngleZ(zRot, leftArm);
			SetPosX(xPos, leftArm);
			
			timeHeld += Time.deltaTime;
			
			if(!cueingShot && !shotDone){
				DoTheShot((timeHeld / maxTime));
				shotDone = true;
			}
			
			yield return null;
		}
		// A key still held when the arm is down fires the shot here.
		if(!shotDone){
			DoTheShot((timeHeld / maxTime));
		}
		
		// The arm is left at local zero values, the start of both lerps.
		SetPosY(startPos, leftArm);
		SetAngleZ(startRot, leftArm);
		SetPosX(startPosX, leftArm);
		
		myMS = MoveState.canMove;
		midShot = false;
		cueingShot = false;
	}
	
	
	
	//--------------------------------------
	//Text Writing
	//--------------------------------------
	public void ShowTextBig(string text){
		ShowTextBig(text, true);
	}
	/// <summary>
	/// With turnOff, TurnOffAllTexts is invoked by name after 2 s, hiding every text, not only this
	/// one.
	/// </summary>
	public void ShowTextBig(string text, bool turnOff){
		oneOnOne.enabled = true;
		oneOnOne.text = text;
		
		StartCoroutine(ScaleInTrans(oneOnOne.transform));
		if(turnOff){
			Invoke("TurnOffAllTexts", 2);
		}
		
	}
	
	
	
	
	//-------------------------------------
	private void DoTheShot(float shotAmt){
		BallBehavior.instance.ShootPlayer(shotAmt);
		if(NPCBehavior.instance){
			NPCBehavior.instance.GoForBlock();
		}
		hasBall = false;
	}
	
	public void MadeShot(){
		
		// Only the first made shot starts the NPC intro.
		if(!nPCIntrod){
			IntroNPC();
		}
		
	}
	
	public void IntroNPC(){
		nPCIntrod = true;
		StartCoroutine(CanvasIntro());
		
	}
	
	/// <summary>
	/// Darkens the camera, then shows each text 0.25 s apart, waits 1 s, hides them, and shows
	/// oneOnOne for 1 s before waiting for the first check. With n texts this takes 0.25n+2 s.
	/// </summary>
	IEnumerator CanvasIntro(){
		Camera.main.GetComponent<CameraMovement>().Darken();
		
		for( int i = 0; i < texts.Length; i++){
			texts[i].enabled = true;
			StartCoroutine(ScaleInTrans(texts[i].transform));
			yield return new WaitForSeconds(.25f);
		}
		yield return new WaitForSeconds(1f);
		TurnOffAllTexts();
		oneOnOne.enabled = true;
		StartCoroutine(ScaleInTrans(oneOnOne.transform));
		yield return new WaitForSeconds(1f);
		CheckForFirstCheck();
	}
	/// <summary>
	/// Read by Update to decide whether standing at the marker triggers GetChecked.
	/// </summary>
	private bool awaitingFirstCheck;
	private void CheckForFirstCheck(){
		awaitingFirstCheck = true;
		FlashColor.instance.TurnOn();
		
	}
	
	
	
	
	
	/// <summary>
	/// The curve -2t^4+10t^3-15t^2+8t runs from 0 to 1 and overshoots in between: at t=0.5 it is
	/// 1.375, so the scale is 0.25+0.75*1.375 ≈ 1.28 before it settles. LerpUnclamped allows the
	/// overshoot; the scale snaps to one after about 1 s.
	/// </summary>
	IEnumerator ScaleInTrans(Transform trans){
		Vector3 target = Vector3.one;
		Vector3 start = new Vector3(.25f,.25f,.25f);
		
		
		for(float t = 0; t < 1.0f; t += Time.deltaTime){
			trans.localScale = Vector3.LerpUnclamped(start, target, -2*t*t*t*t + 10*t*t*t - 15*t*t + 8*t );
			yield return null;
		}
		trans.localScale = target;
	}
	
	private void TurnOffAllTexts(){
		for(int x = 0; x < texts.Length; x++){
			texts[x].enabled = false;
		}
		oneOnOne.enabled = false;
	}

	//-------------------------------------
	//Movement
	//-------------------------------------
	
	private bool BehindComputer(){
		// Always returns true.
		return true;
	}
	
	/// <summary>
	/// Velocity comes straight from the axes with both signs flipped: Horizontal 1 with xSpeed 5
	/// gives an X velocity of -5. Facing follows priority: the ball when it isn't held, the NPC on
	/// defense, otherwise a fixed world point.
	/// </summary>
	private void Moving(){
		myRB.velocity = Vector3.zero;
		
		float hor = Input.GetAxis("Horizontal") * xSpeed;
		float ver = Input.GetAxis("Vertical") * zSpeed;
		myRB.velocity = new Vector3((-hor), 0, -ver);
		
		
		// Speeds above 0.2 trigger a leg cycle.
		if(myRB.velocity.magnitude > .2f && !midRun){
			RunLegs();
		}
		
		
		
		if(!hasBall){
			rotObj.LookAt(BallBehavior.instance.transform.position);
			// After LookAt, 90 degrees are added about Y and X and Z are zeroed, leaving only yaw.
			rotObj.localEulerAngles += new Vector3(0, 90, 0);
			rotObj.localEulerAngles = new Vector3(0, rotObj.localEulerAngles.y, 0); 
			
		}else if(myOffDef == OffDef.defense){
			rotObj.LookAt(NPCBehavior.instance.transform.position);
			rotObj.localEulerAngles += new Vector3(0, 90, 0);
			rotObj.localEulerAngles = new Vector3(0, rotObj.localEulerAngles.y, 0); 
		}else if(hasBall){
			rotObj.LookAt(new Vector3(-32.2f, 3.06f, 0));
			rotObj.localEulerAngles += new Vector3(0, 90, 0);
			rotObj.localEulerAngles = new Vector3(0, rotObj.localEulerAngles.y, 0); 
		}
	}
	
	
	
	
	
	
	//--------------------------------
	//Positioning
	//--------------------------------
	private void SetPosZ(float localPos, Transform toSet){
		// These helpers replace one local component and keep the other two.
		toSet.localPosition = new Vector3(toSet.localPosition.x, toSet.localPosition.y, localPos);
	}
	private void SetPosY(float localPos, Transform toSet){
		toSet.localPosition = new Vector3(toSet.localPosition.x, localPos, toSet.localPosition.z);
	}
	private void SetPosX(float localPos, Transform toSet){
		toSet.localPosition = new Vector3(localPos,toSet.localPosition.y, toSet.localPosition.z);
	}
	
	private void SetAngleZ(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x, toSet.localEulerAngles.y, angle);
	}
	private void SetAngleY(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x, angle, toSet.localEulerAngles.z);
	}
	private void SetAngleX(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(angle, toSet.localEulerAngles.y, toSet.localEulerAngles.z);
	}
}
