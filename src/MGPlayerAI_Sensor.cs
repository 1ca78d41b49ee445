/*
 * Reports danger for one sensor cell of MGPlayerAI. Whenever a collider on one of the owner's
 * danger layers enters or stays in this trigger, it disables the cell through the owner's longer
 * ReactiveSensor wait.
 */
using UnityEngine;

public class MGPlayerAI_Sensor : MonoBehaviour
{
    public MGPlayerAI owner;
    public Collider2D col;
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        Deactivate(collision);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        Deactivate(collision);
    }

    void Deactivate(Collider2D collision)
    {
        // Tests whether the bit for the touching object's layer is set in the owner's danger mask.
        if ((owner.layerDanger & 1 << collision.gameObject.layer) == 1 << collision.gameObject.layer)
        {
            owner.StartCoroutine(owner.ReactiveSensor(col, true));
        }
    }
}
