/*
 * Tests the garage, where the player browses cars, changes colours and continues to track
 * selection. MenuPopUp reads the shared popup's message key and holds the steps that reach the
 * garage with the tutorial declined. The private helpers read the current car's specs label, a
 * mesh's texture name and the padlock. Together they cover locked, hidden and bundle-only cars,
 * and what is stored in PlayerPrefs when the player continues or goes back.
 */
using UnityEngine;
using Xunit;

/// <summary>The shared popup's body text while it is up, else empty.</summary>
static class MenuPopUp
{
	public static string Text()
	{
		PopUpManager popUp = PopUpManager.GetInstance();
		// The message is the state name of the toggle on the popup's UI_TEXTS child, a key such as
		// "LearnToPlay" or "EraseOpt", and not the displayed words.
		return popUp.IsPopupVisible() ? GameUtil.FindChildByName(popUp.gameObject, "UI_TEXTS").GetComponent<UIStateToggleBtn>().StateName : "";
	}

	// From the main menu's career button to the garage, the first-visit tutorial offer declined.
	public static readonly string[] ToGarage = { "wait 8", "tap UI_BUTTON_CAREER", "wait 2", "tap BUTTON_NO", "wait 0.1" };
}

public class CarSelectionTests
{
	/// <summary>
	/// The specs toggle's state name tells which car is shown, for example
	/// "SelectVehicle_CAR03-STI_specs".
	/// </summary>
	static string Spec()
	{
		return Game.Find<UIStateToggleBtn>("CAR_SPECS").StateName;
	}

	/// <summary>
	/// Gives the name of the mesh's main texture, or null once the texture has been cleared, which
	/// the leaving test checks.
	/// </summary>
	static string Paint(string car)
	{
		Texture t = Game.Find<Renderer>(car).material.mainTexture;
		return t == null ? null : t.name;
	}

	static bool PadlockShown()
	{
		return !Game.Find<UIButton>("UI_PADLOCK").IsHidden();
	}

