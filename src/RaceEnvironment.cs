/// <summary>
/// State of the race being run.
/// </summary>
public static class RaceEnvironment
{
    public class CurrentRace { public RaceSetup Race = new RaceSetup(); }

    public static bool isRace;
    public static int Laps;
    public static bool OpenOnline;
    public static int RaceScore;
    public static bool isLoading;
    public static CurrentRace Setup = new CurrentRace();
}
