/*
 * Checks Helper's name lookups, its two image resizes, the image cache and resource freeing. The
 * name test walks every enum member through its parser and then feeds names that match none; the
 * resize tests build bitmaps in memory, while the cache test reads a file from the test output
 * folder.
 */
using System;
using System.Drawing;
using System.Linq;
using HawgTouch;
using HawgTouch.Cache;
using HawgTouch.Objects;
using Xunit;

namespace HawgTouch.Tests
{
    public class HelperTests
    {
        [Fact]
        public void NamesParseToTheirValuesAndUnknownOnesFallBack()
        {
            // Unknown is left out because it is the value unmatched names get, so only real
            // control types must round-trip by name.
            foreach (ControlType t in Enum.GetValues(typeof(ControlType)).Cast<ControlType>().Where(t => t != ControlType.Unknown))
                Assert.Equal(t, Helper.GetControlType(t.ToString()));
            foreach (TwoStateSwitchType t in Enum.GetValues(typeof(TwoStateSwitchType)))
                Assert.Equal(t, Helper.GetTwoStateSwitchType(t.ToString()));
            foreach (ThreeStateSwitchType t in Enum.GetValues(typeof(ThreeStateSwitchType)))
                Assert.Equal(t, Helper.GetThreeStateSwitchType(t.ToString()));
            foreach (TabBoxLatchPosition t in Enum.GetValues(typeof(TabBoxLatchPosition)).Cast<TabBoxLatchPosition>().Where(t => t != TabBoxLatchPosition.Unknown))
                Assert.Equal(t, Helper.GetTabBoxLatchPosition(t.ToString()));

            // Null and a wrong-case name must fall back like an unknown one: Unknown for control
            // types and latch positions, OnOn and OnOnOn for the two switch types.
            foreach (String name in new[] { "Nope", "onon", null })
            {
                Assert.Equal(ControlType.Unknown, Helper.GetControlType(name));
                Assert.Equal(TwoStateSwitchType.OnOn, Helper.GetTwoStateSwitchType(name));
                Assert.Equal(ThreeStateSwitchType.OnOnOn, Helper.GetThreeStateSwitchType(name));
                Assert.Equal(TabBoxLatchPosition.Unknown, Helper.GetTabBoxLatchPosition(name));
            }
        }

        /// <summary>
        /// Fitting 200 by 100 into 100 by 100 scales both sides by 0.5 to give 100 by 50; the
        /// taller case mirrors it.
        /// </summary>
        [Theory]
        [InlineData(200, 100, 100, 50)]
        [InlineData(100, 200, 50, 100)]
        public void ResizeToSizeFitsInsideKeepingTheAspectRatio(int w, int h, int expectedW, int expectedH)
        {
            Image img = Helper.ResizeImage(new Bitmap(w, h), new Size(100, 100));
            Assert.Equal(new Size(expectedW, expectedH), img.Size);
        }

        [Fact]
        public void ResizeByRatioKeepsMagentaPixelsUnblended()
        {
            Bitmap src = new Bitmap(4, 4);
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++)
                    src.SetPixel(x, y, (x + y) % 2 == 0 ? Color.FromArgb(255, 255, 0, 255) : Color.FromArgb(255, 255, 255, 255));

            // A 4 by 4 checkerboard scaled by 2.5 becomes 10 by 10, and every pixel must still be
            // exactly magenta or white, so the ratio resize must not blend neighbouring colors.
            Bitmap b = (Bitmap)Helper.ResizeImage(src, 2.5f);

            Assert.Equal(new Size(10, 10), b.Size);
            for (int y = 0; y < 10; y++)
                for (int x = 0; x < 10; x++)
                    Assert.Contains(b.GetPixel(x, y).ToArgb(), new[] { Color.Magenta.ToArgb(), Color.White.ToArgb() });
        }

        [Fact]
        public void ImageCacheKeepsOneImageAPath()
        {
            String path = AppDomain.CurrentDomain.BaseDirectory + "/Images/up.png";
            // Same checks identity: the second call must return the very instance the first call
            // stored.
            Assert.Same(ImageCache.getImage(path), ImageCache.getImage(path));
        }

        [Fact]
        public void FreeResourcesNeverThrows()
        {
            Helper.FreeResources();
        }
    }
}
