/*
 * Tracks the hero's health and relays the hero's animation and gameplay moments to listeners
 * through static events. Damage and healing both clamp health to the range zero to totalHealth,
 * then broadcast the remaining health as a fraction of totalHealth through NormalizedHealthLeft.
 * The other public methods either toggle child objects (weapons, flight particles) or raise an
 * event with no arguments. The events are static, so subscribers get notices from any instance
 * without holding a reference to it.
 */
using UnityEngine;

public class HeroControllerExtension : MonoBehaviour 
{
    public delegate void NormalizedHealth(float value);
    /// <summary>
    /// Receives healthLeft divided by totalHealth, for example 0.25 when 25 of 100 health remains.
    /// </summary>
    public static event NormalizedHealth NormalizedHealthLeft;

    public delegate void PickedUpPerson();
    public static event PickedUpPerson HasPickedUpPerson;

    public delegate void SwitchPerson();
    public static event SwitchPerson SwitchPersons;

    public delegate void LandingEffect();
    public static event LandingEffect OnLandingEffect;

    public delegate void SetPosition();
    public static event SetPosition OnSetPosition;

    public float healthLeft;
    public float totalHealth;
    public GameObject miniGun;
    public GameObject rocketLauncher;
    public GameObject[] flyParticles;

    private void OnEnable()
    {
        // Both values are doubled together, so the normalized fraction stays the same and only the
        // absolute amount of damage the hero can take grows.
        if(PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 1)
        {
            healthLeft = healthLeft * 2;
            totalHealth = totalHealth * 2;
        }
    }

    public void ApplyDamage(float damage)
    {
        // Damage is ignored once the level has failed or completed, so health and listeners stay
        // frozen at the final state.
        if(!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            healthLeft-= damage;
            // Clamped at zero: with 50 left and 70 damage, healthLeft becomes 0 and listeners
            // receive 0, not a negative fraction.
            if (healthLeft < 0)
                healthLeft = 0;

            float normalized = normalizeHealth();

            if(NormalizedHealthLeft != null)
                NormalizedHealthLeft(normalized);
        }
        
    }

    float normalizeHealth()
    {
        return healthLeft / totalHealth;
    }

    public void pickupAnimHandler()
    {
        GetComponent<HeroCtrl>().SetPickUpAnimValue(false);
        GetComponent<HeroCtrl>().ChangeAnimator();

        if (OnSetPosition != null)
            OnSetPosition();
    }

    public void ShowWeaponary()
    {
        miniGun.SetActive(true);
        rocketLauncher.SetActive(true);
    }

    public void HasPickedUp()
    {
        if (HasPickedUpPerson != null)
            HasPickedUpPerson();
    }

    public void SwitchPersonInHand()
    {
        if (SwitchPersons != null)
            SwitchPersons();
    }

    public void SetFlyParticles(bool check)
    {
        for(int i=0; i<flyParticles.Length; i++)
        {
            flyParticles[i].SetActive(check);
        }
    }

    /// <summary>
    /// Healing is capped at totalHealth: with 80 of 100 and an amount of 30, healthLeft becomes 100
    /// and listeners receive 1. Unlike ApplyDamage, it does not check whether the level is over.
    /// </summary>
    public void AddHealth(float amount)
    {
        if (healthLeft + amount > totalHealth)
            healthLeft = totalHealth;
        else
            healthLeft += amount;

        float normalized = normalizeHealth();

        if (NormalizedHealthLeft != null)
            NormalizedHealthLeft(normalized);
    }

    public void HandleLandingEffect()
    {
        if (OnLandingEffect != null)
            OnLandingEffect();
    }
}
