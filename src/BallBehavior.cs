/*
 * Runs the basketball for a one-on-one game: it follows a hand while held, bounces, flies scripted
 * shot arcs, and switches to the Rigidbody's physics whenever it is released. Flight is driven by
 * coroutines that set the position each frame with the Rigidbody kinematic. The blocked flag, set
 * by a collision with the NPC, stops an arc mid-flight and throws the ball aside. A shot that is
 * made or missed falls to the floor and then either goes to the NPC's left arm or gets a random
 * physics bounce, depending on gameStarted and the miss count.
 */
using UnityEngine;
using System.Collections;

public class BallBehavior : MonoBehaviour {

	/// <summary>
	/// This is only set by the instance getter, so isActive stays false until something has read
	/// instance.
	/// </summary>
	private static BallBehavior _instance;

	/// <summary>
	/// While this is set, Update copies its x and z to the ball each frame and leaves y free for
	/// BounceBall.
	/// </summary>
	public Transform attachedTrans;
	Vector3 attachedTransBaseDiff;

	public Transform floor;
	public Vector3 hoopPos;
	Rigidbody myRB;

	public bool gameStarted;
	int misses;

	bool blocked;

	public bool gameended;
	public int score;

	public static bool isActive { get { return _instance != null; } }
	public static BallBehavior instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(BallBehavior)) as BallBehavior;
			}
			
			return _instance;
		}
	}
	// Use this for initialization
	void Start () 
	{
		myRB = GetComponent<Rigidbody>();
		attachedTrans = null;
	}

	void Update()
	{
		if(attachedTrans != null)
		{
			SetPosX(attachedTrans.position.x, transform);
			SetPosZ(attachedTrans.position.z, transform);
		}
	}
	
	public void PlayerBounceBall(Transform handToFollow, float timeToBounce)
	{
	}

	/// <summary>
	/// Making the body kinematic keeps physics from fighting the scripted move, and clearing
	/// blocked keeps an old block from ending the next shot.
	/// </summary>
	public void GetPickedUpByPlayer(Transform handToMoveTo, float timeToMove)
	{
		myRB.velocity = Vector3.zero;
		myRB.isKinematic = true;
		blocked = false;
		StartCoroutine(MoveToHand(handToMoveTo, timeToMove));
	}

	IEnumerator MoveToHand(Transform hand, float timeToMove)
	{
		Vector3 startPos = transform.position;
		// The target is read once, so the hand's later movement is only followed after
		// attachedTrans is set at the end.
		Vector3 targPos = hand.position;
		float t = 0;
		while(t < 1)
		{
			transform.position = Vector3.Lerp(startPos, targPos, t);
			yield return null;
			t += Time.deltaTime / timeToMove;
		}

		transform.position = targPos; 
		attachedTrans = hand;
	}

	public void NPCBounceBall(Transform handToFollow, float timeToBounce)
	{
		StartCoroutine(BounceBall(handToFollow, timeToBounce));
	}

	IEnumerator BounceBall(Transform handToFollow, float timeToBounce)
	{
		// Each half of the bounce takes timeToBounce/2. Going down uses 1-(1-t)^3, which starts
		// fast and slows toward the floor. Coming back up uses t^3, which starts slow. The ball
		// stops 0.15 above the floor.
		float startY = transform.localPosition.y;
		float targY = floor.localPosition.y + 0.15f;
		float myY = 0;

		for(float t = 0; t < 1; t+= Time.deltaTime / (timeToBounce/2))
		{
			myY = Mathf.Lerp(startY, targY, t*t*t - (3*(t*t)) + (3*t));
			SetPosY(myY, transform);
			yield return null;
		}

		for(float t = 0; t < 1; t+= Time.deltaTime / (timeToBounce/2))
		{
			myY = Mathf.Lerp(targY, startY, (t*t*t));
			SetPosY(myY, transform);
			yield return null;
		}
		SetPosY(startY, transform);
	}

	public void ShootPlayer(float powerPercent)
	{
		attachedTrans = null;
		// Only power strictly between 0.4 and 0.6 scores. Otherwise the miss size is |0.33 -
		// power|: for example 0.9 gives 0.57, with a random flight time of 1 to 2 seconds.
		if(powerPercent > 0.4f && powerPercent < 0.6f)
		{
			StartCoroutine(ShootToHoop(1, true));
		}
		else
		{
			StartCoroutine(ShootToMiss(Random.Range(1,2f), Mathf.Abs(0.33f - powerPercent)));
		}
	}

	int RandomNegOne()
	{
		// Values below 0.5 give -1 and values from 0.5 up to 0.99 give 1.
		float x = Random.Range(0, 0.99f);
		if(x < 0.5f)
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}

	IEnumerator ShootToMiss(float shotTime, float missAmt)
	{
		int missCoef = 4;
		float startX = transform.position.x; 
		float targX = hoopPos.x;
		// Each offset is 4 + 4*Random(0, missAmt). With missAmt 0.57 that is 4 to about 6.28,
		// which is added with a random sign on X and Z and always added upward on Y.
		targX = targX + ((missCoef + (missCoef*Random.Range(0, missAmt))) * RandomNegOne());
		float setX = 0;

		float startZ = transform.position.z; 
		float targZ = hoopPos.z;
		targZ = targZ + ( (missCoef + (missCoef*Random.Range(0, missAmt))) * RandomNegOne());
		float setZ = 0;
		
		float startY = transform.position.y; 
		float targY = hoopPos.y;
		targY = targY + (missCoef + (missCoef*Random.Range(0, missAmt))) ;
		float setY = 0;

		float floorY = floor.position.y;

		misses++;
		
		for(float t = 0; t < 1; t+= Time.deltaTime / shotTime)
		{
			setX = Mathf.Lerp(startX, targX, t); 
			setZ = Mathf.Lerp(startZ, targZ, t); 
			// The curve is -2t^5+3t^4+t^3-7t^2+6t. It is 0 at t=0 and 1 at t=1, but 1.5 at t=0.5,
			// so LerpUnclamped rises past the target height and then comes down onto it.
			setY = Mathf.LerpUnclamped(startY, targY, -2*(t*t*t*t*t) + (3*(t*t*t*t)) + (t*t*t) - (7*(t*t)) + (6 * t));
			
			transform.position = new Vector3(setX, setY, setZ);
			// The block is checked after the position is set, so a block ends the flight where the
			// ball is at that moment.
			if(blocked)
			{
				AddBlockForce();
				yield break;
			}
			yield return null;
		}
		if(gameStarted)
		{
			// The chase starts here: BlockShot reads hitBlock only once, as the NPC lands 1.5
			// seconds after the shot, before a miss of up to 2 seconds has ended its flight.
			NPCBehavior.instance.StartChase();
			myRB.isKinematic = false;
		}
		// The fall takes a quarter second and speeds up with t^3.
		for(float t = 0; t < 1; t+= Time.deltaTime  * 4)
		{
			setY = Mathf.Lerp(targY, floorY, t*t*t);
			SetPosY(setY, transform);
			yield return null;
		}

		// Before the game starts, the ball only goes to the NPC after five misses.
		if(!gameStarted && misses >= 5)
		{
			BounceToNPC();
		}
		else
		{
			BounceForce();
		}
	}

	public void ShootAndMake(float shotTime)
	{
		attachedTrans = null;
		StartCoroutine(ShootToHoop(shotTime, false));
	}

	IEnumerator ShootToHoop(float shotTime, bool isPlayer)
	{
		float startX = transform.position.x; 
		float targX = hoopPos.x;
		float setX = 0;
		
		float startZ = transform.position.z; 
		float targZ = hoopPos.z;
		float setZ = 0;
		
		float startY = transform.position.y; 
		float targY = hoopPos.y;
		float setY = 0;

		float floorY = floor.position.y;

		for(float t = 0; t < 1; t+= Time.deltaTime / shotTime)
		{
			setX = Mathf.Lerp(startX, targX, t); 
			setZ = Mathf.Lerp(startZ, targZ, t); 
			setY = Mathf.LerpUnclamped(startY, targY, -2*(Mathf.Pow(t, 5)) + (3*(Mathf.Pow(t, 4))) + (Mathf.Pow(t, 3)) - (7*(t*t)) + (6 * t));
			
			transform.position = new Vector3(setX, setY, setZ);
			if(blocked)
			{
				AddBlockForce();
				yield break;
			}
			yield return null;
		}
		// Only ShootAndMake passes isPlayer false, so only its shots add to score. Reaching 7 ends
		// the game.
		if(!isPlayer)
		{
			score++;
			if(score >= 7)
			{
				gameended = true;
				Camera.main.GetComponent<CameraMovement>().Lighten();
				PlayerControls.instance.ShowTextBig("Good Game", false);
			}
			else
			{
				PlayerControls.instance.ShowTextBig("" + score + " - 0");
			}
		}
		// The ball drops from the rim in a third of a second, easing in with t^5.
		for(float t = 0; t < 1; t+= Time.deltaTime * 3)
		{
			setY = Mathf.Lerp(targY, floorY, t*t*t*t*t);
			SetPosY(setY, transform);
			yield return null;
		}

		if(!gameStarted)
		{
			BounceToNPC();
		}
		else
		{
			BounceForce();
		}
	}

	void BounceToNPC()
	{
		StartCoroutine(BounceToNPCAction());
	}

	IEnumerator BounceToNPCAction()
	{
		Vector3 startPos = transform.position;
		// The arm's position is captured once. The ball then moves there in one second and becomes
		// attached, and the NPC intro runs.
		Vector3 target = NPCBehavior.instance.leftArm.position;

		float t = 0;

		while(t < 1)
		{
			transform.position = Vector3.Lerp(startPos, target, t);
			yield return null;
			t += Time.deltaTime;
		}
		
		attachedTrans = NPCBehavior.instance.leftArm;
		PlayerControls.instance.IntroNPC();
		NPCBehavior.instance.MoveToCenterToStart();
	}

	void BounceForce()
	{
		// X and Z each get a magnitude of 300 to 800 with a random sign, and Y gets 400 to 600
		// upward.
		float forceX = RandomPosNeg(300, 800);
		float forceY = Random.Range(400f, 600f);
		float forceZ = RandomPosNeg(300, 800);

		myRB.isKinematic = false;

		myRB.AddForce(forceX, forceY, forceZ);
	}

	public void Drop()
	{
		myRB.isKinematic = false;
	}

	float RandomPosNeg(float min, float max)
	{
		float x = Random.Range(min, max);
		float y = Random.Range(0f, 1f);
		if(y < .5f)
		{
			return -x;
		}
		else
		{
			return x;
		}
	}
	

	void AddBlockForce()
	{
		float forceX = Random.Range(600f, 800f);
		float forceY = Random.Range(100, 100);
		float forceZ = RandomPosNeg(400, 600);

		myRB.isKinematic = false;
		blocked = false;
		myRB.AddForce(new Vector3(forceX, forceY, forceZ));
	}

	void OnCollisionEnter(Collision col)
	{
		// Contacts before the game starts are ignored. Afterwards, blocked ends any flight in
		// progress at its next frame.
		if(col.gameObject.tag == "NPC")
		{
			if(!gameStarted) return;
			blocked = true;
			NPCBehavior.instance.hitBlock = true;
		}
	}
	
	
	void SetPosZ(float localPos, Transform toSet){

		toSet.localPosition = new Vector3(toSet.localPosition.x, toSet.localPosition.y, localPos); 
	}
	
	void SetPosY(float localPos, Transform toSet){
		
		toSet.localPosition = new Vector3(toSet.localPosition.x, localPos, toSet.localPosition.z); 
	}
	
	void SetPosX(float localPos, Transform toSet){
		
		toSet.localPosition = new Vector3(localPos, toSet.localPosition.y, toSet.localPosition.z); 
	}
	void SetAngleZ(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x, toSet.localEulerAngles.y, angle);
	}
	void SetAngleY(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x, angle, toSet.localEulerAngles.z);
	}
	
	void SetAngleX(float angle, Transform toSet){
		toSet.localEulerAngles = new Vector3(angle, toSet.localEulerAngles.y, toSet.localEulerAngles.z);
	}
}
