/*
 * Camera follow for the main menu plane. Each LateUpdate, after the plane has moved for the frame,
 * eases the camera toward a point near the Player-tagged object and turns it to face the plane.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{

    GameObject player;

    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

	//main menu plane follow
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void LateUpdate()
    {
        Vector3 wantedPosition;
        Vector3 v3rot = player.transform.forward;
        v3rot *= -distance;
        // Behind mode offsets the camera along the plane's backward direction plus world-up
        // height. Otherwise TransformPoint places it at local (0, height, distance) in the plane's
        // own space.
        if (followBehind)
            wantedPosition = player.transform.position + v3rot + new Vector3(0, height, 0);
        else
            wantedPosition = player.transform.TransformPoint(0, height, distance);

        // The lerp factor deltaTime * damping closes part of the gap each frame; at 60 fps with
        // damping 5 that is 1/60 * 5 ≈ 0.083 of the remaining distance.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
        //steeping into the camera less rotation - including the correction of bad angles

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(player.transform.position - transform.position); //vector rotation
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else
            transform.LookAt(player.transform);
    }
}
