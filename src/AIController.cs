/*
 * Steers a computer-controlled cat each frame. Update turns AIState into a target heading,
 * newDirection, copies it into direction, reflects it at the arena border and passes it to
 * OwnerCat.Run. Three coroutines started in Start share that state: one refreshes nearestCat every
 * second, one refreshes nearestFarm every second and may switch to Farming, and one re-evaluates
 * the state every 0.1 seconds from the nearest cat. isOnEdge and isRotating pause the state logic
 * while the cat is past the border or winding up an attack.
 */
using System;
using System.Collections;
using UnityEngine;

public enum AIState { Idle, Farming, Targetting }
public enum AIDifficulty { Hunter, Easy }

public class AIController : CatController
{
    public const float MOVEMENT_DECISION_RATE = 0.5f;
    private float stateTimer = 1;
    private float movementDecisionTimer;
    /// <summary>
    /// While true, Update skips the state logic but still runs along the last heading.
    /// </summary>
    private bool isRotating;
    public bool isOnEdge { get; private set; }
    public AIState AIState;
    public AIDifficulty AIDifficulty = AIDifficulty.Easy;

    private Vector2 direction = new Vector2();
    private Vector2 newDirection = new Vector2();

    [SerializeField] public Cat nearestCat;
    public Farm nearestFarm;

    private void OnEnable()
    {
        Init();
    }

    void Start()
    {
        StartCoroutine(ChangeCatState());
        StartCoroutine(ChangeFarmState());
        StartCoroutine(GetNearestCat());
        OwnerCat.ArrowActive = false;
    }

    private void Init()
    {
        stateTimer = 0;
    }

    void Update()
    {
        if (OwnerCat.CatState == CatState.Dead) return;

        if (!isOnEdge && !isRotating)
        {
            switch (AIState)
            {
                case AIState.Idle:
                    MovementAI();
                    break;
                case AIState.Farming:
                    // The farm can go inactive between the once-a-second refreshes, so wandering
                    // covers that gap.
                    if (nearestFarm == null || !nearestFarm.gameObject.activeSelf)
                    {
                        MovementAI();
                    }
                    else
                    {
                        RunToFarm(nearestFarm.transform.position - OwnerCat.transform.position);
                    }

                    break;

                case AIState.Targetting:
                    if (nearestCat == null || !nearestCat.gameObject.activeSelf)
                    {
                        MovementAI();
                    }
                    else
                    {
                        TargetAI(nearestCat.transform.position - OwnerCat.transform.position);
                    }

                    break;
            }

            if (AIState == AIState.Idle && direction == Vector2.zero)
            {
                movementDecisionTimer = 0;
                MovementAI();
            }
        }

        if (newDirection == Vector2.zero)
        {
            direction = Vector2.zero;
        }

        direction = newDirection;

        checkBoundries();
        OwnerCat.Run(direction);
    }

    /// <summary>
    /// Keeps the cat within ±40 units by forcing the offending axis of direction to point inward.
    /// For example, at x = -41 a heading of (-0.6, 0.8) becomes (0.6, 0.8). Only the first matching
    /// edge is handled, x before y, and isOnEdge stays true while the cat is outside.
    /// </summary>
    private void checkBoundries()
    {
        if (OwnerCat.transform.position.x < -40)
        {
            direction = new Vector2(Mathf.Abs(direction.x), direction.y);
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.x > 40)
        {
            direction = new Vector2(-Mathf.Abs(direction.x), direction.y);
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.y < -40)
        {
            direction = new Vector2(direction.x, Mathf.Abs(direction.y));
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.y > 40)
        {
            direction = new Vector2(direction.x, -Mathf.Abs(direction.y));
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        isOnEdge = false;
    }

    /// <summary>
    /// Runs every 0.1 seconds. An Invisible nearest cat gives Idle, and a visible one under 10
    /// units gives Targetting. Otherwise the state becomes Idle unless it is already Farming, so a
    /// Farming state set by ChangeFarmState lasts until a cat comes close or turns invisible.
    /// </summary>
    private IEnumerator ChangeCatState()
    {
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (nearestCat != null)
            {
                var nearestCatPos = nearestCat.transform.position;
                if (nearestCat.CatState == CatState.Invisible)
                {
                    AIState = AIState.Idle;
                }
                else if (Vector2.Distance(nearestCatPos, OwnerCat.transform.position) < 10)
                {
                    AIState = AIState.Targetting;
                }
                else if (AIState != AIState.Farming)
                {
                    AIState = AIState.Idle;
                }
            }
            else
            {
                if (AIState != AIState.Farming) AIState = AIState.Idle;
            }
        }
    }

