/*
 * Fires a copy of the missile prefab at the nearest active object tagged Enemy. It then runs
 * Reload, which turns the rocket button off through SetRocketButton and turns it back on after
 * reloadTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The robot's rocket launcher: fires a homing missile at the nearest enemy, then keeps the rocket
/// button off until it has reloaded.
/// </summary>
public class LauncherMechanics_Handler : MonoBehaviour
{
    public delegate void RocketButton(bool check);
    public static event RocketButton SetRocketButton;

    public HomingMissile_Launcher missile;
    public Transform launchPoint;
    public float reloadTime = 3f;
    bool isReloading;

    public void rocketLauncher_Clicked()
    {
        GameObject target = NearestEnemy();
        // A press during reload, or with no enemy present, does nothing and plays no sound.
        if (isReloading || target == null)
            return;

        HomingMissile_Launcher firedMissile = Instantiate(missile, launchPoint.position, launchPoint.rotation);
        firedMissile.target = target;
        SoundManager.instance.SetRocketFiredSound(true);
        StartCoroutine(Reload());
    }

    GameObject NearestEnemy()
    {
        GameObject nearest = null;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // The first enemy found is kept, and a later one replaces it only if it is strictly
            // closer to launchPoint.
            if (nearest == null || Vector3.Distance(enemy.transform.position, launchPoint.position) < Vector3.Distance(nearest.transform.position, launchPoint.position))
                nearest = enemy;
        }
        return nearest;
    }

    IEnumerator Reload()
    {
        isReloading = true;
        if (SetRocketButton != null)
            SetRocketButton(false);
        // WaitForSeconds uses scaled time, so pausing the game stretches the reload.
        yield return new WaitForSeconds(reloadTime);
        isReloading = false;
        if (SetRocketButton != null)
            SetRocketButton(true);
    }
}
