/*
 * Scrolls a RawImage's texture by shifting its UV rectangle each frame, in edit mode as well as
 * play mode. The longer side of the rect shows repeatCount tiles and the shorter side is scaled to
 * match. For example, a 200 by 100 rect with repeatCount 2 gets a UV size of 2 by 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Attributes;

[ExecuteAlways, RequireComponent(typeof(RawImage))]
public class ScrollingUI : MonoBehaviour
{
    [Cached]
    public RawImage image;
    [Cached]
    public RectTransform rectTransform;

    public float repeatCount = 1;
    public float xSpeed = 1f;
    public float ySpeed = 1f;

    Vector2 position = Vector2.zero;

    private void Update()
    {
        if (image == null || rectTransform == null || repeatCount == 0)
        {
            return;
        }

        Rect uvRect = new Rect();
        if (rectTransform.rect.width > rectTransform.rect.height)
        {
            uvRect.width = repeatCount;
            uvRect.height = rectTransform.rect.height / rectTransform.rect.width * repeatCount;
        }
        else
        {
            uvRect.height = repeatCount;
            uvRect.width = rectTransform.rect.width / rectTransform.rect.height * repeatCount;
        }

        // The offset accumulates at xSpeed and ySpeed UV units per second.
        position.x += xSpeed * Time.deltaTime;
        position.y += ySpeed * Time.deltaTime;

        uvRect.position = position;

        image.uvRect = uvRect;
    }
}
