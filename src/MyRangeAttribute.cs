using UnityEngine;

/// <summary>
/// Bounds an int field in the inspector, as [MyRange(1, 200)].
/// </summary>
public class MyRangeAttribute : PropertyAttribute
{
    public readonly int min;
    public readonly int max;

    public MyRangeAttribute(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
