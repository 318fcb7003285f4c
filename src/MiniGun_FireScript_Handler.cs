/*
 * Drives a minigun each frame from the fireButton_State flag. LateUpdate linecasts from
 * startPosition to the first child. An Enemy hit shows the red crosshair, and while firing it also
 * raises GunBulletsFired, spawns an impact effect, and points Update's LookAt at that enemy's
 * second child while its CharacterDamage hit points stay above zero. Firing also enables the
 * muzzle mesh, tracer emission, sound, a camera shake and a repeating shell-ejection coroutine,
 * and all of these are switched off when the flag clears.
 */
using UnityEngine;
using System.Collections;

public class MiniGun_FireScript_Handler : MonoBehaviour 
{
    #region Events
    public delegate void BulletsFired(GameObject enemy);
    public static event BulletsFired GunBulletsFired;    
    public delegate void ChangeYAxis(int minY, int maxY);
    public static event ChangeYAxis SetYAxis;
    #endregion

    #region Variables
    RaycastHit hit;
    public GameObject miniGun_FrontSideRotator,emptyShellSpawn_location, emptyshells, bulletTracer,emptyShellSpawn_locationForGun2,fireParticle;
    public float customFire_delay, barrelRotationSpeed;
    public bool firing, stopping;
    ParticleSystem pst;
    public bool gunStartFiring = false;
    bool once = false;
    public Transform startPosition;
    public GameObject scanner, targetLocked, greenCrossHair, redCrossHair;
    public ShakeCamera cam;
    public Material playerMat;
    public bool gunOne;
    /// <summary>
    /// Holds the last hit points read from an enemy under the crosshair. Starting at 1 lets Update
    /// follow a target until a reading of zero or less arrives.
    /// </summary>
    private float healthOfEnemy = 1.0f;
    Color temp;
    private bool isTargetLocked, onceAgain;
    private Transform newTarget;
    #endregion

    public Transform ParentTransform;

    #region UnityFunctions
    void Start () 
    {
        pst = bulletTracer.GetComponent<ParticleSystem>();
    }

    IEnumerator scanTarget()
    {
        scanner.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        scanner.SetActive(false);
        targetLocked.SetActive(true);
        onceAgain = false;
        isTargetLocked = true;
    }

    void Update()
    {
        // newTarget is cleared when firing stops. After a kill, healthOfEnemy stays at zero or
        // below, so no target is followed until another Enemy hit reports positive hit points.
        if (newTarget != null && healthOfEnemy > 0.0f)
        {
            ParentTransform.LookAt(newTarget);
        }
    }
        
	void LateUpdate () 
    {    
        if (Physics.Linecast(startPosition.position, transform.GetChild(0).position, out hit))
        {
            // While the button is held and the line stays on an enemy, GunBulletsFired is raised
            // once per LateUpdate frame.
            if (hit.transform.tag.Equals("Enemy"))
            {
                redCrossHair.SetActive(true);
                if (gunStartFiring)
                {
                    ApplyDamage(hit.transform.gameObject);
                    spawnParticle(hit.transform, hit.point);              
                    // Every Enemy-tagged collider needs a CharacterDamage component and at least
                    // two children, or these lines throw.
                    healthOfEnemy = hit.transform.gameObject.GetComponent<CharacterDamage>().hitPoints;
                    if (healthOfEnemy > 0.0f)
                    {
                        newTarget = hit.transform.GetChild(1);
                    }
                }
            }
            else if (gunStartFiring && hit.transform.tag.Equals("Envirenment"))
            {
                redCrossHair.SetActive(false);
                spawnParticle(hit.transform, hit.point);
            }
            else
            {
                redCrossHair.SetActive(false);
            }
        }
        else
        {
            redCrossHair.SetActive(false);
        }

        Debug.DrawLine(startPosition.position, transform.GetChild(0).position, Color.red);   
        if (gunStartFiring)
        {
            fireBarrel_Rotation();
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled=true;
            firing = true;
            stopping = false;
            // once keeps a single spawnEmptyBullets chain alive. That coroutine restarts itself
            // every 0.1 s while firing, and the else branch stops it by name and resets once.
            if (!once)
            {
                once = true;
               StartCoroutine("spawnEmptyBullets");
            }
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = true;
            SoundManager.instance.SetMiniGunFiredSound(true);
            // A new shake starts only after the previous one finishes, so holding fire re-triggers
            // it back to back.
            if (!cam.isShakeRunning)
            {
                cam.shakeIntensity = 0.001f;
                cam.DoShake();
            }            
        }
        else if(! gunStartFiring)
        {
            newTarget = null;
            StopCoroutine("spawnEmptyBullets");
            once = false;
            firing = false;
            stopping = true;
            SoundManager.instance.SetMiniGunFiredSound(false);
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled=false;
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = false;
        }        
	}
    #endregion



    IEnumerator spawnEmptyBullets()
    {
        yield return new WaitForSeconds(0.1f);
        if (firing)
        {
            if (gunOne)
            {
      
                Instantiate(emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
          
            }
            else
            {
                Instantiate(emptyshells, emptyShellSpawn_locationForGun2.transform.position, emptyShellSpawn_locationForGun2.transform.rotation);         
            }
            StartCoroutine("spawnEmptyBullets");    
        }
    }

    public void fireButton_State(bool isPressed)
    {
        if (isPressed)
        {
            gunStartFiring = true;
        }
        else
        {
            gunStartFiring = false;
        }
    }

    private void ApplyDamage(GameObject enemyObject)
    {
        if (GunBulletsFired != null && gunStartFiring)
        {
            GunBulletsFired(enemyObject);
        }
    }

    private void fireBarrel_Rotation()
    {
    }

    /// <summary>
    /// Each impact effect takes the hit object's rotation rather than the surface normal and is
    /// destroyed after one second.
    /// </summary>
    void spawnParticle(Transform obj,Vector3 pos)
    {
      GameObject fireP=  Instantiate(fireParticle, pos , obj.rotation);
      Destroy(fireP,1f);
    }
}
