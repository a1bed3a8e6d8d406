/*
 * Builds the menu scene's objects and hands them to its components by assigning their fields:
 * MainMenu gets the panels and popups, LevelsHUDController the 30 level buttons, GarageController
 * the nine showcase bikes and the garage controls, and DisplayCurrency the coin labels. It runs
 * from Host.Switch while Awake is held back, so every field is set before any component's Awake or
 * Start reads it. Moving between screens is plain activation: Play, a level button and the Back
 * buttons hide one panel and show the next.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Scene 0: main menu, level picker, garage with its showroom, settings and popups.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // Services is a root of its own; the PurchaseManager added here sets PurchaseManager.Agent
        // in its Awake, and the Buy button below reads that.
        GameObject services = Obj(null, "Services");
        services.AddComponent<AdManager>();
        services.AddComponent<GameServicesManager>();
        services.AddComponent<PurchaseManager>();

        Transform canvas = Obj(null, "Canvas").transform;
        MainMenu menu = canvas.gameObject.AddComponent<MainMenu>();
        DisplayCurrency currency = canvas.gameObject.AddComponent<DisplayCurrency>();
        GameObject main = menu.MainMenuGUI = Obj(canvas, "MainMenu");
        // Only MainMenu starts active; the level picker, garage and settings start hidden.
        GameObject levels = menu.LevelsGUI = Obj(canvas, "Levels", active: false);
        GameObject garage = Obj(canvas, "Garage", active: false);
        GameObject settings = Obj(canvas, "Settings", active: false);

        Btn(main.transform, "Play", Open(levels, main));
        // Settings opens over the main menu without hiding it, and its Back button only hides the
        // settings panel again.
        Btn(main.transform, "Settings", () => settings.SetActive(true));
        Btn(main.transform, "Leaderboards", menu.OnLeaderboardsShow);
        Btn(main.transform, "Achievements", menu.OnAchievementsShow);
        Btn(main.transform, "Rate", menu.OnRateGame);
        Btn(main.transform, "MoreGames", menu.OnMoreGames);

        menu.ExitPopup = Popup(canvas, "ExitPopup");
        // Build.Popup makes each popup inactive with its own Close button, and extra buttons such
        // as Exit are added as further children.
        Btn(menu.ExitPopup.transform, "Exit", menu.OnExit);
        menu.AdvertisementPopup = Popup(canvas, "AdvertisementPopup");
        menu.WelcomeBonusPopup = Popup(canvas, "WelcomeBonusPopup");
        // Claim grants the bonus and then hides the popup itself, where Close only hides it.
        Btn(menu.WelcomeBonusPopup.transform, "Claim", () =>
        {
            menu.OnWelcomeBonus();
            menu.WelcomeBonusPopup.SetActive(false);
        });
        menu.BuyAllVehiclesPopup = Popup(canvas, "BuyAllVehiclesPopup");
        // PurchaseManager.Agent is read when Buy is clicked, not now, because the new
        // PurchaseManager's Awake runs only after this builder returns.
        Btn(menu.BuyAllVehiclesPopup.transform, "Buy", () => PurchaseManager.Agent.BuyAllMotorbikes());
        menu.BuyAllLevelsPopup = Popup(canvas, "BuyAllLevelsPopup");

        LevelsHUDController picker = levels.AddComponent<LevelsHUDController>();
        // Thirty slots, one per level button; the ride scene's RacePrize also has 30 entries.
        picker.mLevels = new GameObject[30];
        System.Action toGarage = Open(garage, levels);
        for (int i = 0; i < 30; i++)
        {
            // Each pass gets its own copy, so Level1 calls OnNext(0) and Level30 calls OnNext(29);
            // capturing i instead would give every button 30.
            int level = i;
            Button button = Btn(levels.transform, "Level" + (i + 1), () =>
            {
                picker.OnNext(level);
                // The level is passed on first, and only then are the levels hidden and the garage
                // shown.
                toGarage();
            });
            Label(button.transform, "Label", (i + 1).ToString());
            Obj(button.transform, "Lock");
            picker.mLevels[i] = button.gameObject;
        }
        Btn(levels.transform, "Back", Open(main, levels));

        // The showroom is its own root rather than a child of the Canvas, which is why the show
        // command prints Canvas and Showroom separately.
        Transform showroom = Obj(null, "Showroom").transform;
        GarageController shop = showroom.gameObject.AddComponent<GarageController>();
        shop.ShowcaseBikes = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            shop.ShowcaseBikes[i] = Obj(showroom, "Bike" + (i + 1));
            // Nine showcase bikes, as many as the ride scene's player bikes, and each one spins
            // with an mSpeed of 30.
            shop.ShowcaseBikes[i].AddComponent<MotorbikeRotation>().mSpeed = 30;
        }
        // One price per showcase bike, so the length must stay 9: index 0 costs 0 and the ninth
        // bike costs 30000.
        shop.WeaponPrice = new[] { 0, 2000, 5000, 8000, 12000, 15000, 20000, 25000, 30000 };
        Transform g = garage.transform;
        Btn(g, "PreviousBike", shop.PreviousBike);
        Btn(g, "NextBike", shop.NextBike);
        shop.BuyButton = Btn(g, "Buy", shop.PurchaseBike).gameObject;
        shop.NextButton = Btn(g, "Next", shop.OnNext).gameObject;
        shop.CurrencyDisplay = Obj(g, "Price");
        // The price text is a child of the Price object, so hiding CurrencyDisplay hides the text
        // with it.
        shop.WeaponPriceText = Label(shop.CurrencyDisplay.transform, "Text");
        // The button stands for a finished rewarded video.
        shop.WatchVideoToUnlockBike = Btn(g, "WatchVideo", () =>
        {
            // UpdateUI runs after WatchedVideo, so the garage shows the new state in the same
            // click.
            shop.WatchedVideo();
            shop.UpdateUI();
        }).gameObject;
        Label(shop.WatchVideoToUnlockBike.transform, "Text");
        // FreeCoins is a plain object with no Button component.
        shop.WatchVideoToGetFreeCoins = Obj(g, "FreeCoins");
        Transform specs = Obj(g, "Specifications").transform;
        shop.BikeSpecifications = new Image[5];
        // Five Image stats, Stat1 to Stat5; the show command prints their fillAmount.
        for (int i = 0; i < 5; i++)
            shop.BikeSpecifications[i] = Add<Image>(specs, "Stat" + (i + 1));
        Btn(g, "Back", Open(levels, garage));
        // Loading sits under the Canvas rather than the garage, so it is not hidden when the
        // garage panel is.
        shop.LoadingBG = Obj(canvas, "Loading", active: false);
        // Two coin labels, one on the main menu and one in the garage, both handed to
        // DisplayCurrency.
        currency.mCoinsText = new[] { Label(main.transform, "Coins"), Label(g, "Coins") };

        // The menu's settings block includes the Reset button.
        Settings(settings, true);
        Btn(settings.transform, "Back", () => settings.SetActive(false));
    }
}
