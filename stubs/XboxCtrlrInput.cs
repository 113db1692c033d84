// Stand-in for the XboxCtrlrInput pad plug-in: XCI reads each pad's buttons and sticks from state that the
// host sets in XCI.buttons and XCI.axes. XboxController.Any (0) reads every pad.
using System.Collections.Generic;
using System.Linq;

namespace XboxCtrlrInput
{
    public enum XboxController { Any = 0, First = 1, Second = 2 }

    public enum XboxButton { A, B, X, Y, Start }

    public enum XboxAxis { LeftStickX, LeftStickY }

    public static class XCI
    {
        public static readonly HashSet<(XboxController pad, XboxButton button)> buttons = new HashSet<(XboxController, XboxButton)>();
        public static readonly Dictionary<(XboxController pad, XboxAxis axis), float> axes = new Dictionary<(XboxController, XboxAxis), float>();

        /// <summary>The buttons held at the end of the last frame; the frame loop keeps it.</summary>
        public static readonly HashSet<(XboxController pad, XboxButton button)> heldLastFrame = new HashSet<(XboxController, XboxButton)>();

        static bool Is((XboxController pad, XboxButton button) held, XboxButton button, XboxController controller) =>
            held.button == button && (controller == XboxController.Any || held.pad == controller);

        public static bool GetButton(XboxButton button, XboxController controller = XboxController.Any) =>
            buttons.Any(b => Is(b, button, controller));

        /// <summary>True only in the first frame that the button is held.</summary>
        public static bool GetButtonDown(XboxButton button, XboxController controller = XboxController.Any) =>
            buttons.Any(b => Is(b, button, controller) && !heldLastFrame.Contains(b));

        public static float GetAxis(XboxAxis axis, XboxController controller) => axes.GetValueOrDefault((controller, axis));
    }
}
