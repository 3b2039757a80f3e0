/*
 * Animates a weapon change as a lower-then-raise motion driven by animationTime, which counts down
 * from twice halfPeriod to zero. When the countdown reaches halfPeriod, the visible weapon is
 * swapped to the desired one. RefreshTransform turns the remaining time into a hide amount that
 * peaks at that midpoint. The countdown pauses while the shooter cannot fire. Start caches the
 * shooter and inventory before Reset, which uses them.
 */
using UnityEngine;

public class WeaponSwitch : MonoBehaviour
{
    public Weapon[] weapons;

    int current = 0;
    int desired = 0;

    public float halfPeriod = 0.5f;
    float animationTime = 0;

    public Vector3 hiddenPosition;
    public Vector3 hiddenRotation;

    public ScrollSnap weaponSelector;

    WeaponShooter weaponShooter;
    Inventory inventory;

    void Start()
    {
        weaponShooter = this.GetComponentInChildrenOrParent<WeaponShooter>();
        inventory = GetComponentInParent<Inventory>();

        Reset();
    }

    void Update()
    {
        // Zero means idle, so the transform is left alone.
        if (animationTime == 0)
            return;

        if (!weaponShooter.canShoot)
            return;

        animationTime -= Time.deltaTime;

        if (animationTime < 0)
            animationTime = 0;

        // The weapon is swapped at the lowest point, while it is fully hidden.
        if (animationTime <= halfPeriod && current != desired)
            SetCurrentWeapon(desired);

        RefreshTransform();
    }

    public Weapon weapon
    {
        get
        {
            return weapons[current];
        }
    }

    public bool isSwitching
    {
        get
        {
            return (animationTime != 0);
        }
    }

    public void SwitchWeapon(int index)
    {
        if (index == desired)
            return;

        // Weapons whose model count in the inventory is zero cannot be selected.
        if (inventory.weapons[weapons[index].model] == 0)
            return;

        desired = index;

        // While still lowering, the timer is kept, because the swap has not happened yet. When
        // idle, a full cycle starts.
        if (animationTime == 0 || animationTime > halfPeriod)
        {
            if (animationTime == 0)
                animationTime = halfPeriod * 2;
        }
        else
        {
            // While raising, the time is mirrored so lowering starts from the same height: with
            // halfPeriod 0.5, a time of 0.2 becomes 0.8, and both give t = 0.4.
            animationTime = halfPeriod * 2 - animationTime;
        }
    }

    public void SwitchToBest()
    {
        // Searching from the last index picks the highest-indexed owned weapon with enough ammo
        // for one shot.
        for (int i = (weapons.Length - 1); i >= 0; i--)
        {
            if (inventory.weapons[weapons[i].model] == 0)
                continue;

            if (inventory.ammo[weapons[i].ammo] < weapons[i].ammoPerShot)
                continue;

            SwitchWeapon(i);
            // The selector is updated even when SwitchWeapon returns early because i is already
            // desired.
            weaponSelector.SetTarget(i);

            break;
        }
    }

    public int currentWeapon
    {
        get
        {
            return current;
        }
    }

    public void Reset()
    {
        current = 0;
        desired = 0;
        // Starting at halfPeriod makes the first weapon begin fully hidden and rise over
        // halfPeriod.
        animationTime = halfPeriod;

        SetCurrentWeapon(current);
        RefreshTransform();

        weaponSelector.SetTarget(current);
    }

    void SetCurrentWeapon(int index)
    {
        current = index;
        
        for (int i = 0; i < weapons.Length; i++)
            weapons[i].gameObject.SetActive(i == current);
    }

    void RefreshTransform()
    {
        // With halfPeriod 0.5: a time of 1.0 gives t = 0, 0.5 gives t = 1, and 0 gives t = 0.
        // Squaring t eases the motion near rest.
        float t = 1 - Mathf.Abs(animationTime - halfPeriod) / halfPeriod;

        transform.localPosition = Vector3.Lerp(Vector3.zero, hiddenPosition, t * t);
        transform.localRotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(hiddenRotation), t * t);
    }
}
