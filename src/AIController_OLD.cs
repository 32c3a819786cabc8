/*
 * Steers a computer-controlled cat by re-evaluating AIState every 0.2 seconds into a target
 * heading, newDirection; Hunter difficulty forces Farming. In an Attacking campaign, Update eases
 * direction toward that heading and rotates the transform to face it. In this class OwnerCat.Run
 * is called only from movementAI, when a known cat is within 10 units. Border checks run every
 * frame and pause decisions while the cat is past ±42 local units.
 */
using System.Collections;
using UnityEngine;

public class AIController_OLD : CatController {
    public const float MOVEMENT_DECISION_RATE = 1;
    private float stateTimer = 1;
    private float movementDicisionTimer = 0;
    public bool isOnEdge { get; private set; }
    public AIState AIState { get; private set; }
    public AIDifficulty AIDifficulty = AIDifficulty.Easy;
    private bool isRotating = false;

    private Vector2 direction = new Vector2();
    private Vector2 newDirection = new Vector2();
    private Vector3 lastDirection = new Vector3();

    private Cat nearestCat;
    private Farm nearestFarm;

    private void Start() {
        OwnerCat.ArrowActive = false;
    }

    void Update() {
        if (OwnerCat.CatState == CatState.Dead) return;

        if (!isOnEdge && !isRotating) {
            stateTimer += Time.deltaTime;

            if (stateTimer > 0.2f)
            {
                if (AIDifficulty == AIDifficulty.Hunter)
                {
                    AIState = AIState.Farming;
                }

                stateTimer = 0;

                switch(AIState)
                {
                    case AIState.Idle:
                        movementAI();
                        break;
                    case AIState.Farming:
                        runToFarm(getNearestFarm() - OwnerCat.transform.position);
                        break;
                    case AIState.Targetting:
                        targetAI(getNearestCat() - OwnerCat.transform.position);
                    break;
                }

                if (AIState == AIState.Idle && direction == Vector2.zero)
                {
                    // Setting the timer to the full rate makes the next movementAI call exceed it
                    // by deltaTime, so it picks a heading at once.
                    movementDicisionTimer = MOVEMENT_DECISION_RATE;
                    movementAI();
                }
            }
        }

        checkBoundries();

        if (newDirection != Vector2.zero)
        {
            if (OwnerCat.CampaignType == CampaignType.Attacking)
            {
                // Beyond 30 degrees, direction steps by 1 / RotationSpeed of the right vector; for
                // example, RotationSpeed 10 gives steps of 0.1. Otherwise it snaps.
                if (Vector2.Angle(direction, newDirection) > 30f)
                {
                    if (Vector3.Cross(direction, newDirection).z > 0)
                    {
                        direction -= (Vector2)OwnerCat.transform.right * (1 / OwnerCat.RotationSpeed);
                    }
                    else
                    {
                        direction += (Vector2)OwnerCat.transform.right * (1 / OwnerCat.RotationSpeed);
                    }
                }
                else
                {
                    direction = newDirection;
                }
            }

            // The cross product's z equals -x, so rightward headings use 360 minus the angle from
            // up. Example: (1, 0) gives 90, then 270, then 630, which is the same rotation as 270.
            var rotAxis = Vector3.Cross(Vector2.up, direction);
            float angle = Vector2.Angle(Vector2.up, direction);
            if (rotAxis.z < 0) angle = 360 - angle;
            angle += 360;

            if (OwnerCat.CampaignType == CampaignType.Attacking)
            {
                OwnerCat.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            }
        }
        else
        {
            direction = Vector3.zero;
        }

        direction.Normalize();

        // lastDirection keeps the last non-zero heading seen in an Attacking campaign.
        if (direction != Vector2.zero && OwnerCat.CampaignType == CampaignType.Attacking)
        {
            lastDirection = direction;
        }
    }

    /// <summary>
    /// Reflects the offending axis inward and copies the result into newDirection, so the steering
    /// in Update starts from the reflected heading. Edges are checked right, left, top, bottom in
    /// that order.
    /// </summary>
    private void checkBoundries()
    {
        if(OwnerCat.transform.localPosition.x > 42) {
            direction = new Vector2(-Mathf.Abs(direction.x), direction.y);
            newDirection = direction;
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if(OwnerCat.transform.localPosition.x < -42) {
            direction = new Vector2(Mathf.Abs(direction.x), direction.y);
            newDirection = direction;
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if(OwnerCat.transform.localPosition.y > 42) {
            direction = new Vector2(direction.x, -Mathf.Abs(direction.y));
            newDirection = direction;
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        if(OwnerCat.transform.localPosition.y < -42) {
            direction = new Vector2(direction.x, Mathf.Abs(direction.y));
            newDirection = direction;
            stateTimer = 1;
            isOnEdge = true;
            return;
        }

        isOnEdge = false;
    }

    /// <summary>
    /// Picks a new random heading after more than MOVEMENT_DECISION_RATE seconds. The cat runs only
    /// when nearestCat, set by getNearestCat, is within 10 units.
    /// </summary>
    private void movementAI()
    {
        movementDicisionTimer += Time.deltaTime;

        if (movementDicisionTimer > MOVEMENT_DECISION_RATE)
        {
            getNewPosition(false);
        }

        if(nearestCat != null)
        {
            if (Vector2.Distance(nearestCat.transform.position, OwnerCat.transform.position) < 10)
            {
                newDirection.Normalize();
                OwnerCat.Run(newDirection);
            }
        }
    }

    private void getNewPosition(bool turnBack)
    {
        if (!turnBack)
        {
            // Each component is in -1 to 1 before normalising, and resetting the timer starts the
            // next wait.
            newDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        }
        else
        {
            newDirection = -newDirection;
        }

        newDirection.Normalize();
        movementDicisionTimer = 0;
    }

    private void runToFarm(Vector3 direction)
    {
        movementDicisionTimer = 0;
        newDirection = direction.normalized;
    }

    private Vector3 getNearestFarm()
    {
        nearestFarm = FarmsMgr.Instance.GetNearestFarm(OwnerCat.transform.position);
        return nearestFarm.transform.position;
    }

    private Vector3 getNearestCat()
    {
        nearestCat = CatsMgr.Instance.GetNearestCat(OwnerCat);
        return nearestCat.transform.position;
    }

    private void targetAI(Vector3 dir)
    {
    }

    /// <summary>
    /// Holds isRotating for 1 to 1.5 seconds. Then, if the cat is still alive, it releases a skill
    /// when Range(0, 10) is below 4 and CanSkill is true, a 40% chance, and it attacks in every
    /// case.
    /// </summary>
    private IEnumerator attackTurner(bool isAttacking)
    {
        var time = Random.Range(1f, 1.5f);
        isRotating = true;
        yield return new WaitForSeconds(time);
        isRotating = false;
        if (isAttacking && OwnerCat.CatState != CatState.Dead)
        {
            if (Random.Range(0, 10) < 4 && OwnerCat.CanSkill)
            {
                OwnerCat.ReleaseSkill();
            }
            OwnerCat.Attack();
        }
    }
}
