using UnityEngine;

/// <summary>
/// Sits on the robot beside HeroCtrl: keeps its health, shows its weapons, and reports when it lands
/// and when it has picked up the person.
/// </summary>
public class HeroControllerExtension : MonoBehaviour
{
    #region Events
    public delegate void HealthLeft(float normalizedHealth);
    public static event HealthLeft NormalizedHealthLeft;
    public delegate void PickedUpPerson();
    public static event PickedUpPerson HasPickedUpPerson;
    public delegate void Landing();
    public static event Landing OnLandingEffect;
    #endregion

    #region Variables
    public float maxHealth = 100;
    public GameObject[] weapons;
    public PersonSwitchingHandler personSwitchingHandler;
    private float health;
    private HeroCtrl heroCtrl;
    private bool wasFlying;
    #endregion

    void Awake()
    {
        heroCtrl = GetComponent<HeroCtrl>();
        health = maxHealth;
    }

    void Update()
    {
        bool isFlying = heroCtrl.PlayerState();
        if (wasFlying && !isFlying && OnLandingEffect != null)
        {
            OnLandingEffect();
        }
        wasFlying = isFlying;
    }

    /// <summary>Called on the pick-up press, also while the robot is not active (on the jet and
    /// bike levels): once HeroCtrl holds the person, the lying person gives way to the carried one.</summary>
    public void PersonPickedUp()
    {
        if (GetComponent<HeroCtrl>().holdingPerson)
        {
            personSwitchingHandler.SwitchPersons();
            if (HasPickedUpPerson != null)
            {
                HasPickedUpPerson();
            }
        }
    }

    public void ApplyDamage(float damage)
    {
        SetHealth(health - damage);
    }

    public void AddHealth(float amount)
    {
        SetHealth(health + amount);
    }

    void SetHealth(float value)
    {
        health = Mathf.Clamp(value, 0, maxHealth);
        if (NormalizedHealthLeft != null)
        {
            NormalizedHealthLeft(health / maxHealth);
        }
    }

    public void ShowWeaponary()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(true);
        }
    }
}
