/// <summary>
/// The car shop's filter; a Do_not_check value, a negative era or an empty id list skips that test.
/// </summary>
public static class CarFilter
{
    public enum TypeOfAspiration { Do_not_check, Natural, Turbo, Supercharged }
    public enum TypeOfCarOrigin { Do_not_check, Japan, Europe, USA }
    public enum TypeOfCarType { Do_not_check, Coupe, Sedan, Hatchback }

    public static bool Use;
    public static TypeOfAspiration AspirationFilter;
    public static TypeOfCarOrigin OriginFilter;
    public static TypeOfCarType CarTypeFilter;
    public static int CarEraFilter = -1;
    public static int[] CarIdFilters = new int[0];
}
