/*
 * Base component whose empty virtual OnDead receives the killer, for overriding.
 */
using UnityEngine;

public class FlightOnDead : MonoBehaviour
{
    void Start()
    {

    }

    public virtual void OnDead(GameObject killer)
    {

    }
}
