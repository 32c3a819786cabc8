/*
 * Drives a computer-controlled cat. The ChangeState coroutine picks AIState once a second, and
 * Update turns that state into NextDirection, eases CurrentDirection toward it through
 * getCurrentDirection and passes CurrentDirection to OwnerCat.Run. At the arena border, CheckEdge
 * sets an inward NextDirection that is used directly, and its stateTimer delays the next state
 * choice.
 */
using System.Collections;
using UnityEngine;

public class AIController1 : CatController
{
    public Vector2 CurrentDirection;
    public Vector2 NextDirection;
    public Cat NearestCat;
    public string NearestCatName;
    public Farm NearestFarm;
    public AIState AIState;
    public AIDifficulty AIDifficulty;
    WaitForSeconds WaitForSeconds = new WaitForSeconds(1);

    public bool isOnEdge = false;
    public float stateTimer = 0;

    private void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(ChangeState());
        OwnerCat.ArrowActive = false;
    }

    void Update()
    {
        if(NearestCat != null) NearestCatName = NearestCat.gameObject.name;

        if (OwnerCat.CatState == CatState.Dead) return;

        CheckEdge();

        if (isOnEdge)
        {
            CurrentDirection = NextDirection;
        }
        else
        {
            if(AIState == AIState.Idle)
            {
                // The components are in -1 to 1, unnormalised and drawn anew every frame.
                NextDirection = getRandomDirection();
                CurrentDirection = getCurrentDirection();
            }
            else if(AIState == AIState.Farming)
            {
                if (NearestFarm == null || !NearestFarm.gameObject.activeSelf) NearestFarm = FarmsMgr.Instance.GetNearestFarm(OwnerCat.transform.position);
                // With no farm the state drops to Idle, and this frame returns before Run.
                if (NearestFarm == null) { AIState = AIState.Idle; return; }

                NextDirection = NearestFarm.transform.position - OwnerCat.transform.position;
                CurrentDirection = getCurrentDirection();
                // Integer Range(0, 100) below 1 means only 0, a 1% chance per frame.
                if(Random.Range(0, 100) < 1) OwnerCat.Attack();
            }
            else if(AIState == AIState.Targetting)
            {
                if (NearestCat == null || !NearestCat.gameObject.activeSelf || NearestCat.CatState == CatState.Dead)
                    NearestCat = CatsMgr.Instance.GetNearestCat(OwnerCat);
                if (NearestCat == null) { AIState = AIState.Idle; return; }

                NextDirection = NearestCat.transform.position - OwnerCat.transform.position;

                // Against a bigger cat, each frame is a coin flip between fleeing and approaching,
                // with a 70% attack chance within 3 + BodySize. Against an equal or smaller cat,
                // CurrentDirection is not changed here, and the cat attacks whenever it is that
                // close.
                if (NearestCat.BodySize > OwnerCat.BodySize)
                {
                    if (Random.Range(0, 10) < 5)
                    {
                        NextDirection = -NextDirection;
                        CurrentDirection = getCurrentDirection();
                    }
                    else
                    {
                        CurrentDirection = getCurrentDirection();
                        if (Vector2.Distance(NearestCat.transform.position, OwnerCat.transform.position) < 3 + OwnerCat.BodySize && Random.Range(0, 10) < 7)
                        {
                            Attack();
                        }
                    }
                }
                else
                {
                    if (Vector2.Distance(NearestCat.transform.position, OwnerCat.transform.position) < 3 + OwnerCat.BodySize)
                    {
                        Attack();
                    }
                }
            }
        }

        OwnerCat.Run(CurrentDirection);
    }

    private void Attack()
    {
        // Range(0, 10) never returns below 0, so this always calls Attack.
        if (Random.Range(0, 10) < 0) OwnerCat.ReleaseSkill(); else OwnerCat.Attack();
    }

    /// <summary>
    /// When CurrentDirection is more than 20 degrees from NextDirection, it moves by 0.1 of the
    /// cat's right vector, with the side chosen by the sign of the cross product; within 20 degrees
    /// it snaps. Example: going from (1, 0) toward (0, 1) is 90 degrees with cross z = 1, so 0.1 ×
    /// right is subtracted.
    /// </summary>
    private Vector2 getCurrentDirection()
    {
        if (CurrentDirection == Vector2.zero) return NextDirection;

        if (Vector2.Angle(CurrentDirection, NextDirection) > 20f)
        {
            if (Vector3.Cross(CurrentDirection, NextDirection).z > 0)
            {
                CurrentDirection -= (Vector2)OwnerCat.transform.right * 0.1f;
            }
            else
            {
                CurrentDirection += (Vector2)OwnerCat.transform.right * 0.1f;
            }
        }
        else CurrentDirection = NextDirection;

        return CurrentDirection;
    }

    /// <summary>
    /// Waits one second, plus stateTimer more while on the edge. A farm under 5 units then gives
    /// Targetting; otherwise Range(0, 10) gives Idle for 0 to 4 and Farming for 5 to 9.
    /// </summary>
    private IEnumerator ChangeState()
    {
        yield return null;

        while(true)
        {
            yield return WaitForSeconds;
            if(isOnEdge) yield return new WaitForSeconds(stateTimer);

            NearestFarm = FarmsMgr.Instance.GetNearestFarm(OwnerCat.transform.position);
            if (NearestFarm != null && Vector2.Distance(NearestFarm.transform.position, OwnerCat.transform.position) < 5f)
            {
                AIState = AIState.Targetting;
            }
            else
            {
                var rndState = Random.Range(0, 10);
                if (rndState < 5) AIState = AIState.Idle;
                else if (rndState < 10) AIState = AIState.Farming;
            }
        }
    }

    private Vector2 getRandomDirection()
    {
        return new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    /// <summary>
    /// Past ±42 units, sets an inward axis unit vector and a 3 second state hold, checking x before
    /// y.
    /// </summary>
    private void CheckEdge()
    {
        if (OwnerCat.transform.position.x < -42)
        {
            NextDirection = new Vector2(1, 0);
            stateTimer = 3;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.x > 42)
        {
            NextDirection = new Vector2(-1, 0);
            stateTimer = 3;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.y < -42)
        {
            NextDirection = new Vector2(0, 1);
            stateTimer = 3;
            isOnEdge = true;
            return;
        }

        if (OwnerCat.transform.position.y > 42)
        {
            NextDirection = new Vector2(0, -1);
            stateTimer = 3;
            isOnEdge = true;
            return;
        }

        isOnEdge = false;
    }
}
