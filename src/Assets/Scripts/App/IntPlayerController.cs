/*
 * Lets the owner of a networked player move it with the keyboard axes or by dragging it on a
 * horizontal plane, keeping x and z inside the bounds of the object tagged Background. Start
 * caches the camera and bounds only for the owner, and every handler returns early on other
 * clients. While a drag is active, keyboard input is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Photon.Pun;

public class IntPlayerController : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private Camera mainCam;
    /// <summary>
    /// Horizontal plane through the player's height at drag start; later drag rays are intersected
    /// with it.
    /// </summary>
    private Plane dragPlane;
    /// <summary>
    /// Difference between the player position and the first grab point, so the player keeps its
    /// place relative to the pointer instead of jumping under it.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Zero-sized until Start finds the background; while it is zero, clamping leaves the player
    /// where it is.
    /// </summary>
    private Bounds backgroundBounds;
    private PhotonView photonView;
    private bool isDragging = false;

    private float rotationSpeed = 90.0f;
    private float moveSpeed = 1f;

    void Start()
    {
        photonView = GetComponent<PhotonView>();
        if (!photonView.IsMine)
        {
            return;
        }

        mainCam = Camera.main;
        Debug.Log("[PlayerController] Start called");

        GameObject background = GameObject.FindGameObjectWithTag("Background");
        if (background != null)
        {
            // A zero-sized collider counts as unusable, so the code falls back to the Renderer
            // bounds.
            if (background.TryGetComponent(out Collider collider) && collider.bounds.size != Vector3.zero)
            {
                backgroundBounds = collider.bounds;
                Debug.Log("[PlayerController] Background bounds from Collider: " + backgroundBounds);
            }
            else if (background.TryGetComponent(out Renderer renderer))
            {
                backgroundBounds = renderer.bounds;
                Debug.LogWarning("[PlayerController] Collider bounds invalid. Using Renderer bounds instead: " + backgroundBounds);
            }
            else
            {
                Debug.LogError("[PlayerController] Background has no valid Collider or Renderer bounds.");
            }
        }
        else
        {
            Debug.LogError("[PlayerController] No GameObject found with tag 'Background'.");
        }
    }

    void Update()
    {
        if (!photonView.IsMine || isDragging)
        {
            return;
        }

        float horizontalInput = Input.GetAxis("Horizontal");
        if (Mathf.Abs(horizontalInput) > 0.01f)
        {
            // Degrees per second times frame time; full input at 60 fps turns about 1.5 degrees
            // per frame.
            float rotationAmount = horizontalInput * rotationSpeed * Time.deltaTime;
            transform.Rotate(0f, rotationAmount, 0f);
        }

        float verticalInput = Input.GetAxis("Vertical");
        if (Mathf.Abs(verticalInput) > 0.01f)
        {
            // Moves along the current facing at 1 unit per second at full input.
            Vector3 moveDirection = transform.forward * verticalInput * moveSpeed * Time.deltaTime;
            Vector3 candidatePosition = transform.position + moveDirection;
            transform.position = ClampToBackgroundBounds(candidatePosition);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        Debug.Log("[PlayerController] OnBeginDrag called");
        isDragging = true;

        Ray ray = mainCam.ScreenPointToRay(eventData.position);
        dragPlane = new Plane(Vector3.up, transform.position);

        if (dragPlane.Raycast(ray, out float enter))
        {
            Vector3 hitPoint = ray.GetPoint(enter);
            offset = transform.position - hitPoint;
            Debug.Log("[PlayerController] Raycast success in OnBeginDrag. Hit point: " + hitPoint);
        }
        else
        {
            // On a miss, offset keeps its value from the previous drag.
            Debug.LogWarning("[PlayerController] Raycast failed in OnBeginDrag.");
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        Debug.Log("[PlayerController] OnDrag called");

        Ray ray = mainCam.ScreenPointToRay(eventData.position);

        if (dragPlane.Raycast(ray, out float distance))
        {
            Vector3 newPosition = ray.GetPoint(distance) + offset;
            Debug.Log("[PlayerController] Raycast success in OnDrag. Target pos: " + newPosition);

            Vector3 directionToTarget = newPosition - transform.position;
            // Skips turning for tiny moves, where the angle would be unstable.
            if (directionToTarget.sqrMagnitude > 0.001f)
            {
                // Yaw is measured from +Z toward +X; a target straight along +X gives Atan2(1, 0)
                // = 90 degrees.
                float yAngle = Mathf.Atan2(directionToTarget.x, directionToTarget.z) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, yAngle, 0f);
            }

            Vector3 clampedPos = ClampToBackgroundBounds(newPosition);
            transform.position = clampedPos;

            Debug.Log("[PlayerController] Clamped position: " + clampedPos);
        }
        else
        {
            Debug.LogWarning("[PlayerController] Raycast failed in OnDrag.");
        }
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        Debug.Log("[PlayerController] OnEndDrag called");
        isDragging = false;
    }

    private Vector3 ClampToBackgroundBounds(Vector3 worldPos)
    {
        // Unset bounds return the current position, which cancels the move.
        if (backgroundBounds.size == Vector3.zero)
        {
            Debug.LogWarning("[PlayerController] backgroundBounds not set or size is zero.");
            return transform.position;
        }

        float x = Mathf.Clamp(worldPos.x, backgroundBounds.min.x, backgroundBounds.max.x);
        float z = Mathf.Clamp(worldPos.z, backgroundBounds.min.z, backgroundBounds.max.z);

        // Height stays at the current y and only x and z are clamped; for example, x = 7 with
        // bounds -5 to 5 becomes 5.
        Vector3 clampedPos = new Vector3(x, transform.position.y, z);
        Debug.Log("[PlayerController] Clamp result: " + clampedPos);
        return clampedPos;
    }
}
