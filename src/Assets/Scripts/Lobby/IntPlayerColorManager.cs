/*
 * Tints a player's renderer with the color assigned to its owner's actor number and shows speaking
 * state through alpha: 1.0 while the shared flag is set, 0.5 otherwise.
 */
using UnityEngine;
using Photon.Pun;

public class IntPlayerColorManager : MonoBehaviourPun
{
    private int ownerID;
    private Renderer rend;
    private Color32 baseColor;
    private float targetAlpha;

    void Start()
    {
        ownerID = photonView.Owner.ActorNumber;

        if (ownerID >= 0 && ownerID < Parameter.color.Length)
        {
            rend = GetComponent<Renderer>();
            if (rend != null)
            {
                baseColor = Parameter.color[ownerID];
                targetAlpha = (Parameter.isSpeaking[ownerID] ? 1.0f : 0.5f);
                SetAlpha(targetAlpha);
            }
            else
            {
                Debug.LogWarning("[IntPlayerColorManager] Renderer が見つかりません");
            }
        }
        else
        {
            Debug.LogWarning($"[IntPlayerColorManager] Parameter.color[{ownerID}] は範囲外です");
        }
    }

    void Update()
    {
        // Stays null when the id was out of range or no Renderer exists, which turns off all
        // updates.
        if (rend == null) return;

        float desiredAlpha = (Parameter.isSpeaking[ownerID] ? 1.0f : 0.5f);
        if (!Mathf.Approximately(desiredAlpha, targetAlpha))
        {
            targetAlpha = desiredAlpha;
            SetAlpha(targetAlpha);
        }
    }

    private void SetAlpha(float alpha)
    {
        Color newColor = baseColor;
        newColor.a = alpha;
        // Accessing material gives this renderer its own instance, so other players sharing the
        // material are unaffected.
        rend.material.color = newColor;
    }
}
