/*
 * Drives one basketball opponent in Unity. Each frame, Update checks myMoveState and either guards
 * the player, carries the ball toward a shot spot, chases a loose ball, or faces the player from
 * the sideline. Possession passes through ChaseBall, GetBallFromGround and GetBall, which set
 * hasBall and pick a shot target. Moving then dribbles toward that target, StopMoving starts
 * Shoot, and Shoot ends by walking back to CenterSpot. Limb motion comes from coroutines that lerp
 * the arms' local Z angle and Y position through the SetPos/SetAngle helpers, alongside Animator
 * triggers, while possession flags are traded with PlayerControls.instance and
 * BallBehavior.instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NPCBehavior : MonoBehaviour
{
    // Singleton for instances
    static NPCBehavior _instance;


    // Main state switcher for NPC
    public MoveState myMoveState;
    /// <summary>
    /// The idle state has no handler in Update, so the NPC stands still while a coroutine (pickup
    /// delay, walk, shot) drives it.
    /// </summary>
    public enum MoveState { idle, moving, defense, chasingBall, onSideline }


    public Transform rightArm;
    public Transform leftArm;
    public Transform rightLeg;
    public Transform leftLeg;
    /// <summary>
    /// Index order is right arm, left arm, right leg, left leg, captured once in Awake; Dribble
    /// reads the Z angle of entries 0 and 1 as the arm's rest angle.
    /// </summary>
    private Vector3[] baseLimbAngles = new Vector3[4];
    private Vector3[] baseLimbPos = new Vector3[4];

    // dribble variables
    private bool dribbling;
    /// <summary>
    /// Entry 0 is the dribble angle for the right arm and entry 1 for the left, so the array needs
    /// at least two entries before any dribble.
    /// </summary>
    public float[] dribbleAngle;
    public float dribbleArmDist;
	/// <summary>
	/// Seconds for one full dribble: the arm goes down over dribbleTime/2 and up over
	/// dribbleTime/2. Shoot also scales its arm raise by this value.
	/// </summary>
	public float dribbleTime;

	public Animator myAnim;
	public Collider[] allCols;


    public GameObject panelObj;
    /// <summary>
    /// Counts GoForBlock calls made while the NPC is on the sideline.
    /// </summary>
    public int freeShots;
    public Vector3 endSpot;
    public float desDistFromPlayer;
    public float minDistToMove;
    public Vector3 flatHoopPos;

	public Vector3 CenterSpot;
    /// <summary>
    /// Distance added per frame, not per second, since PosTowardNoY adds it each Update without
    /// Time.deltaTime.
    /// </summary>
    public float chaseSpeed;
    public float pickUpDist;
    private bool hasBall;
    /// <summary>
    /// Read by BlockShot only after the whole jump finishes; StartChase clears it.
    /// </summary>
    public bool hitBlock;
    private Vector3 targetForShot;
    /// <summary>
    /// Must hold at least one spot; ChooseTarget indexes it at random.
    /// </summary>
    public Vector3[] targetLocs;
    /// <summary>
    /// Set when a walk ends while on the sideline; nothing in this class resets it.
    /// </summary>
    public bool reachedDest;

	public Vector3 startSpot;

    /// <summary>
    /// False until instance has been read at least once, because _instance is set only by that
    /// getter.
    /// </summary>
    public static bool isActive
    {
        get { return _instance != null; }
    }


    public static NPCBehavior instance
    {
        get
        {
            if (_instance == null)
            {

                // Searches the scene only while the cache is empty; later reads reuse the found
                // object.
                _instance = FindObjectOfType(typeof(NPCBehavior)) as NPCBehavior;
            }

            return _instance;
        }
    }

    void Awake()
    {
        // All four limb Transforms must be assigned in the inspector, or Awake fails here.
        baseLimbAngles[0] = rightArm.localEulerAngles;
        baseLimbAngles[1] = leftArm.localEulerAngles;
        baseLimbAngles[2] = rightLeg.localEulerAngles;
        baseLimbAngles[3] = leftLeg.localEulerAngles;

        baseLimbPos[0] = rightArm.localPosition;
        baseLimbPos[1] = leftArm.localPosition;
        baseLimbPos[2] = rightLeg.localPosition;
        baseLimbPos[3] = leftLeg.localPosition;

        myAnim = GetComponent<Animator>();

        dribbling = false;
        myMoveState = MoveState.onSideline;
        // GetComponentsInChildren also returns colliders on this object itself, so DisableCols
        // turns off every collider in the hierarchy.
        allCols = GetComponentsInChildren<Collider>();

	}

    public void PrepHandShake()
    {
        StartCoroutine(PrepHandShakeAction());
    }

    /// <summary>
    /// Walks to endSpot in two seconds, tells the player to prepare, raises the left arm over about
    /// a third of a second, waits two seconds, then loads scene 0.
    /// </summary>
    IEnumerator PrepHandShakeAction()
    {
        float startYAng = leftArm.transform.localEulerAngles.y;
        float targYAng = 95.5f;
        float yA = 0f;

        float startZAng = leftArm.transform.localEulerAngles.z;
        float targZAng = 73.3f;
        float zA = 0f;

        float startYPos = leftArm.transform.localPosition.y;
        float targYPos = 1.96f;
        float yP = 0f;

        // Keeping the sideline state makes the StopMoving(false) call at the end of RunToSpot set
        // reachedDest instead of idle, and OnSideline keeps the NPC facing the player during the
        // walk.
        myMoveState = MoveState.onSideline;

        yield return StartCoroutine(RunToSpot(endSpot));
        PlayerControls.instance.PrepHandShake();

        float t = 0;
        while (t < 1)
        {
            yA = Mathf.LerpAngle(startYAng, targYAng, t);
            zA = Mathf.LerpAngle(startZAng, targZAng, t);
            yP = Mathf.Lerp(startYPos, targYPos, t);

            SetAngleY(yA, leftArm);
            SetAngleZ(zA, leftArm);
            SetPosY(yP, leftArm);
            yield return null;
            t += Time.deltaTime * 3f;
        }

        yield return new WaitForSeconds(2f);

        Application.LoadLevel(0);





        yield break;
    }


    IEnumerator DoHandShake()
    {
        yield break;
    }

    /// <summary>
    /// The states are tested with separate ifs in a fixed order. When ChaseBall switches to
    /// defense, Defense already ran its check this frame, so guarding starts on the next frame.
    /// </summary>
    void Update()
    {
        if (myMoveState == MoveState.defense)
        {
            Defense();
        }

        if (myMoveState == MoveState.moving)
        {
            Moving();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            PrepHandShake();
        }

        if (myMoveState == MoveState.chasingBall)
        {
            ChaseBall();
        }

        if (myMoveState == MoveState.onSideline)
        {
            OnSideline();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log(myMoveState);
        }




    }

    void TextOn()
    {
        panelObj.SetActive(true);
    }

    void TextOn(string newText)
    {
        panelObj.SetActive(true);
        panelObj.GetComponentInChildren<Text>().text = newText;
    }

    void TextOff()
    {
        panelObj.SetActive(false);
    }


    Vector3 DefensePos()
    {
        // The parent of the player's transform serves as the player's body position.
        Vector3 diff = (PlayerControls.instance.transform.parent.position - flatHoopPos);
        // Steps back from the player along the player-to-hoop line, so the NPC stands between the
        // player and the hoop. The offset grows with the player's distance from the hoop: 10
        // units away with desDistFromPlayer 0.1 gives 1 unit.
        Vector3 desPos = PlayerControls.instance.transform.parent.position - (diff * desDistFromPlayer);
        desPos = new Vector3(desPos.x, transform.position.y, desPos.z);
        return desPos;
    }

    void Defense()
    {
        // Moves at most 0.5 units per frame toward the guard spot, so speed depends on frame rate.
        transform.position = Vector3.MoveTowards(transform.position, DefensePos(), 0.5f);
        transform.LookAt(PlayerControls.instance.torso.position);
        // LookAt aims +Z at the target; the extra 180 degrees of yaw turns the model around, and
        // the next line drops pitch and roll so only yaw remains.
        transform.eulerAngles += new Vector3(0f, 180, 0f);
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
    }

    void OnSideline()
    {
        transform.LookAt(PlayerControls.instance.transform.position);
        transform.eulerAngles += new Vector3(0f, 180, 0f);
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
    }

    Vector3 PosTowardNoY()
    {
        Vector3 myPos = transform.position;
        float myStartHeight = myPos.y;
        // The direction keeps its vertical part until after normalizing, so a high ball shortens
        // the horizontal step; a ball straight overhead gives a step of zero.
        Vector3 posDir = BallBehavior.instance.transform.position - transform.position;
        posDir = posDir.normalized;
        Vector3 desPos = myPos + (posDir * chaseSpeed);
        return new Vector3(desPos.x, myStartHeight, desPos.z);
    }

    void ChaseBall()
    {
        if (PlayerControls.instance.hasBall)
        {
            myMoveState = MoveState.defense;
        }

        else if (Vector3.Distance(new Vector3(transform.position.x, BallBehavior.instance.transform.position.y, transform.position.z), BallBehavior.instance.transform.position) < pickUpDist)
        {
            GetBallFromGround();
        }
        else
        {
            transform.position = PosTowardNoY();
        }
    }

    public void GetBallFromGround()
    {
        // The ball goes to the left arm at once, but possession flips only when GetBall runs 0.8
        // seconds later. Until then the state is idle and the colliders are off, so nothing in
        // Update moves the NPC.
        BallBehavior.instance.GetPickedUpByPlayer(leftArm, 0.5f);

        Invoke("GetBall", 0.8f);
        myMoveState = MoveState.idle;
        DisableCols();
        PlayerControls.instance.myOffDef = PlayerControls.OffDef.defense;
    }

    /// <summary>
    /// Takes possession from the player and picks a shot target; Moving starts the first dribble on
    /// the next frame because dribbling is false.
    /// </summary>
    void GetBall()
    {
        hasBall = true;
        PlayerControls.instance.hasBall = false;
        myMoveState = MoveState.moving;
        ChooseTarget();
    }

    /// <summary>
    /// A block attempt from the sideline only counts a free shot instead of jumping.
    /// </summary>
    public void GoForBlock()
    {
        if (myMoveState != MoveState.onSideline)
        {
            StartCoroutine(BlockShot());
        }
        else
        {
            freeShots++;
        }
    }

    /// <summary>
    /// Three phases of half a second each (t grows by twice deltaTime): rise with the arms going
    /// up, fall, then lower the arms, about 1.5 seconds in total.
    /// </summary>
    IEnumerator BlockShot()
    {
        float leftArmStartPos = leftArm.localPosition.y;
        float lAP = 0;
        float armMoveDist = 1.6f;
        float leftArmStartAngle = leftArm.eulerAngles.z;
        float leftArmTargAngle = 166f;
        float lAA = 0;

        float rightArmStartPos = rightArm.localPosition.y;
        float rAP = 0;
        float rightArmStartAngle = rightArm.eulerAngles.z;
        float rightArmTargAngle = 210f;
        float rAA = 0;

        float startPosY = transform.position.y;
        float jumpDist = 8f;
        float targPosY = transform.position.y + jumpDist;
        float posY = 0;

        float t = 0;
        while (t < 1)
        {
            lAP = Mathf.Lerp(leftArmStartPos, leftArmStartPos + armMoveDist, t);
            SetPosY(lAP, leftArm);
            lAA = Mathf.LerpAngle(leftArmStartAngle, leftArmTargAngle, t);
            SetAngleZ(lAA, leftArm);

            rAP = Mathf.Lerp(rightArmStartPos, rightArmStartPos + armMoveDist, t);
            SetPosY(rAP, rightArm);
            rAA = Mathf.LerpAngle(rightArmStartAngle, rightArmTargAngle, t);
            SetAngleZ(rAA, rightArm);

            // The blend t³−3t²+3t equals 1−(1−t)³, an ease-out: at t=0.5 it is 0.875, so the jump
            // is quick at first and slows near the top. The fall uses t³, giving 0.125 at t=0.5.
            posY = Mathf.Lerp(startPosY, targPosY, (t*t*t) - 3 * (t*t) + (3 * t));
            SetPosY(posY, transform);
            yield return null;
            t += Time.deltaTime * 2f;
        }

        t = 0;
        while (t < 1)
        {
            posY = Mathf.Lerp(targPosY, startPosY, t*t*t);
            SetPosY(posY, transform);
            yield return null;
            t += Time.deltaTime * 2f;
        }
        // The fall loop stops at the last t below 1, so the height is snapped to exactly the
        // start.
        posY = startPosY;
        SetPosY(posY, transform);

        t = 0;
        while(t < 1)
        {
            lAP = Mathf.Lerp(leftArmStartPos + armMoveDist, leftArmStartPos, t);
            SetPosY(lAP, leftArm);
            lAA = Mathf.LerpAngle(leftArmTargAngle, leftArmStartAngle, t);
            SetAngleZ(lAA, leftArm);

            rAP = Mathf.Lerp(rightArmStartPos + armMoveDist, rightArmStartPos, t);
            SetPosY(rAP, rightArm);
            rAA = Mathf.LerpAngle(rightArmTargAngle, rightArmStartAngle, t);
            SetAngleZ(rAA, rightArm);
            yield return null;
            t += Time.deltaTime * 2f;
        }

        // Checked only after landing and lowering the arms, so a block turns into a chase about
        // 1.5 seconds after GoForBlock.
        if (hitBlock)
        {
            StartChase();
        }
        yield break;
    }

    public void StartChase()
    {
        hitBlock = false;
        myMoveState = MoveState.chasingBall;
        myAnim.SetTrigger("StartMoving");
    }


    void MoveToSpot(Vector3 spot)
    {
        // RunToSpot alone moves the NPC, so it waits idle: Moving would drive it to the shot target
        // and shoot again. A sideline walk keeps the sideline state.
        if (myMoveState != MoveState.onSideline)
        {
            myMoveState = MoveState.idle;
        }
        myAnim.SetTrigger("StartMoving");
        StartCoroutine(RunToSpot(spot));
    }
    /// <summary>
    /// A new dribble starts only after the previous one clears dribbling, which happens half a
    /// second after the arm returns.
    /// </summary>
    void Moving()
    {
        if (!dribbling && hasBall)
        {
            DribbleStart(leftArm);
        }
        transform.LookAt(flatHoopPos);
        transform.eulerAngles += new Vector3(0f, 180, 0f);
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);


        MoveToTarget();

        // With steps of 0.25 per frame, the NPC always gets within this 0.5 radius and shoots
        // instead of overshooting.
        if (Vector3.Distance(transform.position, targetForShot) < 0.5f)
        {
            StopMoving();
        }
    }

    void ChooseTarget()
    {
        // The integer Random.Range excludes its upper bound, so each index from 0 to Length−1 can
        // be picked.
        targetForShot = targetLocs[Random.Range(0, targetLocs.Length)];
    }

    void MoveToTarget()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetForShot, 0.25f); 
    }

    void StopMoving()
    {
        StopMoving(true);
    }

    /// <summary>
    /// Moving calls this with shot true; RunToSpot calls it with false when a walk ends. On the
    /// sideline the state is kept and reachedDest is set instead.
    /// </summary>
    void StopMoving(bool shot)
    {
        myAnim.SetTrigger("StopMoving");
        if (myMoveState != MoveState.onSideline)
        {
            myMoveState = MoveState.idle;
        }
        else
        {
            reachedDest = true;
        }
        if (shot)
        {
            StartCoroutine(Shoot(leftArm));
        }
        else
        {
            
        }
    }

    /// <summary>
    /// A straight linear walk that includes Y and takes two seconds (t grows by half of deltaTime).
    /// It uses no collision or facing logic.
    /// </summary>
    IEnumerator RunToSpot(Vector3 spot)
    {
        Vector3 startPos = transform.position;
        Vector3 targPos = spot;
        float t = 0;
        while(t < 1)
        {
            transform.position = Vector3.Lerp(startPos, targPos, t);
            yield return null;
            t += Time.deltaTime / 2;
        }
        StopMoving(false);
        if (BallBehavior.instance.score >= 5)
        {
        }
            if (myMoveState == MoveState.onSideline)
        {
            reachedDest = true;
        }

        yield break;
    }

    void DribbleStart(Transform hand)
    {
        StartCoroutine(Dribble(hand));
    }

    public void MoveToCenterToStart()
    {
        MoveToSpot(startSpot);
    }

    /// <summary>
    /// Starts the ball bouncing for the same dribbleTime, so the arm's push down and recovery stay
    /// in step with the ball. One cycle lasts dribbleTime plus the final half second.
    /// </summary>
    IEnumerator Dribble (Transform hand)
    {
        dribbling = true;
        BallBehavior.instance.NPCBounceBall(hand, dribbleTime);

        float startAngle = 0f;
        float targAngle = 0f;
        float hA = 0f;

        // The height comes from the arm's current local position, but the rest angle comes from
        // the pose captured in Awake.
        float startPos = hand.localPosition.y;
        float targPos = startPos - dribbleArmDist;
        float hP = 0f;

        if (hand == rightArm)
        {
            startAngle = baseLimbAngles[0].z;
            targAngle = dribbleAngle[0];
        }
        else
        {
            startAngle = baseLimbAngles[1].z;
            targAngle = dribbleAngle[1];
        }
        

        float t = 0;
        while(t < 1)
        {
            hA = Mathf.LerpAngle(startAngle, targAngle, (t * t * t) - 3 * (t * t) + (3 * t));
            hP = Mathf.Lerp(startPos, targPos, t);
            SetPosY(hP, hand);
            SetAngleZ(hA, hand);
            yield return null;
            t += Time.deltaTime / (dribbleTime / 2);
        }
        t = 0;
        while (t < 1)
        {
            hA = Mathf.LerpAngle(targAngle, startAngle, t);
            hP = Mathf.Lerp(targPos, startPos, t);
            SetPosY(hP, hand);
            SetAngleZ(hA, hand);
            yield return null;
            t += Time.deltaTime / (dribbleTime / 2);
        }
        SetAngleZ(startAngle, hand);
        SetPosY(startPos, hand);

        yield return new WaitForSeconds(0.5f);
        dribbling = false;
        yield break;
    }

    IEnumerator Pass(NPCBehavior targetPlayer)
    {
        yield break;
    }

    void DisableCols()
    {
        foreach(Collider col in allCols)
        {
            col.enabled = false;
        }
    }

    void EnableCols()
    {
        foreach (Collider col in allCols)
        {
            col.enabled = true;
        }
    }

    IEnumerator Shoot(Transform hand)
    {
        DisableCols();
        if (!hasBall)
        {
            yield break;
        }

        // Waits for any running dribble to finish so two coroutines do not drive the same arm at
        // once.
        while(dribbling)
        {
            yield return null;
        }

        float startAngle = hand.localEulerAngles.z;
        float targAngle = 130f;
        float hA = 0f;

        float startPos = hand.localPosition.y;
        float targPos = startPos + 2f;
        float hP = 0f;

        // Clearing hasBall before the launch stops Moving from starting another dribble during the
        // shot.
        hasBall = false;

        if (hand == rightArm)
        {
        }

        BallBehavior.instance.ShootAndMake(1f);


        float t = 0;
        while (t < 1)
        {
            hA = Mathf.LerpAngle(startAngle, targAngle, ((t * t * t) - 3 * (t * t) + (3 * t)));
            hP = Mathf.Lerp(startPos, targPos, t);
            SetPosY(hP, hand);
            SetAngleZ(hA, hand);
            yield return null;
            // The raise takes dribbleTime seconds and the lowering below takes half of that.
            t += Time.deltaTime / (dribbleTime);
        }

        yield return new WaitForSeconds(0.5f);

        t = 0;
        while (t < 1)
        {
            hA = Mathf.LerpAngle(targAngle, startAngle, t);
            hP = Mathf.Lerp(targPos, startPos, t);
            SetPosY(hP, hand);
            SetAngleZ(hA, hand);
            yield return null;
            t += Time.deltaTime / (dribbleTime / 2);
        }


        hand.eulerAngles = new Vector3(hand.eulerAngles.x, hand.eulerAngles.y, 60f);
        SetPosY(startPos, hand);
        // Colliders turned off in GetBallFromGround and at the start of the shot come back only
        // here.
        EnableCols();
		// MoveToSpot sets idle off the sideline, so after the walk the NPC stays idle until
		// GoForBlock, StartChase or another caller changes myMoveState.
		MoveToCenter();

        yield break;
    }

	void MoveToCenter()
	{
		MoveToSpot (CenterSpot);
	}



    IEnumerator Steal()
    {
        yield break;
    }

    /// <summary>
    /// Each helper replaces one component of the local position and keeps the other two.
    /// </summary>
    void SetPosZ(float localPos, Transform toSet)
    {
        toSet.localPosition = new Vector3(toSet.localPosition.x, 
                                          toSet.localPosition.y, localPos);
    }
    void SetPosY(float localPos, Transform toSet)
    {
        toSet.localPosition = new Vector3(toSet.localPosition.x, 
                                          localPos, 
                                          toSet.localPosition.z);
    }
    void SetPosX(float localPos, Transform toSet)
    {
        toSet.localPosition = new Vector3(localPos, 
                                          toSet.localPosition.y,
                                          toSet.localPosition.z);
    }

    /// <summary>
    /// Each helper replaces one local Euler component; Unity returns the other two as angles in the
    /// range 0 to 360.
    /// </summary>
    void SetAngleZ(float angle, Transform toSet)
    {
        toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x,
                                          toSet.localEulerAngles.y, angle);
    }
    void SetAngleY(float angle, Transform toSet)
    {
        toSet.localEulerAngles = new Vector3(toSet.localEulerAngles.x,
                                          angle,
                                          toSet.localEulerAngles.z);
    }
    void SetAngleX(float angle, Transform toSet)
    {
        toSet.localEulerAngles = new Vector3(angle,
                                          toSet.localEulerAngles.y,
                                          toSet.localEulerAngles.z);
    }
}
