using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as the editor holds them: objects, names, tags, parents and the values set in the
/// inspector. The example and the tests both build them here; the engine starts them on its first frame.
/// </summary>
public static class Scenes
{
    public const int LevelCount = 10;
    // Seconds the example's player takes to reach each checkpoint, and then the parking spot.
    public const float LegTime = 3;

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The level as the menu leaves it: mode and level chosen, and a save in which that level is the
    /// newest open one, with sound and music on.
    /// </summary>
    public static gameManager GamePlay(string mode, int level)
    {
        gameManager.SelectionMode = mode;
        PlayerPrefs.SetInt("Level Number", level);
        PlayerPrefs.SetInt("Level Completed", level + 1);
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("Music", 1);

        Make<GoogleMobileAdsDemoScript>("Admob");
        var game = Make<gameManager>("GameManager");
        game.BgSounds = game.gameObject.AddComponent<AudioSource>();
        var canvas = Make<soundController>("Canvas").gameObject;
        canvas.AddComponent<AudioSource>();
        var ui = Make<UIController>("UI", canvas);
        ui.gameObject.AddComponent<AudioSource>();
        ui.GamePlayUI = game.GameUi = Make("GamePlayUI", canvas);
        game.Timer = Make<Text>("Timer", ui.GamePlayUI);
        game.gameScorer = Make<Text>("Score", ui.GamePlayUI);
        ui.LevelComplete = game.MissionCompletePanel = Make("LevelComplete", canvas, false);
        ui.LevelFailed = game.MissionFailedPanel = Make("LevelFailed", canvas, false);
        game.GameCompletedPanel = Make("GameCompletedPanel", canvas, false);
        game.RateusPanel = Make("RateusPanel", canvas, false);
        game.HelpPanel = Make("HelpPanel", canvas, false);
        ui.PausePanel = Make("PausePanel", canvas, false);
        ui.ExitPanel = Make("ExitPanel", canvas, false);
        ui.CrashPanel = Make("CrashPanel", canvas, false);
        ui.Warning = Make("Warning", canvas, false);
        ui.Loading = Make<bl_SceneLoader>("Loading", canvas, false).gameObject;
        game.EasyMode = Make("EasyMode", null, false);
        game.MediumMode = Make("MediumMode", null, false);
        game.HardMode = Make("HardMode", null, false);

        // Each level has more checkpoints than the one before it, or as many. Easy and Medium leave
        // time to spare; Hard gives one leg less than the drive takes.
        game.EasyModeCheckPoints = new int[LevelCount];
        game.EasyModeTime = new float[LevelCount];
        game.MediumModeTime = new float[LevelCount];
        game.HardModeTime = new float[LevelCount];
        var levels = Make("Levels");
        levels.tag = "Levels";
        var positions = Make("Positions");
        positions.tag = "Position";
        for (int i = 0; i < LevelCount; i++)
        {
            game.EasyModeCheckPoints[i] = 1 + (i + 1) / 2;
            game.EasyModeTime[i] = 60;
            game.MediumModeTime[i] = 30;
            game.HardModeTime[i] = game.EasyModeCheckPoints[i] * LegTime;
            var spot = Make<Parking>("Parking", Make("Level " + (i + 1), levels, false));
            spot.gameObject.AddComponent<Collider>();
            var position = Make("Position " + i, positions).transform;
            position.position = new Vector3(20 * i, 0, 10 * i);
            position.rotation = Quaternion.Euler(0, 30 * i, 0);
        }
        game.MediumModeCheckPoints = game.HardModeCheckPoints = game.EasyModeCheckPoints;

        var car = Make<Collider>("Car").gameObject;
        car.tag = "Car";
        car.transform.position = new Vector3(0, 0, -50);
        Make<rotation>("Coin");
        return game;
    }

    /// <summary>
    /// The garage with three cars, the cheapest owned from the start, and a save with some cash.
    /// </summary>
    public static StoreManager Garage()
    {
        PlayerPrefs.SetInt("Cash", 5000);
        PlayerPrefs.SetInt("Sound", 1);
        Make<GoogleMobileAdsDemoScript>("Admob");
        var store = Make<StoreManager>("Garage");
        var garage = store.gameObject;
        store.BtnClickSound = garage.AddComponent<AudioSource>();
        store.ItemSwipe = new[] { Make("Hatchback", garage, false), Make("Sedan", garage, false), Make("Sports Car", garage, false) };
        store.SpeedValue = new[] { 0.4f, 0.6f, 0.9f };
        store.BrakeValue = new[] { 0.5f, 0.6f, 0.8f };
        store.SuspensionValue = new[] { 0.3f, 0.7f, 0.6f };
        store.ItemPrices = new[] { 0, 3000, 8000 };
        store.Speed = Make<Slider>("Speed", garage);
        store.Brake = Make<Slider>("Brake", garage);
        store.Suspension = Make<Slider>("Suspension", garage);
        store.PriceText = Make<Text>("Price", garage);
        store.totalCashText = Make<Text>("TotalCash", garage);
        store.buy_button = Make("Buy", garage);
        store.select_button = Make("Select", garage);
        store.selected_button = Make("Selected", garage);
        store.next_button = Make("Next", garage);
        store.prev_button = Make("Previous", garage);
        store.NECMessage = Make("NECMessage", garage, false);
        store.ConfirmBuy = Make("ConfirmBuy", garage, false);
        store.SorryMenu = Make("SorryMenu", garage, false);
        return store;
    }

    /// <summary>
    /// A shop screen: the IAPHandler with its output text and, when asked for, the IAP object whose
    /// listener is wired to it.
    /// </summary>
    public static IAPHandler Shop(bool withIAP)
    {
        var handler = Make<IAPHandler>("IAPHandler");
        handler.output = Make<Text>("Output", handler.gameObject);
        if (withIAP)
        {
            var iap = Make<Sdkbox.IAP>("IAP");
            iap.onSuccess = handler.onSuccess;
            iap.onFailure = handler.onFailure;
        }
        return handler;
    }
}
