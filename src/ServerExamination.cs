public static class ServerExamination
{
    /// <summary>
    /// The game server's base address: this machine.
    /// </summary>
    public const string BaseURL = "http://localhost:8080/";
}
