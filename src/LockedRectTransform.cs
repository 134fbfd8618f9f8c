/*
 * Holds a RectTransform at the world position it had in Awake by restoring that position every
 * LateUpdate.
 */
using UnityEngine;

public class LockedRectTransform : MonoBehaviour
{
    RectTransform rectTransform;
    Vector3 startPosition;

    protected void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        startPosition = transform.position;
    }

    private void LateUpdate()
    {
        rectTransform.position = startPosition;
    }
}
