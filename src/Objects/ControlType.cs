/*
 * Enumerations that Helper's string parsers produce from control configuration values.
 */
namespace HawgTouch.Objects
{
    public enum ControlType
    {
        ClickButton = 0,
        RockerSwitch,
        TwoStateSwitch,
        ThreeStateSwitch,
        Unknown
    }

    /// <summary>
    /// This enum has no Unknown member, so Helper substitutes OnOn for unrecognized text.
    /// </summary>
    public enum TwoStateSwitchType
    {
        OnOn = 0,
        OnMom,
        MomOn
    }

    public enum TabBoxLatchPosition
    {
        UpperLeft = 0,
        UpperMiddle,
        UpperRight,
        MiddleLeft,
        Middle,
        MiddleRight,
        BottomLeft,
        BottomMiddle,
        BottomRight,
        Unknown
    }
}
