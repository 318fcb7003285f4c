/*
 * Each frame, reads two axes from CnInputManager and feeds them to the FlightSystem on the same
 * object as pitch/roll, turn and speed input. When the vertical axis reads exactly zero, the plane
 * is frozen by making its Rigidbody kinematic, and GameConstants.isIdleAnim decides whether the
 * animator shows flying and the on-screen controls are shown or hidden. The button handlers fire
 * through WeaponController at once and store a shouldShoot flag that Controller reads on later
 * frames.
 */
using UnityEngine;
using CnControls;
using UnityEngine.SceneManagement;
using Consoli;
using UnityEngine.UI;

[RequireComponent(typeof(FlightSystem))]
public class PlayerController : MonoBehaviour
{
    private FlightSystem flight;
    private FlightView View;

    private WeaponController weaponhandler;
    public GameObject robo;
    public Animator anim;
    public bool isIdle = false;
    public GameObject[] controls;

    private bool shouldShoot;
    private bool shouldShootBullet;
    private bool shouldShootMissile;

    private float horizontalAxisVal;
    private float verticalAxisVal;

    public bool Active = true;

    void Start()
    {
        flight = GetComponent<FlightSystem>();
        View = (FlightView)FindObjectOfType(typeof(FlightView));
		weaponhandler = GetComponent<WeaponController>();
        // robo must be assigned in the inspector before Start runs.
        anim = robo.GetComponent<Animator>();
    }

    void Update()
    {
        // With no FlightSystem or with Active false, no input is read and the plane gets no
        // control calls.
        if (!flight || !Active)
            return;

        Controller();
    }

    void Controller()
    {
        // that's from FlightSystem on the same object
        // Если мы хотим использовать Control Axis ввод (Клавиши, Мышь, Авто левел, контроллер)
        flight.SimpleControl = true;
        horizontalAxisVal = CnInputManager.GetAxis("PlaneHorizontal");

        verticalAxisVal = CnInputManager.GetAxis("PlaneVertical");

        // A strong vertical input halves steering: vertical 0.9 and horizontal 1.0 give a turn
        // value of 0.5.
        if (verticalAxisVal >= 0.8f || verticalAxisVal <= -0.8f)
            horizontalAxisVal /= 2;

        // The vertical axis is negated before it reaches AxisControl, while SpeedUp below gets it
        // unsigned.
        flight.AxisControl(new Vector2(horizontalAxisVal, -verticalAxisVal));

        flight.DirectVelocity = false;

        flight.TurnControl(horizontalAxisVal);
        // Скорость
        flight.SpeedUp(verticalAxisVal);

        if (shouldShootBullet)
        {
             weaponhandler.BulletFire();
        }

        if (shouldShootMissile)
        {
             weaponhandler.RocketFire();
        }

        // Only an exactly zero reading counts as released; any small nonzero value takes the else
        // branch.
        if (verticalAxisVal == 0)
        {
            if (!GameConstants.isIdleAnim)
            {
                anim.SetBool("isFlying", false);
                gameObject.GetComponent<FlightSystem>().Speed = 5.0f;
                GetComponent<Rigidbody>().isKinematic = true;   
                HideControl();
            } 
            else
            {
                anim.SetBool("isFlying", true);
                ActiveControl();

            }


            // shouldShoot, set by the button handlers, launches a weapon only while the vertical
            // axis is zero.
            if (shouldShoot)
            {
                flight.WeaponControl.LaunchWeapon();
            }
        }
        else
        {
            gameObject.GetComponent<FlightSystem>().Speed = 5.0f;
            // Physics is restored as soon as there is vertical input again.
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    public void ActiveControl(){
        for(int i =0; i< controls.Length;i++)
        {
            controls[i].SetActive(true);
        }

    }

    public void HideControl(){
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(false);
        }
    }

    public void Fire(bool should)
    {
    }

    public void SwitchCamera()
    {
        View.SwitchCameras();
    }

    public void RocketButton(bool should)
    {
        weaponhandler.RocketFire();
        // The weapon fires whatever should holds; only the flag stored for Controller follows it.
        this.shouldShoot = should;
        Debug.Log("rocket fired");
    }

    public void BulletButton(bool should)
    {
        weaponhandler.BulletFire();
        this.shouldShoot = should;
        Debug.Log("bullet fired");
    }
}
