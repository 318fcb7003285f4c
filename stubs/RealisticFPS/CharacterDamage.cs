// Stand-in for the Realistic FPS Prefab's enemy scripts: an enemy's hit points, and its attack on the
// player within range.
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public delegate void Killed();
    public static event Killed EnemyKilled;

    public float hitPoints = 100f;

    /// <summary>The hit that takes the last hit points raises EnemyKilled and removes the enemy.</summary>
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion = false, Rigidbody hitBody = null)
    {
        if (hitPoints <= 0) return;
        hitPoints -= damage;
        if (hitPoints > 0) return;
        if (EnemyKilled != null) EnemyKilled();
        Destroy(gameObject);
    }
}

public class NPCAttack : MonoBehaviour
{
    public delegate void PlayerHealth(float damage);
    public static event PlayerHealth ConsumePlayerHealth;

    public Transform target;
    public float attackRange = 20f;
    public float attackRate = 1f;
    public float damage = 5f;
    float nextAttack;

    void Start()
    {
        if (!target && GameObject.FindGameObjectsWithTag("Player").Length > 0)
            target = GameObject.FindGameObjectsWithTag("Player")[0].transform;
    }

    void Update()
    {
        if (!target || !target.gameObject.activeInHierarchy || Vector3.Distance(target.position, transform.position) > attackRange) return;
        if (Time.time < nextAttack) return;
        nextAttack = Time.time + attackRate;
        if (ConsumePlayerHealth != null) ConsumePlayerHealth(damage);
    }
}
