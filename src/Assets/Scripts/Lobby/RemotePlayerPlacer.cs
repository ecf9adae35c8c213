/*
 * Each frame, spreads the active children of this object over a half circle in local space and
 * turns each one to face the center. The radius is the local distance between centerPoint and
 * edgePoint, measured once in Start. Without both points, nothing is placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemotePlayerPlacer : MonoBehaviour
{
    [Header("ローカル空間での円周計算用")]
    public Transform centerPoint;
    public Transform edgePoint;

    private float radius = 1.0f;
    private bool radiusInitialized = false;

    void Start()
    {
        if (centerPoint != null && edgePoint != null)
        {
            Vector3 centerLocal = transform.InverseTransformPoint(centerPoint.position);
            Vector3 edgeLocal = transform.InverseTransformPoint(edgePoint.position);
            radius = Vector3.Distance(centerLocal, edgeLocal);
            radiusInitialized = true;
        }
        else
        {
            Debug.LogWarning("centerPoint または edgePoint が設定されていません");
        }
    }

    void Update()
    {
        if (radiusInitialized)
        {
            RepositionActiveChildren();
        }
    }

    void RepositionActiveChildren()
    {
        List<Transform> activeChildren = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                activeChildren.Add(child);
        }

        int count = activeChildren.Count;
        if (count == 0)
            return;

        for (int i = 0; i < count; i++)
        {
            // Divides the 180 to 360 degree arc into count + 1 equal steps and skips both ends;
            // with 3 children the angles are 225, 270 and 315 degrees.
            float angleDeg = 180.0f + (180.0f / (count + 1)) * (i + 1);
            float angleRad = angleDeg * Mathf.Deg2Rad;

            // X is cos and Z is sin, so 270 degrees lands on local -Z at distance radius.
            Vector3 localPos = new Vector3(Mathf.Cos(angleRad), 0f, Mathf.Sin(angleRad)) * radius;

            Transform child = activeChildren[i];
            child.localPosition = localPos;

            Vector3 dirToCenter = -localPos;
            if (dirToCenter.sqrMagnitude > 0.0001f)
            {
                child.localRotation = Quaternion.LookRotation(dirToCenter.normalized, Vector3.up);
            }
        }
    }
}
