/// <summary>
/// How a prize draw is paid: with the timed free draw or with coins.
/// </summary>
public enum EDrawOption
{
    TimerFree,
    Consumption
}
