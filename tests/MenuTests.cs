/*
 * Tests menu components: new-car markers against the static CarFilter, the stored wheel hide flag,
 * banners and URL openers, a click reward with money saving, the Android back button, an unscaled
 * colour lerp, RatioFitter types, the menu car respawn and Dont_Destroy. In builds one component
 * in a fresh host scene and applies an optional setup. Urls collects the target of every logged
 * "OpenURL " message, so tests can count opened links without a browser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CarFilter;
using F = RatioFitter.FitType;

public class MenuTests : HostTest
{
	static T In<T>(Action<T> set = null) where T : Component
	{
		T c = null;
		Host.Build(() => { c = UI<T>("o"); set?.Invoke(c); });
		return c;
	}

	static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
	static void Btn(Component c, string m) => Add<Button>(c).onClick.AddPersistentListener(c, m);
	static RectTransform Rt(Component c) => (RectTransform)c.transform;
	static void Size(Component c, float w, float h) => Rt(c).sizeDelta = new Vector2(w, h);

	static List<string> Urls()
	{
		var l = new List<string>();
		// m[8..] strips the eight-character "OpenURL " prefix. The handler stays subscribed for
		// the rest of the test.
		Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("OpenURL ")) l.Add(m[8..]); };
		return l;
	}

	[Fact]
	public void NewCarMarkers()
	{
		Host.Prefab("New_car", () => new GameObject("red"));
		Host.Prefab("filter_car", () => new GameObject("green"));
		Host.Prefab("Cars/3", () =>
		{
			var c = UI<CarManager>("3");
			(c.Car_ID, c.aspiration, c.Car_Origin, c.car_type, c.car_era) = (3, TypeOfAspiration.Turbo, TypeOfCarOrigin.Japan, TypeOfCarType.Coupe, 90);
			return c.gameObject;
		});
		// Sets every CarFilter static to car 3's attributes, so the filter marker shows.
		void Match() => (Use, AspirationFilter, OriginFilter, CarTypeFilter, CarEraFilter, CarIdFilters) =
			(true, TypeOfAspiration.Turbo, TypeOfCarOrigin.Japan, TypeOfCarType.Coupe, 90, new[] { 3 });
		Match();
		// Show_State 1 shows the new-car marker, and clicking sets it to 0 and hides the marker.
		PlayerPrefs.SetInt("Car_ID_3_Show_State", 1);
		var p = In<Button>(b => { var n = Add<UI_Pnl_NewCar>(b); (n.Id, n.FilterCar) = ("Car_ID_3", true); }).GetComponent<UI_Pnl_NewCar>();
		Host.Frame();
		Assert.True(p.ActivateObj.activeSelf && p.FilterObj.activeSelf);
		Host.Click(p.gameObject);
		Assert.False(p.ActivateObj.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Car_ID_3_Show_State", 1));
		// Each case changes one filter from the matching setup. Only the last case, where every
		// filter is 0, -1 or empty, keeps the filter marker. Turning Use off or setting any
		// mismatching value hides it.
		var cases = new Action[] { () => Use = false, () => AspirationFilter = TypeOfAspiration.Natural, () => OriginFilter = TypeOfCarOrigin.USA,
			() => CarTypeFilter = TypeOfCarType.Sedan, () => CarEraFilter = 80, () => CarIdFilters = new[] { 4 },
			() => (AspirationFilter, OriginFilter, CarTypeFilter, CarEraFilter, CarIdFilters) = (0, 0, 0, -1, new int[0]) };
		for (int i = 0; i < cases.Length; i++)
		{
			Match(); cases[i]();
			// Toggling the object re-runs the marker check on enable.
			p.gameObject.SetActive(false); p.gameObject.SetActive(true);
			Assert.Equal(i == 6, p.FilterObj.activeSelf);
		}
	}

	[Fact]
	public void WheelHideStored()
	{
		var w = new Wheel { Id = "w", Hide = false };
		Assert.False(w.GetHide());
		w.SetHide(true);
		// The hide flag is stored per Id, so a new Wheel with Id "w" reads true.
		Assert.True(new Wheel { Id = "w", Hide = false }.GetHide());
	}

	[Fact]
	public void BannerYesNo()
	{
		var urls = Urls();
		int yes = 0;
		UI_Pnl_Baner B(string url, bool anim, string click) => In<UI_Pnl_Baner>(b =>
		{
			(b.URL, b.Img, b.Rus) = (url, Add<Image>(b), new Sprite());
			if (anim) (b.Anim = Add<Animator>(b)).SetBool("show", true);
			b.OnYes.AddListener(() => yes++);
			Btn(b, click);
		});
		// With Russian as the system language, the banner image takes the Rus sprite.
		Application.systemLanguage = SystemLanguage.Russian;
		var a = B("u", true, "Yes");
		Assert.Same(a.Rus, a.Img.sprite);
		// Yes opens the URL, raises OnYes, clears the animator's "show" flag, and destroys the
		// banner between 0.9 s and 1.1 s.
		Host.Click(a.gameObject);
		Assert.Equal(new[] { "u" }, urls);
		Assert.Equal(1, yes);
		Assert.False(a.Anim.GetBool("show"));
		Host.Run(0.9f);
		Assert.True(a);
		Host.Run(0.2f);
		Assert.False(a);
		Application.systemLanguage = SystemLanguage.English;
		// With an empty URL and no animator, Yes still counts and opens nothing, and the banner is
		// gone one frame later.
		var e = B("", false, "Yes");
		Assert.Null(e.Img.sprite);
		Host.Click(e.gameObject);
		Host.Frame();
		Assert.False(e);
		// No opens nothing and skips OnYes, so only "u" is ever recorded.
		var n = B("x", true, "No");
		Host.Click(n.gameObject);
		Host.Run(1.1f);
		Assert.False(n);
		Assert.Equal(2, yes);
		Assert.Single(urls);
	}

	[Fact]
	public void OpenUrlPerPlatform()
	{
		var urls = Urls();
		var close = UI("c");
		var o = In<OpenUrl>(u => (u.AndroidUrl, u.IPhoneUrl, u.CloseObj) = ("a", "i", close)).gameObject;
		// On the default platform nothing opens, but CloseObj is destroyed.
		Host.Click(o);
		Host.Frame();
		Assert.Empty(urls);
		Assert.False(close);
		Application.platform = RuntimePlatform.Android;
		Host.Click(o);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Host.Click(o);
		Assert.Equal(new[] { "a", "i" }, urls);
	}

	[Fact]
	public void ClickRewardOnceAndSale()
	{
		PlayerPrefs.SetInt("Player_Money", 100);
		var gm = In<GameManager>();
		var mm = In<Menu_Manager>(m =>
		{
			m.Deals_Menu = UI("deals", m.transform, false);
			m.Deals_Menu.AddComponent<ScrollRect>().content = Rt(UI("list", m.Deals_Menu.transform).transform);
		});
		var r = In<ClickReward>(c => { c.reward = 50; Btn(c, "GiveReward"); });
		Host.Frame();
		// Regaining focus before the button is clicked pays nothing. After the click, a loss and
		// two regains of focus pay 50 once.
		Host.Send("OnApplicationFocus", true);
		Assert.Equal(100, gm.Player_Money);
		Host.Click(r.gameObject);
		foreach (var f in new[] { false, true, true }) Host.Send("OnApplicationFocus", f);
		Assert.Equal(150, gm.Player_Money);
		// Each pass adds 1, sends pause or quit, and rebuilds GameManager. The rebuilt manager
		// reads back 151 and then 152, so both messages save the money.
		foreach (var m in new[] { "OnApplicationPause", "OnApplicationQuit" })
		{
			gm.Player_Money++;
			Host.Send(m, true);
			GameManager.DestroyImmediate(gm.gameObject);
			gm = In<GameManager>();
			Host.Frame();
		}
		Assert.Equal(152, gm.Player_Money);
		var list = mm.Deals_Menu.GetComponent<ScrollRect>().content;
		list.anchoredPosition = new Vector2(5, 30);
		// GoToSale opens Deals_Menu and sets the list's x to -2364 while keeping y at 30.
		r.GoToSale();
		Assert.True(mm.Deals_Menu.activeSelf);
		Assert.Equal(new Vector2(-2364, 30), list.anchoredPosition);
	}

	[Fact]
	public void BackKeyAndRemovals()
	{
		Application.platform = RuntimePlatform.Android;
		int n = 0;
		In<Button>(b => { b.onClick.AddListener(() => n++); Add<AndroidButton>(b); });
		var ip = In<Button>(b => Add<AndroidButton>(b).IPhoneOnly = true);
		var pc = In<Button>(b => Add<AndroidButton>(b).PCOnly = true);
		var bare = In<AndroidButton>();
		Host.Frame();
		// On Android the IPhoneOnly and PCOnly objects are destroyed. An AndroidButton without a
		// Button removes only itself.
		Assert.False(ip || pc || bare);
		Assert.True(bare.gameObject);
		Input.SetKey(KeyCode.Escape, true);
		// Holding Escape for two frames clicks the plain button once.
		Host.Frames(2);
		Assert.Equal(1, n);
	}

	[Fact]
	public void ColorLerpUnscaled()
	{
		// The colours change although timeScale is 0, so the lerp uses unscaled time. The one-way
		// lerp reaches r 0.5 at 0.5 s and white at 1 s, then removes itself.
		Time.timeScale = 0;
		Image L(bool ping) => In<Image>(i => { var l = Add<UIImageColorLerp>(i); (l.Color1, l.Color2, l.PingPong) = (Color.black, Color.white, ping); });
		var (pi, oi) = (L(true), L(false));
		Host.Frame(0.5f);
		Assert.Equal(0.5f, oi.color.r);
		Host.Frame(0.5f);
		Assert.Equal(Color.white, oi.color);
		Assert.Null(oi.GetComponent<UIImageColorLerp>());
		Host.Frame(0.25f);
		// At 1.25 s the ping-pong lerp has come back from 1 to 0.75.
		Assert.Equal(0.75f, pi.color.r);
	}

	[Fact]
	public void RatioFitterTypes()
	{
		RatioFitter R(F t, float r, float w, float h, Action<Transform> kids = null) =>
			In<RatioFitter>(f => { (f.Type, f.ratio) = (t, r); Size(f, w, h); kids?.Invoke(f.transform); });
		// With ratio 0 the starting 2:1 shape is kept, so a later height of 50 gives width 100.
		// ChangeHeight with ratio 2 gives height 150 from width 300 and 200 from width 400.
		var cw = R(F.ChangeWidth, 0, 200, 100);
		var ch = R(F.ChangeHeight, 2, 300, 100);
		var less = R(F.HideIfLess, 1, 50, 100, k => UI("k", k));
		var more = R(F.HideIfMore, 1, 200, 100, k => UI("k", k));
		bool Shown(Component c) => c.transform.Find("k").gameObject.activeInHierarchy;
		// Content width is 30 plus 40 × 0.5 plus one spacing of 5, which is 55. The inactive child
		// c is not counted.
		var sum = R(F.CalcContentWidth, 1, 10, 10, s =>
		{
			s.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 5;
			Size(UI("a", s).transform, 30, 9);
			var b = Rt(UI("b", s).transform);
			(b.sizeDelta, b.localScale) = (new Vector2(40, 9), new Vector3(0.5f, 1, 1));
			UI("c", s, false);
		});
		Host.Frames(2);
		Assert.Equal(150, Rt(ch).sizeDelta.y);
		Assert.True(Shown(less) && Shown(more));
		Assert.Equal(55, Rt(sum).sizeDelta.x);
		Size(cw, 200, 50);
		Size(ch, 400, 150);
		Size(less, 100, 20);
		Size(more, 20, 100);
		Host.Frame();
		Assert.Equal(100, Rt(cw).sizeDelta.x);
		Assert.Equal(200, Rt(ch).sizeDelta.y);
		// HideIfLess shows its child at 50×100 and hides it at 100×20. HideIfMore shows its child
		// at 200×100 and hides it at 20×100.
		Assert.False(Shown(less) || Shown(more));
		Size(less, 50, 100); Host.Frame();
		Assert.True(Shown(less));
	}

	[Fact]
	public void MenuCarRespawnNotOnQuit()
	{
		Host.Prefab("Cars/2", () => UI<CarManager>("car").gameObject);
		PlayerPrefs.SetInt("Selected_Car_ID", 2);
		var old = UI("old");
		var gm = In<GameManager>(g => g.Current_Shown_Car = old);
		var scr = In<UiCarSelect>().gameObject;
		Host.Frame();
		// Disabling the car select screen destroys the shown car and makes a Cars/2 clone the
		// current one. After OnApplicationQuit, disabling it again spawns nothing.
		scr.SetActive(false);
		Host.Frame();
		var car = gm.Current_Shown_Car;
		Assert.False(old);
		Assert.Equal("car(Clone)", car.name);
		scr.SetActive(true);
		Host.Send("OnApplicationQuit");
		scr.SetActive(false);
		Assert.Same(car, gm.Current_Shown_Car);
	}

	[Fact]
	public void DontDestroyKept()
	{
		// The Dont_Destroy object survives loading scene B, and the plain object does not.
		Host.Scene("A", () => { UI<Dont_Destroy>("keep"); UI("gone"); });
		Host.Scene("B", () => { });
		SceneManager.LoadScene("A");
		var (k, g) = (GameObject.Find("keep"), GameObject.Find("gone"));
		SceneManager.LoadScene("B");
		Assert.True(k);
		Assert.False(g);
	}
}
