/*
 * Each frame, turns the object horizontally toward the world origin, and skips the turn when it
 * sits almost on the origin.
 */
using UnityEngine;

public class PlayerHeadFaceOrigin : MonoBehaviour
{
    void Update()
    {
        Vector3 worldPos = transform.position;

        Vector3 directionToCenter = new Vector3(-worldPos.x, 0f, -worldPos.z);

        if (directionToCenter.sqrMagnitude > 0.001f)
        {
            transform.rotation = Quaternion.LookRotation(directionToCenter.normalized, Vector3.up);
        }
    }
}
