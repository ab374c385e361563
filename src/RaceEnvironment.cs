/// <summary>
/// State of the race being run.
/// </summary>
public static class RaceEnvironment
{
    public class CurrentRace
    {
        RaceSetup race = new RaceSetup();
        // The race being set gives its lap count to Laps.
        public RaceSetup Race { get { return race; } set { race = value; Laps = value.Laps; } }
    }

    public static bool isRace;
    public static int Laps;
    public static bool OpenOnline;
    public static int RaceScore;
    public static bool isLoading;
    public static CurrentRace Setup = new CurrentRace();
}
