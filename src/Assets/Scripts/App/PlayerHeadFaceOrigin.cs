using UnityEngine;

public class PlayerHeadFaceOrigin : MonoBehaviour
{
    void Update()
    {
        Vector3 localPos = transform.position;

        Vector3 directionToCenter = new Vector3(-localPos.x, 0f, -localPos.z);

        if (directionToCenter.sqrMagnitude > 0.001f)
        {
            Quaternion lookRotation = Quaternion.LookRotation(directionToCenter.normalized, Vector3.up);
            transform.rotation = lookRotation;
        }
    }
}
