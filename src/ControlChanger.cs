/*
 * A trigger volume that broadcasts a control-change event on InputDispatcher when an object tagged
 * Player enters it. The event sent depends on the mode chosen in the inspector. In the editor it
 * draws its box collider outline and an icon naming that mode. If no box collider is present, it
 * draws a missing-collider icon instead.
 */
using UnityEngine;

public class ControlChanger : MonoBehaviour
{
    /// <summary>
    /// Decides both which event OnTriggerEnter sends and which icon the gizmo shows. Both maps to
    /// the 360 event and icon.
    /// </summary>
    public ControlMode mode;
    /// <summary>
    /// Fetched again on every gizmo draw, so the outline follows edits to the collider.
    /// </summary>
    BoxCollider collb;
    /// <summary>
    /// Only Player-tagged colliders count. Any other tag, or a mode without a case, sends nothing.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            switch (mode)
            {
                case ControlMode.Horizontal:
                    InputDispatcher.The.dispatch("controls_change_horizontal");
                    break;
                case ControlMode.Vertical:
                    InputDispatcher.The.dispatch("controls_change_vertical");
                    break;
                case ControlMode.Both:
                    InputDispatcher.The.dispatch("controls_change_360");
                    break;

                case ControlMode.PullUp:
                    InputDispatcher.The.dispatch("controls_change_pull_up");
                    break;
                case ControlMode.PullDown:
                    InputDispatcher.The.dispatch("controls_change_pull_down");
                    break;
                case ControlMode.PullLeft:
                    InputDispatcher.The.dispatch("controls_change_pull_left");
                    break;
                case ControlMode.PullRight:
                    InputDispatcher.The.dispatch("controls_change_pull_right");
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The gizmo matrix uses position and rotation with unit scale. The cube is therefore drawn in
    /// the object's rotated frame at the collider's raw size, ignoring both object scale and the
    /// collider's center offset.
    /// </summary>
    void OnDrawGizmos()
    {
        collb = GetComponent<BoxCollider>();
        if (collb != null)
        {
            Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(Vector3.zero, collb.size);
            switch (mode)
            {
                case ControlMode.Horizontal:
                    // Icon names are looked up by Unity as image files in the project's Gizmos
                    // folder. The final true lets the icon scale with distance.
                    Gizmos.DrawIcon(transform.position, "Horizontal", true);
                    break;
                case ControlMode.Vertical:
                    Gizmos.DrawIcon(transform.position, "Vertical", true);
                    break;
                case ControlMode.Both:
                    Gizmos.DrawIcon(transform.position, "360", true);
                    break;
                case ControlMode.PullUp:
                    Gizmos.DrawIcon(transform.position, "PullUp", true);
                    break;
                case ControlMode.PullDown:
                    Gizmos.DrawIcon(transform.position, "PullDown", true);
                    break;
                case ControlMode.PullLeft:
                    Gizmos.DrawIcon(transform.position, "PullLeft", true);
                    break;
                case ControlMode.PullRight:
                    Gizmos.DrawIcon(transform.position, "PullRight", true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Shown instead of the mode icon when no BoxCollider is on this object.
            Gizmos.DrawIcon(transform.position, "BoxCollMissing", true);
        }
    }
}