	[Fact]
	public void FirstVisitOffersTheTutorialThenColourAndContinueSaveTheCarForTrackSelection()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_CAREER", "wait 2");
			Assert.Equal("car_selection", Application.loadedLevelName);
			// The tutorial offer appears only on the first visit; later visits show no popup.
			Assert.Equal("LearnToPlay", MenuPopUp.Text());
			game.Do("tap BUTTON_NO", "wait 0.1");
			// Declining stores 0, which is why later visits skip the offer.
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SHOW_TUTORIAL));
			Assert.Equal("", MenuPopUp.Text());
			Assert.True(Game.Find("silvia_mesh").active);
			Assert.False(Game.Find("supra_mesh").active);
			Assert.Equal("SelectVehicle_CAR01-SILVIA_specs", Spec());
			Assert.False(PadlockShown());
			Assert.Equal("car_color_00", Paint("silvia_mesh"));
			game.Do("tap UI_BUTTON_CHANGE_COLOUR", "wait 0.1");
			// Each colour tap moves the car to the next texture, here 00 to 01.
			Assert.Equal("car_color_01", Paint("silvia_mesh"));
			game.Do("tap UI_BUTTON_RIGHTARROW", "wait 1");
			Assert.Equal("track_selection", Application.loadedLevelName);
			// Continuing stores car index 0, colour 1, the car's name and the texture's resource
			// path.
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_CAR));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR));
			Assert.Equal("silvia", PlayerPrefs.GetString(CONST.KEY_CAR_NAME));
			Assert.Equal("Textures/Car/car_textures_512/silvia/car_color_01", PlayerPrefs.GetString(CONST.KEY_CAR_COLOR));
			// 160 is car 0's torque in CONST.InitCarProperty, so continuing has also loaded the
			// chosen car's handling values.
			Assert.Equal(160, CONST.MAX_TORQUE);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void BrowsingSkipsHiddenCarsAndLockedCarsShowThePadlockTheirMessageOrTheShopOffer()
	{
		using (Game game = new Game())
		{
			game.Do(MenuPopUp.ToGarage);
			game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.Equal("SelectVehicle_CAR02-GTO_specs", Spec());
			Assert.True(PadlockShown());
			// A locked car wears the "locked" texture instead of a paint colour.
			Assert.Equal("locked", Paint("pontiacgto_mesh"));
			Assert.False(Game.Find("silvia_mesh").active);
			game.Do("tap UI_BUTTON_CHANGE_COLOUR", "wait 0.1");
			// On a locked car the colour button shows the car's locked message, with no Yes to act
			// on.
			Assert.Equal("LockedCar02", MenuPopUp.Text());
			Assert.True(Game.Find<UIButton>("BUTTON_YES").IsHidden());
			// Continuing on a locked car gives the same message and stays in the garage.
			game.Do("tap BUTTON_CLOSE", "wait 0.1", "tap UI_BUTTON_RIGHTARROW", "wait 0.1");
			Assert.Equal("LockedCar02", MenuPopUp.Text());
			Assert.Equal("locked", Paint("pontiacgto_mesh"));
			game.Do("tap BUTTON_CLOSE", "wait 0.1");
			Assert.Equal("", MenuPopUp.Text());
			Assert.Equal("car_selection", Application.loadedLevelName);

			// Cars 4 to 7 are hidden in the lite game, both ways.
			game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.Equal("SelectVehicle_CAR08-RX7_specs", Spec());
			Assert.True(PadlockShown());
			Assert.Equal("car_color_00", Paint("mazda_mesh"));
			game.Do("tap UI_BUTTON_RIGHTARROW", "wait 0.1");
			// A bundle car offers the shop instead: the popup has a Yes.
			Assert.Equal("CarsBundle1Info", MenuPopUp.Text());
			Assert.False(Game.Find<UIButton>("BUTTON_YES").IsHidden());
			game.Do("tap BUTTON_NO", "wait 0.1", "tap UI_BUTTON_MAIN_LEFTARROW", "wait 0.1");
			// From the RX7 the left arrow also skips the hidden cars and lands on the STI.
			Assert.Equal("SelectVehicle_CAR03-STI_specs", Spec());
			game.Do("tap UI_BUTTON_MAIN_LEFTARROW", "wait 0.1", "tap UI_BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.Equal("SelectVehicle_CAR01-SILVIA_specs", Spec());
			Assert.False(PadlockShown());

			// Going left from the first car wraps round to the last, the Porsche.
			game.Do("tap UI_BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.Equal("SelectVehicle_CAR11-PORSCHE_specs", Spec());
			// Once the full game shows them, each car shows its own specs.
			UnlockManager.GetInstance().purchaseSucceededEvent(CONST.BUNDEL3, "");
			for (int i = 0; i < 5; i++)
			{
				game.Do("tap UI_BUTTON_MAIN_LEFTARROW", "wait 0.1");
			}
			// Five steps left from the Porsche, the last car in the list, land on the mustang. In
			// the list the mustang comes before the 350z, although its specs label is numbered 07
			// and the 350z's 06.
			Assert.True(Game.Find("mustang_mesh").active);
			Assert.Equal("SelectVehicle_CAR07-MUSTANG_specs", Spec());
			game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Game.Find("350z_mesh").active);
			Assert.Equal("SelectVehicle_CAR06-350Z_specs", Spec());
			for (int i = 0; i < 4; i++)
			{
				game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			}
			// Four steps right from the 350z bring back the Porsche, which belongs to the second
			// bundle.
			game.Do("tap UI_BUTTON_CHANGE_COLOUR", "wait 0.1");
			Assert.Equal("CarsBundle2Info", MenuPopUp.Text());
			// A Yes records bundle id 1 and sets the shop as the current scene. The short wait
			// checks these values just after the tap.
			game.Do("tap BUTTON_YES", "wait 0.04");
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID));
			Assert.Equal(CONST.DMC_SHOP, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void BackRemembersAnOpenCarWithItsColourForTheNextVisit()
	{
		using (Game game = new Game())
		{
			game.Do("wait 1");
			// As a won race does, car 3 opens at the normal difficulty.
			UnlockManager.GetInstance().UnlockItem(UnlockKey.Unlock_Car3, 1);
			game.Do(MenuPopUp.ToGarage);
			// Two steps right from the Silvia reach the STI, car index 2, now open at the normal
			// difficulty.
			game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.False(PadlockShown());
			// Two colour taps select colour 02, and the back arrow then returns to the main menu.
			game.Do("tap UI_BUTTON_CHANGE_COLOUR", "wait 0.1", "tap UI_BUTTON_CHANGE_COLOUR", "wait 0.1", "tap UI_BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_CAR));
			// For an open car, the colour is kept under the colour key with the car index
			// appended.
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + "2"));
			game.Do("wait 2", "tap UI_BUTTON_CAREER", "wait 2");
			// The tutorial was declined, so this visit opens with no popup.
			Assert.Equal("", MenuPopUp.Text());
			Assert.Equal("SelectVehicle_CAR03-STI_specs", Spec());
			Assert.Equal("car_color_02", Paint("impreza_mesh"));
			// At easy, where car 3 is locked, the garage opens on car 1, which goes on.
			game.Do("tap UI_BUTTON_LEFTARROW", "wait 1");
			// Difficulty 0 is easy, where the Unlock_Car3 unlock made above does not apply.
			PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
			game.Do("wait 2", "tap UI_BUTTON_CAREER", "wait 2");
			Assert.Equal("SelectVehicle_CAR01-SILVIA_specs", Spec());
			game.Do("tap UI_BUTTON_RIGHTARROW", "wait 1");
			Assert.Equal("track_selection", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void LeavingClearsEveryCarsTextureAndForgetsALockedCar()
	{
		using (Game game = new Game())
		{
			game.Do(MenuPopUp.ToGarage);
			game.Do("tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap UI_BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			// The mesh names in browsing order; the Silvia and the GTO were shown on the way, so
			// they have textures.
			string[] cars = { "silvia_mesh", "pontiacgto_mesh", "impreza_mesh", "supra_mesh", "skyline_mesh", "mustang_mesh", "350z_mesh", "mazda_mesh", "corolla_mesh", "sky_mesh", "porsche_mesh" };
			Renderer[] renderers = System.Array.ConvertAll(cars, car => Game.Find<Renderer>(car));
			Assert.NotNull(renderers[0].material.mainTexture);
			Assert.NotNull(renderers[1].material.mainTexture);
			// The clean-up is due 0.4 s after the tap, while the loading screen is up.
			game.Do("tap UI_BUTTON_LEFTARROW", "wait 0.45");
			// 0.45 s is past the clean-up but still inside the scene change, so the garage is
			// still the loaded level.
			Assert.Equal("car_selection", Application.loadedLevelName);
			foreach (Renderer car in renderers)
			{
				Assert.Null(car.material.mainTexture);
			}
			// The player left while a locked car (the STI) was shown, so the stored selection goes
			// back to car 0 rather than that car.
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_CAR));
			Assert.Equal("", game.Errors);
		}
	}
}
