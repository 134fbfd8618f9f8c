/*
 * Drives scene components with PlayerLoop ticks and checks what each frame produces: the scrolling
 * background's RawImage UV rect, and the position of an element locked in place.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BeastBreaker.Tests
{
    public class SmallViewsTests
    {
        [Fact]
        public void ScrollingBackgroundKeepsSquareTilesAndScrollsEachFrame()
        {
            Scene.Enter();
            ScrollingUI scrolling = Object.FindObjectOfType<ScrollingUI>();
            // With repeatCount 2, the longer side of the rect is expected to show two tiles and
            // the shorter side a proportional fraction, so each tile stays square.
            scrolling.repeatCount = 2;
            scrolling.xSpeed = 0.5f;

            PlayerLoop.Tick();
            Rect first = scrolling.GetComponent<RawImage>().uvRect;
            PlayerLoop.Tick();
            Rect second = scrolling.GetComponent<RawImage>().uvRect;

            Assert.Equal(2f, first.width);
            // 2 * 1080 / 1920 = 1.125, which is the width scaled by the rect's height-to-width
            // ratio.
            Assert.Equal(2f * 1080 / 1920, first.height, 4);
            Assert.Equal(0.5f * Time.deltaTime, second.x - first.x, 4);
            // Only xSpeed was set, yet y is expected to advance by one deltaTime per frame.
            Assert.Equal(Time.deltaTime, second.y - first.y, 4);

            ((RectTransform)scrolling.transform).sizeDelta = new Vector2(100, 400);
            // The rect is now taller than wide, so height takes the repeat count and width becomes
            // 2 * 100 / 400 = 0.5.
            PlayerLoop.Tick();
            Assert.Equal(2f, scrolling.GetComponent<RawImage>().uvRect.height);
            Assert.Equal(0.5f, scrolling.GetComponent<RawImage>().uvRect.width, 4);
        }

        [Fact]
        public void LockedElementReturnsToWhereItStoodAtAwake()
        {
            Scene.Enter();
            Transform locked = Object.FindObjectOfType<LockedRectTransform>().transform;
            Vector3 start = locked.position;

            // The element is moved after Awake, and one tick is expected to put it back at the
            // recorded start.
            locked.position = new Vector3(40, -20, 0);
            PlayerLoop.Tick();

            Assert.Equal(start, locked.position);
        }
    }
}
