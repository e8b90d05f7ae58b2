/// <summary>
/// Stage 6 controller: InputSt06's stage, which uses only the base members.
/// </summary>
public class Manager06 : GameManager
{
}
