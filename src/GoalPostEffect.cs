using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the empty methods still cost per-frame calls.
/// </summary>
public class GoalPostEffect : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
