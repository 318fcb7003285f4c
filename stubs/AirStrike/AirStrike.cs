// Stand-in for the Air Strike flight kit: an aircraft that flies forward at Speed and turns by its
// control axes, its weapons, its camera switch and its death.
using UnityEngine;

public class FlightSystem : MonoBehaviour
{
    public float Speed = 20f;
    public float SpeedAcceleration = 10f;
    public float TurnSpeed = 60f;
    public bool SimpleControl;
    public bool DirectVelocity = true;
    public WeaponController WeaponControl;
    Vector2 axis;
    float turn;

    void Awake()
    {
        WeaponControl = GetComponent<WeaponController>();
    }

    /// <summary>x rolls, y pitches.</summary>
    public void AxisControl(Vector2 input) => axis = input;

    /// <summary>Turns about the vertical axis.</summary>
    public void TurnControl(float input) => turn = input;

    public void SpeedUp(float input) => Speed += input * SpeedAcceleration * Time.deltaTime;

    void Update()
    {
        float step = TurnSpeed * Time.deltaTime;
        transform.Rotate(axis.y * step, turn * step, -axis.x * step);
        transform.position += transform.forward * (Speed * Time.deltaTime);
    }
}

public class WeaponController : MonoBehaviour
{
    public GameObject bullet;
    public GameObject rocket;
    public Transform launchPoint;

    public void LaunchWeapon() => Launch(bullet);
    public void BulletFire() => Launch(bullet);
    public void RocketFire() => Launch(rocket);

    void Launch(GameObject projectile)
    {
        Transform from = launchPoint ? launchPoint : transform;
        if (projectile) Instantiate(projectile, from.position, from.rotation);
    }
}

public class FlightView : MonoBehaviour
{
    public GameObject[] Cameras;
    int index;

    /// <summary>Shows the next camera and hides the others.</summary>
    public void SwitchCameras()
    {
        index = (index + 1) % Cameras.Length;
        for (int i = 0; i < Cameras.Length; i++) Cameras[i].SetActive(i == index);
    }
}

public class FlightOnDead : MonoBehaviour
{
    public void OnDead(GameObject killer)
    {
        Debug.Log(name + " shot down" + (killer ? " by " + killer.name : ""));
    }
}
