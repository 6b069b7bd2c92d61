using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using HawgTouch.Objects;

namespace HawgTouch
{
    static class Program
    {
        /// <summary>
        /// Shows one three-state switch for each five arguments TYPE UP MIDDLE DOWN SIZE, after an
        /// optional leading /clicks that turns on the click sound. The panel places the switches
        /// left to right, since the constructor's scaling would also scale a given location.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            int first = 0;
            if (args.Length > 0 && args[0] == "/clicks")
            {
                Helper.PlayClicks = true;
                first = 1;
            }

            Form form = new Form();
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);

            for (int i = first; i + 4 < args.Length; i += 5)
            {
                float fltSize = float.Parse(args[i + 4], CultureInfo.InvariantCulture);
                panel.Controls.Add(new ThreeStateSwitch(args[i + 1], args[i + 2], args[i + 3], "/Images/up.png", "/Images/middle.png", "/Images/down.png", fltSize, Point.Empty, Helper.GetThreeStateSwitchType(args[i])));
            }

            Helper.FreeResources();
            Application.Run(form);
        }
    }
}
