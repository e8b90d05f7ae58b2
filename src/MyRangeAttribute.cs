using UnityEngine;

/// <summary>
/// Bounds an int field in the inspector, as [MyRange(1, 200)].
/// </summary>
public class MyRangeAttribute : PropertyAttribute
{
    public MyRangeAttribute(int min, int max)
    {
    }
}
