using UnityEngine;

/// <summary>
/// A car's identity and shop data; Instance is the car last brought to life (the one driven or
/// shown).
/// </summary>
public class CarManager : MonoBehaviour
{
    public static CarManager Instance;

    public int Car_ID;
    public Sprite CarPic;
    public CarFilter.TypeOfAspiration aspiration;
    public CarFilter.TypeOfCarOrigin Car_Origin;
    public CarFilter.TypeOfCarType car_type;
    public int car_era;

    void Awake()
    {
        Instance = this;
    }
}
