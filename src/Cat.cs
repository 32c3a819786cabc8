/*
 * A cat moves, punches and hides, and reports EXP and cooldown changes through its two events. Run
 * moves it at Speed units per second along the normalized heading. Attack kills every Normal cat
 * and empties every active farm within reach, adding their EXP. ReleaseSkill starts a coroutine
 * that makes it Invisible for InvisibleTime seconds and refills the cooldown over SkillCoolTime
 * seconds. A Dead cat ignores all three calls, and killed cats and farmed farms are only
 * deactivated, so they stay in the CatsMgr and FarmsMgr lists.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A cat in the arena: it runs, punches other cats and farms for EXP, and turns invisible with its
/// skill. Its controller (PlayerController or an AI) decides what it does.
/// </summary>
public class Cat : MonoBehaviour
{
    public float Speed = 10;
    public float RotationSpeed = 10;
    public float SkillCoolTime = 8;
    public float InvisibleTime = 3;
    public float CurrentCoolTime;
    public float EXP;
    public CatState CatState;
    public CampaignType CampaignType;

    public event Action<float> OnExpChanged;
    public event Action<float, float> OnSkillCoolTimeChanged;

    Transform arrow;

    public bool CanSkill => CurrentCoolTime >= SkillCoolTime;

    // The level: every 100 EXP is one.
    public int BodySize => (int)EXP / 100 + 1;

    public bool ArrowActive
    {
        set => arrow.gameObject.SetActive(value);
    }

    void Awake()
    {
        arrow = transform.Find("Arrow");
        // Starting full means the skill can be used at once.
        CurrentCoolTime = SkillCoolTime;
    }

    public void Run(Vector2 direction)
    {
        if (CatState == CatState.Dead) return;

        direction.Normalize();
        transform.position += (Vector3)(direction * Speed * Time.deltaTime);
        // A zero heading moves nothing and keeps the last rotation, rather than snapping to the
        // angle Atan2 gives for zero.
        if (direction != Vector2.zero)
        {
            // Faces the heading: up along it, so right is its right hand.
            transform.rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(-direction.x, direction.y) * 180 / Math.PI));
        }
    }

    public void Attack()
    {
        if (CatState == CatState.Dead) return;

        // Reach grows with level: at 250 EXP, BodySize is 250 / 100 + 1 = 3, so reach is 6 units.
        var reach = BodySize + 3;
        foreach (var cat in CatsMgr.Instance.Cats)
        {
            // Only Normal cats are hit, so Invisible and Dead ones are skipped; a victim with 120
            // EXP pays 50 + 60 = 110, and its own EXP is left as it was.
            if (cat != this && cat.CatState == CatState.Normal && Vector2.Distance(cat.transform.position, transform.position) < reach)
            {
                cat.CatState = CatState.Dead;
                cat.gameObject.SetActive(false);
                GainExp(50 + cat.EXP / 2);
            }
        }

        foreach (var farm in FarmsMgr.Instance.Farms)
        {
            if (farm.gameObject.activeSelf && Vector2.Distance(farm.transform.position, transform.position) < reach)
            {
                farm.gameObject.SetActive(false);
                GainExp(farm.EXP);
            }
        }
    }

    void GainExp(float exp)
    {
        EXP += exp;
        OnExpChanged?.Invoke(EXP);
    }

    public void ReleaseSkill()
    {
        if (!CanSkill || CatState == CatState.Dead) return;

        StartCoroutine(Skill());
    }

    private IEnumerator Skill()
    {
        // The cooldown climbs by deltaTime each frame. With the defaults 8 and 3, the cat is
        // invisible for 3 s and CanSkill holds again after 8 s.
        CurrentCoolTime = 0;
        CatState = CatState.Invisible;
        while (CurrentCoolTime < SkillCoolTime)
        {
            yield return null;
            CurrentCoolTime += Time.deltaTime;
            // The Invisible check keeps a cat that has become Dead from being set back to Normal.
            if (CatState == CatState.Invisible && CurrentCoolTime >= InvisibleTime) CatState = CatState.Normal;
            OnSkillCoolTimeChanged?.Invoke(SkillCoolTime - CurrentCoolTime, SkillCoolTime);
        }
    }
}
