/*
 * Reacts to Rocket-tagged colliders entering this trigger. On an enemy it applies 200 damage
 * through the parent CharacterDamage. In every case it hides the missile, plays the blast sound
 * and destroys the missile one second later.
 */
using UnityEngine;
using System.Collections;

public class RocketDamage_AreaHandler : MonoBehaviour {
    public bool isEnemy;

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.CompareTag("Rocket") && isEnemy)
        {
            GetComponentInParent<CharacterDamage>().ApplyDamage(200, Vector3.zero, Vector3.zero, transform, true);

            StartCoroutine(DestroyMissile(col.gameObject));
        }
        else if(col.transform.CompareTag("Rocket"))
        {
            StartCoroutine(DestroyMissile(col.gameObject));
        }
    }

    IEnumerator DestroyMissile(GameObject missile)
    {
        missile.GetComponent<MeshRenderer>().enabled = false;

        SoundManager.instance.PlayBlastSound();
        yield return new WaitForSeconds(1f);

        Destroy(missile);
    }
}
