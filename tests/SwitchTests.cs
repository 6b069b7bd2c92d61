/*
 * Drives a three-state switch the way touches do and checks the position it shows, the key events
 * it sends, its size and its click sound, plus a run of the built program. TestSwitch makes the
 * mouse presses and reads the shown position from pixels; KeyEvents points KEYBD_EVENT_LOG at a
 * temporary file and returns what was logged during an action. Because tests share that variable,
 * Helper.PlayClicks and the current directory, the assembly attribute runs them one at a time.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HawgTouch;
using HawgTouch.Objects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HawgTouch.Tests
{
    /// <summary>
    /// A three-state switch built as the start builds it, from the shipped images, with presses
    /// made the way a touch makes them: a mouse down, then a mouse up, in one half.
    /// </summary>
    class TestSwitch : ThreeStateSwitch
    {
        /// <summary>
        /// The commands u, m and d go to the upper, middle and lower positions, so their key events
        /// carry 85, 77 and 68, the codes of the upper-cased letters.
        /// </summary>
        public TestSwitch(String strType, float fltSize)
            : base("u", "m", "d", Shipped("up"), Shipped("middle"), Shipped("down"), fltSize, Point.Empty, Helper.GetThreeStateSwitchType(strType))
        {
        }

        /// <summary>
        /// Helper.GetEXEPath() is the test host's folder, so the path climbs to the root from
        /// there and comes down to this folder's Images.
        /// </summary>
        public static String Shipped(String strName)
        {
            // One /.. per segment of the EXE path is enough to reach the root: for /opt/app, Split
            // gives three parts and the prefix is /../../.., and extra climbs at the root stay
            // there.
            String up = String.Concat(Enumerable.Repeat("/..", Helper.GetEXEPath().Split('/').Length));
            return up + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/Images/" + strName + ".png";
        }

        public void Hold(bool bUpper)
        {
            // A y of 1 lands in the upper half and Height - 1 in the lower half, at any size.
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Width / 2, bUpper ? 1 : Height - 1, 0));
        }

        public void Release()
        {
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Width / 2, 1, 0));
        }

        public void Press(bool bUpper)
        {
            Hold(bUpper);
            Release();
        }

        /// <summary>
        /// The placeholder images show a light lever in the upper, middle or lower third.
        /// </summary>
        public String Shown()
        {
            Bitmap img = (Bitmap)BackgroundImage;
            String[] positions = { "up", "middle", "down" };
            // The lever is sampled a quarter across, at 16, 40 and 64 eightieths of the height,
            // one row inside each third; at height 80 those are rows 16, 40 and 64. Single throws
            // unless exactly one sample has red above 200.
            return positions.Single(p => img.GetPixel(img.Width / 4, img.Height * (16 + 24 * Array.IndexOf(positions, p)) / 80).R > 200);
        }
    }

    public class SwitchTests
    {
        /// <summary>
        /// Runs the action with the keyboard stand-in writing to a fresh log, and returns the
        /// "vk flags" of each key event.
        /// </summary>
        static String[] KeyEvents(Action action)
        {
            // Each call gets a new file, and the finally clears the variable and deletes the file
            // even if the action throws, so events never carry over between calls.
            String log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("KEYBD_EVENT_LOG", log);
            try
            {
                action();
                return File.ReadAllLines(log).Select(l => l.Replace("keybd_event ", String.Empty)).ToArray();
            }
            finally
            {
                Environment.SetEnvironmentVariable("KEYBD_EVENT_LOG", null);
                File.Delete(log);
            }
        }

        [Fact]
        public void StartShowsTheWindowAndKeepsRunning()
        {
            // Two groups of five arguments; the second uses the unknown type Nope, which falls
            // back to OnOnOn, and a size of 0.5.
            ProcessStartInfo info = new ProcessStartInfo("mono", "HawgTouch.exe OnOnOn a b c 1.0 Nope d e f 0.5");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            using (Process p = Process.Start(info))
            {
                // An open window does not exit by itself, so still running after five seconds is
                // the pass and the process is then killed; an early exit fails with its error
                // output as the message.
                bool bExited = p.WaitForExit(5000);
                if (!bExited)
                    p.Kill();
                Assert.False(bExited, p.StandardError.ReadToEnd());
            }
        }

        [Fact]
        public void PressesStepOnePositionAndSendItsCommand()
        {
            TestSwitch sw = new TestSwitch("OnOnOn", 1.0f);
            // A new switch starts down. Each upper press moves one step up and sends the new
            // position's key, press then release: m is 77, u is 85; at the top a press moves
            // nothing and sends nothing.
            Assert.Equal("down", sw.Shown());

            Assert.Equal(new[] { "77 0", "77 2" }, KeyEvents(() => sw.Press(true)));
            Assert.Equal("middle", sw.Shown());
            Assert.Equal(new[] { "85 0", "85 2" }, KeyEvents(() => sw.Press(true)));
            Assert.Equal("up", sw.Shown());
            Assert.Empty(KeyEvents(() => sw.Press(true)));
            Assert.Equal("up", sw.Shown());

            Assert.Equal(new[] { "77 0", "77 2" }, KeyEvents(() => sw.Press(false)));
            Assert.Equal("middle", sw.Shown());
            Assert.Equal(new[] { "68 0", "68 2" }, KeyEvents(() => sw.Press(false)));
            Assert.Equal("down", sw.Shown());
            Assert.Empty(KeyEvents(() => sw.Press(false)));
            Assert.Equal("down", sw.Shown());
        }

        [Theory]
        [InlineData("MomOnMom", true, "middle")]
        [InlineData("MomOnMom", false, "middle")]
        [InlineData("MomOnOn", true, "middle")]
        [InlineData("MomOnOn", false, "down")]
        [InlineData("OnOnMom", true, "up")]
        [InlineData("OnOnMom", false, "middle")]
        public void SpringLoadedEndsReturnToMiddleOnRelease(String strType, bool bUpper, String strAfterRelease)
        {
            TestSwitch sw = new TestSwitch(strType, 1.0f);
            // This press moves from down to middle, so the hold can reach either end. Releasing
            // sends no keys; a Mom end springs back to middle and an On end stays put.
            sw.Press(true);
            sw.Hold(bUpper);
            Assert.Equal(bUpper ? "up" : "down", sw.Shown());

            Assert.Empty(KeyEvents(sw.Release));
            Assert.Equal(strAfterRelease, sw.Shown());
        }

        /// <summary>
        /// A named key uses its Keys value, LControlKey being 162, and a is 65; an unknown name is
        /// skipped and an unclosed brace drops the rest.
        /// </summary>
        [Theory]
        [InlineData("{LControlKey}a", new[] { "162 0", "65 0", "65 2", "162 2" })]
        [InlineData("{NoSuchKey}a", new[] { "65 0", "65 2" })]
        [InlineData("a{b", new[] { "65 0", "65 2" })]
        public void KeyCommandsPressInOrderAndReleaseInReverse(String strCommand, String[] expected)
        {
            TestSwitch sw = new TestSwitch("OnOnOn", 1.0f);
            Assert.Equal(expected, KeyEvents(() => sw.ProcessKey(strCommand)));
        }

        [Fact]
        public void SizeFactorScalesTheSwitchAndItsImages()
        {
            TestSwitch sw = new TestSwitch("OnOnOn", 0.5f);
            // At factor 0.5 the control and its image are 20 by 40, and the image put in by a
            // press keeps that size.
            Assert.Equal(new Size(20, 40), sw.Size);
            Assert.Equal(new Size(20, 40), sw.BackgroundImage.Size);
            sw.Press(true);
            Assert.Equal(new Size(20, 40), sw.BackgroundImage.Size);
            Assert.Equal("middle", sw.Shown());
        }

        [Fact]
        public void PressLoadsTheClickWhenClicksAreOn()
        {
            Helper.PlayClicks = true;
            try
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                new TestSwitch("OnOnOn", 1.0f).Press(true);
                Stopwatch watch = Stopwatch.StartNew();
                // The load is polled every 50 ms for at most five seconds before the check.
                while (!Helper.sndClick.IsLoadCompleted && watch.ElapsedMilliseconds < 5000)
                    System.Threading.Thread.Sleep(50);
                Assert.True(Helper.sndClick.IsLoadCompleted);
            }
            finally
            {
                // PlayClicks is static, so it is reset even on failure to keep later tests silent.
                Helper.PlayClicks = false;
            }
        }
    }
}