    private IEnumerator GetNearestCat()
    {
        yield return null;
        var wait = new WaitForSeconds(1);
        while (true)
        {
            yield return wait;
            nearestCat = CatsMgr.Instance.GetNearestCat(OwnerCat);
        }
    }

    private IEnumerator ChangeFarmState()
    {
        yield return null;
        var wait = new WaitForSeconds(1);
        while (true)
        {
            yield return wait;
            nearestFarm = FarmsMgr.Instance.GetNearestFarm(OwnerCat.transform.position);

            if (nearestFarm == null) continue;

            var dir = nearestFarm.transform.position - OwnerCat.transform.position;
            // A farm counts as near when both axes are within 8 units.
            if (Mathf.Abs(dir.x) < 8f && Mathf.Abs(dir.y) < 8f)
            {
                // The state is set to Farming just before the next test, so that test passes
                // exactly when the difficulty is not Hunter. Only then is the raw, unnormalised
                // offset written to newDirection.
                AIState = AIState.Farming;

                if ((AIState == AIState.Idle) || ((AIState == AIState.Farming) && (AIDifficulty != AIDifficulty.Hunter)))
                {
                    newDirection = dir;
                }
            }
        }
    }

    /// <summary>
    /// After each MOVEMENT_DECISION_RATE seconds of summed frame time, turns the heading by a
    /// random angle. A cat under 10 units then overrides this by pointing the cat straight at it.
    /// </summary>
    private void MovementAI()
    {
        movementDecisionTimer += Time.deltaTime;

        if (movementDecisionTimer > MOVEMENT_DECISION_RATE)
        {
            getNewPosition(false);
            movementDecisionTimer = 0;
        }

        if (nearestCat != null)
        {
            if (Vector2.Distance(nearestCat.transform.position, OwnerCat.transform.position) < 10)
            {
                newDirection = nearestCat.transform.position - OwnerCat.transform.position;
                newDirection = newDirection.normalized;
                // A float from 0 to 10 below 2 gives about a 20% chance per call to start a 1 to
                // 1.5 second attack wind-up.
                if (UnityEngine.Random.Range(0f, 10f) < 2f)
                    StartCoroutine(AttackTurner(UnityEngine.Random.Range(1f, 1.5f), true));
            }
        }
    }

    /// <summary>
    /// After one frame, sets isRotating for time seconds. Then, if attacking, it uses ReleaseSkill
    /// three times in ten (Range(0, 10) below 3) and Attack otherwise.
    /// </summary>
    private IEnumerator AttackTurner(float time, bool isAttacking)
    {
        yield return null;
        isRotating = true;
        yield return new WaitForSeconds(time);
        isRotating = false;
        if (isAttacking)
        {
            if (UnityEngine.Random.Range(0, 10) < 3) OwnerCat.ReleaseSkill();
            else OwnerCat.Attack();
        }
    }

    private void getNewPosition(bool turnBack)
    {
        if (!turnBack)
        {
            // Integer Random.Range excludes the top value, so the turn is -45 to 44 degrees. A
            // zero direction stays zero.
            newDirection = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-45, 45)) * direction;
        }
        else
        {
            newDirection = -direction;
        }

        newDirection = newDirection.normalized;
    }

    private void RunToFarm(Vector3 dir)
    {
        movementDecisionTimer = 0;
        newDirection = dir;
        newDirection = newDirection.normalized;
    }

    private void TargetAI(Vector3 dir)
    {
        newDirection = dir;
        newDirection = newDirection.normalized;

        // Strikes only within BodySize + 3 of a living target, for example 5 units at BodySize 2.
        if (nearestCat != null && nearestCat.CatState != CatState.Dead && Vector2.Distance(OwnerCat.transform.position, nearestCat.transform.position) < (OwnerCat.BodySize + 3))
        {
            if (OwnerCat.CampaignType != CampaignType.Attacking)
            {
                // A smaller cat winds up only when Range(0, 10) gives 0 to 4, which is half the
                // time. An equal or bigger cat always does.
                if (OwnerCat.BodySize < nearestCat.BodySize)
                {
                    if (UnityEngine.Random.Range(0, 10) <= 4)
                    {
                        StartCoroutine(AttackTurner(UnityEngine.Random.Range(0.5f, 1f), true));
                        return;
                    }
                }
                else if (OwnerCat.BodySize >= nearestCat.BodySize)
                {
                    StartCoroutine(AttackTurner(UnityEngine.Random.Range(0.5f, 1f), true));
                    return;
                }
            }
            else
            {
                // In an Attacking campaign the cat instead turns away and pauses 0.1 to 0.4
                // seconds without attacking.
                newDirection = -dir;
                newDirection = newDirection.normalized;
                StartCoroutine(AttackTurner(UnityEngine.Random.Range(0.1f, 0.4f), false));
            }
        }
    }
}
