/*
 * Holds a weapon's shared setup: owner, target, projectile physics options and target tags.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    public GameObject Owner;
    [HideInInspector]
    public GameObject Target;
    public bool RigidbodyProjectile = false;
    public Vector3 TorqueSpeedAxis;

    public GameObject TorqueObject;

    public string[] TargetTag = new string[] { "Enemy" };
}
