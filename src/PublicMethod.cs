/// <summary>
/// Joins its string arguments into one, in order, without separators.
/// </summary>
public static class PublicMethod
{
    public static string StringBuild(params string[] parts)
    {
        return string.Concat(parts);
    }
}
