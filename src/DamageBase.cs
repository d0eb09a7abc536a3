/*
 * Holds damage settings: effect prefab and lifetime, damage amount, target tags, and owner.
 */
using UnityEngine;

public class DamageBase : MonoBehaviour
{
    public GameObject Effect;
    public float LifeTimeEffect = 3f;

    public int Damage = 20;

    public string[] TargetTag = new string[] { "Enemy" };

    [HideInInspector]
    public GameObject Owner;
}
