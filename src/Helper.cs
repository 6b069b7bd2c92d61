/*
 * Shared static utilities for the touch controls: a global click-sound switch and its player, the
 * executable's folder for building image paths, a working-set adjustment, exact string-to-enum
 * parsing of configuration values, and two image resizers. ThreeStateSwitch reads PlayClicks and
 * sndClick on every mouse press. It joins GetEXEPath with image paths and scales the cached images
 * through ResizeImage(Image, float). The parsers match case-sensitive names and return a default
 * instead of throwing, so a misspelled or null value silently becomes Unknown or the first switch
 * type.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Media;
using HawgTouch.Cache;

namespace HawgTouch
{
    public static class Helper
    {
        /// <summary>
        /// Off by default; it is changed only through PlayClicks and checked on each switch press.
        /// </summary>
        private static bool _bPlayClicks = false;
        /// <summary>
        /// The path is relative, so it resolves against the process's current directory, not
        /// against GetEXEPath.
        /// </summary>
        private static SoundPlayer _sndClick = new SoundPlayer(Path.Combine("Sound", "click.wav"));

        public static bool PlayClicks
        {
            get { return Helper._bPlayClicks; }
            set { Helper._bPlayClicks = value; }
        }

        public static SoundPlayer sndClick
        {
            get { return Helper._sndClick; }
        }

        /// <summary>
        /// Returns the folder that holds the executable; callers append image paths to it by plain
        /// string concatenation, so those paths must begin with their own separator.
        /// </summary>
        public static string GetEXEPath()
        {
            string path = Application.ExecutablePath;
            FileInfo file = new FileInfo(path);
            return file.Directory.FullName;
        }

        public static void FreeResources()
        {
            try
            {
                Process p = Process.GetCurrentProcess();
                // Each limit is lowered by one and then restored, so both end where they began;
                // Max is raised again before Min so that Min is never pushed above Max. Any
                // exception is swallowed, so the call never fails for the caller.
                p.MaxWorkingSet = p.MaxWorkingSet - 1;
                p.MinWorkingSet = p.MinWorkingSet - 1;
                p.MaxWorkingSet = p.MaxWorkingSet + 1;
                p.MinWorkingSet = p.MinWorkingSet + 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches the exact, case-sensitive type name; null or any other text falls through to
        /// Unknown.
        /// </summary>
        public static Objects.ControlType GetControlType(string strType)
        {
            switch (strType)
            {
                case "ClickButton":
                    return Objects.ControlType.ClickButton;
                case "RockerSwitch":
                    return Objects.ControlType.RockerSwitch;
                case "TwoStateSwitch":
                    return Objects.ControlType.TwoStateSwitch;
                case "ThreeStateSwitch":
                    return Objects.ControlType.ThreeStateSwitch;
            }
            return Objects.ControlType.Unknown;
        }

        /// <summary>
        /// This enum has no Unknown member, so unrecognized or null text falls back to OnOn.
        /// </summary>
        public static Objects.TwoStateSwitchType GetTwoStateSwitchType(string strType)
        {
            switch (strType)
            {
                case "OnOn":
                    return Objects.TwoStateSwitchType.OnOn;
                case "MomOn":
                    return Objects.TwoStateSwitchType.MomOn;
                case "OnMom":
                    return Objects.TwoStateSwitchType.OnMom;
            }
            return Objects.TwoStateSwitchType.OnOn;
        }

        /// <summary>
        /// Unrecognized or null text falls back to OnOnOn.
        /// </summary>
        public static Objects.ThreeStateSwitchType GetThreeStateSwitchType(string strType)
        {
            switch (strType)
            {
                case "OnOnOn":
                    return Objects.ThreeStateSwitchType.OnOnOn;
                case "MomOnOn":
                    return Objects.ThreeStateSwitchType.MomOnOn;
                case "OnOnMom":
                    return Objects.ThreeStateSwitchType.OnOnMom;
                case "MomOnMom":
                    return Objects.ThreeStateSwitchType.MomOnMom;
            }
            return Objects.ThreeStateSwitchType.OnOnOn;
        }

        /// <summary>
        /// Unrecognized or null text gives Unknown.
        /// </summary>
        public static Objects.TabBoxLatchPosition GetTabBoxLatchPosition(string strType)
        {
            switch (strType)
            {
                case "UpperLeft":
                    return Objects.TabBoxLatchPosition.UpperLeft;
                case "UpperMiddle":
                    return Objects.TabBoxLatchPosition.UpperMiddle;
                case "UpperRight":
                    return Objects.TabBoxLatchPosition.UpperRight;
                case "MiddleLeft":
                    return Objects.TabBoxLatchPosition.MiddleLeft;
                case "Middle":
                    return Objects.TabBoxLatchPosition.Middle;
                case "MiddleRight":
                    return Objects.TabBoxLatchPosition.MiddleRight;
                case "BottomLeft":
                    return Objects.TabBoxLatchPosition.BottomLeft;
                case "BottomMiddle":
                    return Objects.TabBoxLatchPosition.BottomMiddle;
                case "BottomRight":
                    return Objects.TabBoxLatchPosition.BottomRight;
            }
            return Objects.TabBoxLatchPosition.Unknown;
        }

        /// <summary>
        /// Fits the image inside size and keeps its aspect ratio by using the smaller of the two
        /// scale factors. For example, 200x100 into 50x50 gives factors 0.25 and 0.5, so 0.25 is
        /// used and the result is 50x25.
        /// </summary>
        public static Image ResizeImage(Image imgToResize, Size size)
        {
            int originalW = imgToResize.Width;
            int originalH = imgToResize.Height;

            float percentWidth = 0;
            float percentHeight = 0;
            float percent = 0;

            percentWidth = ((float)size.Width / originalW);
            percentHeight = ((float)size.Height / originalH);

            if (percentHeight < percentWidth)
            {
                percent = percentHeight;
            }
            else
            {
                percent = percentWidth;
            }

            // The int casts truncate, so fractional pixels are dropped.
            int newWidth = (int)(originalW * percent);
            int newHeight = (int)(originalH * percent);

            Bitmap b = new Bitmap(newWidth, newHeight);

            // The returned bitmap is a new image owned by the caller; the source image is only
            // read.
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // Draw image with new width and height 
            g.DrawImage(imgToResize, 0, 0, newWidth, newHeight);
            g.Dispose();
            return b;
        }

        /// <summary>
        /// Scales both sides by the same ratio, so 0.75 on a 40x60 image gives 30x45. The cast
        /// below requires the image to actually be a Bitmap.
        /// </summary>
        public static Image ResizeImage(Image imgToResize, float ratio)
        {
            bool bTransparency = false;

            Bitmap imgToResizeBitmap = (Bitmap)imgToResize;

            int x, y;
            Color c;

            // Scans every pixel for opaque magenta (255, 0, 255) used as a transparency key; the
            // scan does not stop at the first match, so its cost grows with the full pixel count.
            for (y = 0; y < imgToResizeBitmap.Height; y++)
            {
                for (x = 0; x < imgToResizeBitmap.Width; x++)
                {
                    c = imgToResizeBitmap.GetPixel(x, y);

                    if (c == Color.FromArgb(255, 255, 0, 255))
                    {
                        bTransparency = true;
                    }
                }
            }

            int originalW = imgToResize.Width;
            int originalH = imgToResize.Height;

            int newWidth = (int)(originalW * ratio);
            int newHeight = (int)(originalH * ratio);

            Bitmap b = new Bitmap(newWidth, newHeight);

            Graphics g = Graphics.FromImage(b);

            // Nearest-neighbour copies source pixels without blending, so keyed magenta stays
            // exactly magenta instead of mixing into nearby colors that would no longer match the
            // key.
            if (bTransparency)
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            }
            else
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            }

            // Draw image with new width and height 
            g.DrawImage(imgToResize, 0, 0, newWidth, newHeight);
            g.Dispose();
            return b;
        }
    }
}
