/// <summary>
/// Holds a DAILY_KIND together with _count and _rate, all three set at once by its constructor.
/// </summary>
public struct DailyPresentInfo
{
    public DAILY_KIND _kind;

    public int _count;

    public int _rate;

    public DailyPresentInfo(DAILY_KIND kind, int count, int rate)
    {
        _kind = kind;
        _count = count;
        _rate = rate;
    }
}
