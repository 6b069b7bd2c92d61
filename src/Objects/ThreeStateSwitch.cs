/*
 * A PictureBox that acts as a three-position toggle: it shows one of three images and sends a key
 * command each time it moves. A press in the upper half moves it one step toward Up, and a press
 * in the lower half moves it one step toward Down; at either end a press changes nothing. On
 * release, the momentary positions named by ThreeStateSwitchType snap back to Middle, which
 * changes only the image and state and sends no key. ProcessKey passes each command to KeyPress
 * twice, first as given and then with its tokens in reverse order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using HawgTouch.Cache;
using HawgTouch.Actions;

namespace HawgTouch.Objects
{
    class ThreeStateSwitch : PictureBox
    {
        /// <summary>
        /// Commands sent when the switch enters each position; the middle command is sent when
        /// arriving from either end.
        /// </summary>
        String _strKeyCommandUp = String.Empty;
        String _strKeyCommandDown = String.Empty;
        String _strKeyCommandMiddle = String.Empty;
        Bitmap ButtonUp;
        Bitmap ButtonDown;
        Bitmap ButtonNeutral;

        ButtonState btnState;
        ThreeStateSwitchType _type;

        public ThreeStateSwitch(String strKeyCommandUp, String strKeyCommandMiddle, String strKeyCommandDown, String strButtonUpImage, String strButtonMiddleImage, String strButtonDownImage, float fltSizePercent, Point ptLocation, ThreeStateSwitchType type)
        {
            //crappy work around for transparent image
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            _type = type;

            // Each image is fetched through ImageCache using the executable folder followed by the
            // given path.
            ButtonUp = (Bitmap)ImageCache.getImage(Helper.GetEXEPath() + strButtonUpImage);
            ButtonDown = (Bitmap)ImageCache.getImage(Helper.GetEXEPath() + strButtonDownImage);
            ButtonNeutral = (Bitmap)ImageCache.getImage(Helper.GetEXEPath() + strButtonMiddleImage);

            this._strKeyCommandUp = strKeyCommandUp;
            this._strKeyCommandDown = strKeyCommandDown;
            this._strKeyCommandMiddle = strKeyCommandMiddle;

            // The switch starts at Down, which matches the ButtonDown image set at the end of the
            // constructor.
            btnState = ButtonState.Down;

            // Width comes from the up image and height from the down image, so the images are
            // expected to share one size.
            this.Width = ButtonUp.Width;
            this.Height = ButtonDown.Height;
            this.Location = ptLocation;

            this.BackColor = Color.Transparent;

            // Any factor other than exactly 1.0 scales the control and swaps in resized copies of
            // the images, which leaves the cached originals untouched.
            if (fltSizePercent < 1.0 || fltSizePercent > 1.0)
            {
                SizeF factor = new SizeF(fltSizePercent, fltSizePercent);
                this.Scale(factor);

                ButtonUp = (Bitmap)Helper.ResizeImage(ImageCache.getImage(Helper.GetEXEPath() + strButtonUpImage), fltSizePercent);
                ButtonDown = (Bitmap)Helper.ResizeImage(ImageCache.getImage(Helper.GetEXEPath() + strButtonDownImage), fltSizePercent);
                ButtonNeutral = (Bitmap)Helper.ResizeImage(ImageCache.getImage(Helper.GetEXEPath() + strButtonMiddleImage), fltSizePercent);
            }

            this.BackgroundImage = ButtonDown;
            this.Text = String.Empty;
        }

        protected override void OnMouseDown(MouseEventArgs me)
        {
            if (Helper.PlayClicks == true)
                Helper.sndClick.Play();

            // With Height 60, integer division gives 30, so Y from 0 to 29 counts as the upper
            // half and Y from 30 to 59 as the lower half.
            if (me.Y < this.Height / 2)
            {
                // Up has no branch here, so an upper-half press while at Up does nothing beyond
                // the click.
                if (btnState == ButtonState.Middle)
                {
                    btnState = ButtonState.Up;
                    ProcessKey(_strKeyCommandUp);
                    this.BackgroundImage = ButtonUp;
                }
                else if (btnState == ButtonState.Down)
                {
                    btnState = ButtonState.Middle;
                    ProcessKey(_strKeyCommandMiddle);
                    this.BackgroundImage = ButtonNeutral;
                }
            }
            else
            {
                // Down has no branch here, so a lower-half press while at Down does nothing beyond
                // the click.
                if (btnState == ButtonState.Middle)
                {
                    btnState = ButtonState.Down;
                    ProcessKey(_strKeyCommandDown);
                    this.BackgroundImage = ButtonDown;
                }
                else if (btnState == ButtonState.Up)
                {
                    btnState = ButtonState.Middle;
                    ProcessKey(_strKeyCommandMiddle);
                    this.BackgroundImage = ButtonNeutral;
                }
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // OnOnOn has no branch, so every position of that type latches.
            if (_type == ThreeStateSwitchType.MomOnMom)
            {
                this.BackgroundImage = ButtonNeutral;
                btnState = ButtonState.Middle;
            }
            else if (_type == ThreeStateSwitchType.MomOnOn)
            {
                if (btnState == ButtonState.Up)
                {
                    this.BackgroundImage = ButtonNeutral;
                    btnState = ButtonState.Middle;
                }
            }
            else if (_type == ThreeStateSwitchType.OnOnMom)
            {
                if (btnState == ButtonState.Down)
                {

                    this.BackgroundImage = ButtonNeutral;
                    btnState = ButtonState.Middle;
                }
            }
        }

        /// <summary>
        /// Builds reversedStr by prepending each character while keeping {...} groups whole, so
        /// "a{TAB}b" becomes "b{TAB}a". An unclosed '{' ends the scan, and that brace and
        /// everything after it are dropped. Always returns true.
        /// </summary>
        public bool ProcessKey(String strKeyCommand)
        {
            String reversedStr = String.Empty;
            int count = strKeyCommand.Length;
            for (int i = 0; i < count; i++)
            {
                char c = strKeyCommand[i];
                if (c.Equals('{'))
                {
                    int j = strKeyCommand.IndexOf('}', i + 1);
                    if (j > -1)
                    {
                        string s = strKeyCommand.Substring(i + 1, j - i - 1);
                        // Prepends the group name and its closing brace; the opening brace is then
                        // prepended by the shared line below, because c is still '{' after i jumps
                        // to the closing brace.
                        reversedStr = reversedStr.Insert(0, s + "}");
                        i = j;
                    }
                    else
                        break;
                }
                reversedStr = reversedStr.Insert(0, c.ToString());
            }

            // The command goes to KeyPress with true, and then its reversed form goes with false.
            KeyPress keyPress = new KeyPress(strKeyCommand, true);
            keyPress.Exec();
            keyPress = new KeyPress(reversedStr, false);
            keyPress.Exec();
            return true;
        }
    }

    /// <summary>
    /// Mom marks a momentary end: MomOnOn springs back from Up, OnOnMom from Down, and MomOnMom
    /// from both.
    /// </summary>
    public enum ThreeStateSwitchType
    {
        OnOnOn = 0,
        OnOnMom,
        MomOnOn,
        MomOnMom
    }

    /// <summary>
    /// Up and Down are reached from presses in the top and bottom halves of the control
    /// respectively.
    /// </summary>
    public enum ButtonState
    {
        Up = 0,
        Middle,
        Down
    }
}
