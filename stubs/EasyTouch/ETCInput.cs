// Stand-in for EasyTouch Controls' input class (ETCInput, global namespace): the virtual joystick's
// axes by name. Here the start program feeds them with SetAxis (its `axis X Y` command).
using System.Collections.Generic;

public static class ETCInput
{
    private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

    /// <summary>Current value of the named axis, -1 to 1; 0 for an axis never fed.</summary>
    public static float GetAxis(string axisName)
    {
        lock (Axes)
        {
            return axisName != null && Axes.TryGetValue(axisName, out var v) ? v : 0f;
        }
    }

    /// <summary>Sets the named axis, clamped to -1..1 (the joystick's range).</summary>
    public static void SetAxis(string axisName, float value)
    {
        if (axisName == null)
        {
            return;
        }
        if (value > 1f) value = 1f;
        if (value < -1f) value = -1f;
        lock (Axes)
        {
            Axes[axisName] = value;
        }
    }
}
