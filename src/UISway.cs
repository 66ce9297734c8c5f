/*
 * Offsets this object's local position from its starting point in the direction of the latest raw
 * mouse movement, then eases it there. Update recomputes the target every frame, and a single
 * coroutine, guarded by isMoving, chases that moving target.
 */
using UnityEngine;

public class UISway : MonoBehaviour
{
    public float swayAmount = 1.0f;

    private Vector3 originalPosition;
    private Vector3 targetPosition;
    private bool isMoving = false;

    void Start()
    {
        originalPosition = transform.localPosition;
        targetPosition = originalPosition;
    }

    void Update()
    {
        float moveX = Input.GetAxisRaw("Mouse X");
        float moveY = Input.GetAxisRaw("Mouse Y");

        // Dividing by screen size makes the offset tiny. A reading of 5 on a 1000-pixel-wide
        // screen gives 0.005 before swayAmount is applied.
        Vector3 movement = new Vector3(moveX / Screen.width, moveY / Screen.height, 0);

        targetPosition = originalPosition + movement * swayAmount;

        if (!isMoving)
        {
            StartCoroutine(MoveUI());
        }
    }

    System.Collections.IEnumerator MoveUI()
    {
        isMoving = true;

        // Each frame closes a Time.deltaTime × 10 share of the gap. An offset already under 0.01
        // skips the loop and snaps straight to the target.
        while (Vector3.Distance(transform.localPosition, targetPosition) > 0.01f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * 10.0f);
            yield return null;
        }

        transform.localPosition = targetPosition;

        isMoving = false;
    }
}
