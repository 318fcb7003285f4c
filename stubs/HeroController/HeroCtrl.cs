// Stand-in for the robot's third-person controller and cameras: the robot walks by the joystick's
// axes and flies; doFly and doCombat act on each press (their rising edge), as the asset's buttons do.
using System.Collections;
using CnControls;
using UnityEngine;

public class HeroCtrl : MonoBehaviour
{
    public delegate void FlyingStopped();
    public static event FlyingStopped RobotFlyingStopped;

    public bool doFly, doCombat;
    public float h, v;
    public float walkSpeed = 5f;
    public bool combatStance { get; private set; }
    public bool holdingPerson { get; private set; }
    bool flying, lastFly, lastCombat;

    /// <summary>True while flying.</summary>
    public bool PlayerState() => flying;

    public void StartFlying() => flying = true;

    public void StopFlying()
    {
        flying = false;
        if (RobotFlyingStopped != null) RobotFlyingStopped();
    }

    public void PickUpPerson() => holdingPerson = true;

    void Update()
    {
        if (doFly && !lastFly)
        {
            if (flying) StopFlying(); else StartFlying();
        }
        if (doCombat && !lastCombat) combatStance = !combatStance;
        lastFly = doFly;
        lastCombat = doCombat;
        h = CnInputManager.GetAxis("Horizontal");
        v = CnInputManager.GetAxis("Vertical");
        transform.position += transform.rotation * new Vector3(h, 0, v) * (walkSpeed * Time.deltaTime);
    }
}

public class HeroCamera : MonoBehaviour
{
    public float minAngleY = -30f;
    public float maxAngleY = 60f;
}

public class ShakeCamera : MonoBehaviour
{
    public float shakeIntensity;
    public float shakeDecay = 0.002f;
    public bool isShakeRunning;

    public void DoShake()
    {
        if (!isShakeRunning) StartCoroutine(Shake());
    }

    /// <summary>Jolts the camera by the intensity, which fades each frame, then puts it back.</summary>
    IEnumerator Shake()
    {
        isShakeRunning = true;
        Vector3 rest = transform.localPosition;
        for (float intensity = shakeIntensity; intensity > 0; intensity -= shakeDecay)
        {
            transform.localPosition = rest + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * intensity;
            yield return null;
        }
        transform.localPosition = rest;
        isShakeRunning = false;
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 3, -8);

    void LateUpdate()
    {
        if (target) transform.position = target.position + target.rotation * offset;
    }
}
