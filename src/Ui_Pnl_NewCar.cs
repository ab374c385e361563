/*
 * Shows a red "new" dot on a car button while its saved show-state flag is 1, and optionally a
 * green dot when the car passes every active CarFilter check. Clicking calls Mark, which clears
 * the flag and refreshes both dots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_Pnl_NewCar : MonoBehaviour {

	public string Id;
	public GameObject ActivateObj;
	public bool FilterCar;
	public GameObject FilterObj;
	/// <summary>
	/// Prefabs shared by all instances, loaded from Resources by whichever Start finds them
	/// missing.
	/// </summary>
	internal static GameObject RedDot, GreenDot;
	void Start () {
		if (RedDot == null) {
			RedDot = Resources.Load<GameObject>("New_car");
		}
		if (GreenDot == null) {
			GreenDot = Resources.Load<GameObject>("filter_car");
		}
		GetComponent<Button> ().onClick.AddListener (Mark);
		if(FilterCar && FilterObj ==null){
			FilterObj = Instantiate (GreenDot);
			FilterObj.transform.SetParent (transform);
			FilterObj.transform.localPosition = Vector3.zero;
			FilterObj.transform.localScale = Vector3.one;
		}
		if (ActivateObj == null) {
			ActivateObj = Instantiate (RedDot);
			ActivateObj.transform.SetParent (transform);
			ActivateObj.transform.localPosition = Vector3.zero;
			ActivateObj.transform.localScale = Vector3.one;
		}
		// OnEnable runs before Start, so its first call found no dots; repeating it sets their
		// state now that they exist.
		OnEnable ();
	}
	public void OnEnable(){
		bool state = MyPlayerPrefs.GetInt (Id+"_Show_State", 0) == 1;
		if (ActivateObj!=null)
			ActivateObj.SetActive (state);
		if (FilterCar && FilterObj!=null) {
			FilterObj.SetActive (false);
			if (CarFilter.Use) {
				// The car index is parsed from Id after its first seven characters, so Id must be
				// at least that long with a numeric tail.
				CarManager car = GameEnvironment.GetCarByIdx (int.Parse (Id.Substring (7)));
				if (CarFilter.AspirationFilter == CarFilter.TypeOfAspiration.Do_not_check || car.aspiration == CarFilter.AspirationFilter) {
					if (CarFilter.OriginFilter == CarFilter.TypeOfCarOrigin.Do_not_check || car.Car_Origin == CarFilter.OriginFilter) {
						if (CarFilter.CarTypeFilter == CarFilter.TypeOfCarType.Do_not_check || car.car_type == CarFilter.CarTypeFilter) {
							// A negative era filter means any era.
							if (CarFilter.CarEraFilter < 0 || car.car_era == CarFilter.CarEraFilter) {
								if (CarFilter.CarIdFilters.Length == 0 || CheckCarID (car.Car_ID) ) {
									FilterObj.SetActive (true);
								}
							}
						}
					}
				}
			}
		}
	}

	bool CheckCarID(int car_ID){
		foreach (int id in CarFilter.CarIdFilters) {
			if (id == car_ID){
				return true;
			}
		}
		return false;
	}

	public void Mark (){
		MyPlayerPrefs.SetInt (Id + "_Show_State", 0);
		OnEnable ();
	}
}
