using UnityEngine;

/// <summary>
/// A homing missile: flies to its target and raises RocketFired once on reaching it. A missile whose
/// target is gone removes itself.
/// </summary>
public class HomingMissile_Launcher : MonoBehaviour
{
    public delegate void MissileHit(GameObject enemy, HomingMissile_Launcher missile);
    public static event MissileHit RocketFired;

    public GameObject target;
    public float speed = 60f;
    public float hitDistance = 1f;
    bool hasHit;

    void Update()
    {
        if (hasHit)
            return;
        if (target == null)
        {
            DestroyGameobject();
            return;
        }
        transform.LookAt(target.transform);
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target.transform.position) <= hitDistance)
        {
            hasHit = true;
            if (RocketFired != null)
            {
                RocketFired(target, this);
            }
        }
    }

    public void DestroyGameobject()
    {
        Destroy(gameObject);
    }
}
