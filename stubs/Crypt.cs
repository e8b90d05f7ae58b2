// Stand-in for the cookie cipher: it decodes nothing and hands back what it is given.
public static class Crypt
{
    public static string Decrypt(string text) => text;
}
