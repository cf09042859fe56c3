/*
 * Picks which joystick axes count: both, horizontal only, or vertical only.
 */
namespace Additional.Joystick_Pack.Scripts.Joysticks
{
    public enum AxisOptions
    {
        Both,
        Horizontal,
        Vertical,
    }
}
