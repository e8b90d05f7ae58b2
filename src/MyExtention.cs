using System.Collections.Generic;

public static class MyExtention
{
    /// <summary>
    /// True when both lists hold the same values in the same order.
    /// </summary>
    public static bool ListEqual(List<int> a, List<int> b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        for (int i = 0; i < a.Count; i++)
        {
            if (a[i] != b[i])
            {
                return false;
            }
        }
        return true;
    }
}
