/*
 * Base for quicktime events. A Player entering the trigger calls Initiate, and subclasses later
 * call Failed or Complete. Each of these steps sets the flags and broadcasts a qte event.
 */
using UnityEngine;

public abstract class QuicktimeEvent : MonoBehaviour
{
    public bool IsInitiated;
    public bool IsFinished;

    void Start()
    {

    }

    /// <summary>
    /// IsInitiated is never cleared by Failed or Complete, so it stays true once triggered.
    /// </summary>
    protected virtual void Initiate()
    {
        IsFinished = false;
        IsInitiated = true;
        Dispatcher.The.dispatch("qte_initiated");
    }

    protected virtual void Failed()
    {
        IsFinished = true;
        Dispatcher.The.dispatch("qte_failed");
    }

    protected virtual void Complete()
    {
        Dispatcher.The.dispatch("qte_complete");
        IsFinished = true;
    }

    protected void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
            Initiate();
    }

    void OnDrawGizmos()
    {
        // The icon is offset 5 units along negative z from the object.
        Gizmos.DrawIcon(transform.position + new Vector3(0, 0, -5), "QTE", true);
    }

}
