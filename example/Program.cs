/*
 * Main clears the engine's static state and save, then hands the arguments to one of three
 * drivers. Each driver builds its scene through Scenes, advances it with Engine.Step, feeds
 * actions through Press, and prints what Shown reports along with values read back from
 * PlayerPrefs and the scene's UI objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for one scene. It builds the scene, runs it frame by frame,
/// delivers the player's input and prints what the screen shows.
///   gameplay MODE LEVEL [ACTION...]    garage [ACTION...]    iap [ITEM]
/// An ACTION is a button press, NAME or NAME:VALUE, that reaches the scene's handler of that name;
/// Escape is a key press. In gameplay the actions come first, half a second apart, then the player
/// drives through the checkpoints into the parking spot.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Reset();
        switch (args.FirstOrDefault())
        {
            case "gameplay" when args.Length >= 3:
                GamePlay(args[1], int.Parse(args[2]), args.Skip(3).ToArray());
                break;
            case "garage":
                Garage(args.Length > 1 ? args.Skip(1).ToArray()
                    : new[] { "BtnController:Next", "BtnController:Buy", "YNButton:Yes", "BtnController:Equipe", "WatchVideo" });
                break;
            case "iap":
                var handler = Scenes.Shop(true);
                // The first Step wakes and starts every behaviour in the scene, so the handler has
                // run Awake, OnEnable and Start before the purchase message reaches it.
                Engine.Step();
                Press("Purchase:" + (args.Length > 1 ? args[1] : "remove_ads"), handler.gameObject);
                Console.WriteLine("output: " + handler.output.text + "; RemoveAds " + PlayerPrefs.GetInt("RemoveAds"));
                break;
            default:
                Console.WriteLine("usage: gameplay Easy|Medium|Hard LEVEL [ACTION...] | garage [ACTION...] | iap [ITEM]");
                break;
        }
    }

    /// <summary>
    /// Escape becomes a key press that is down only during the next Step. Anything else is split at
    /// its first colon into a method name and an optional value, which are sent to every handler;
    /// handlers without that method are skipped silently.
    /// </summary>
    static void Press(string action, params GameObject[] handlers)
    {
        Console.WriteLine("> " + action);
        if (action == "Escape")
        {
            Input.Press(KeyCode.Escape);
            return;
        }
        var parts = action.Split(':', 2);
        // No colon gives null, a number gives an int, and anything else gives the text: "Speed:3"
        // sends 3, and "BtnController:Buy" sends "Buy".
        object value = parts.Length < 2 ? null : int.TryParse(parts[1], out int number) ? number : parts[1];
        foreach (var handler in handlers)
            handler.SendMessage(parts[0], value, SendMessageOptions.DontRequireReceiver);
    }

    static string Shown(params GameObject[] objects)
    {
        return string.Join(", ", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
    }

    static void GamePlay(string mode, int level, string[] actions)
    {
        var game = Scenes.GamePlay(mode, level);
        var ui = GameObject.Find("UI").GetComponent<UIController>();
        var car = GameObject.FindWithTag("Car");
        var panels = new[] { game.HelpPanel, game.GameUi, ui.PausePanel, ui.ExitPanel, ui.Warning, ui.CrashPanel,
            game.MissionFailedPanel, game.MissionCompletePanel, game.RateusPanel, game.GameCompletedPanel, ui.Loading };
        string shown = null;
        // 180 * 50 frames of 0.02 s is three minutes, the longest run.
        int next = 0, passed = 0, end = 180 * 50;
        float driven = 0;
        for (int frame = 0; frame < end; frame++)
        {
            // This fires on frames 24, 49, 74 and so on, one action every 25 frames or half a
            // second, each pressed before that frame's Step.
            if (frame % 25 == 24 && next < actions.Length)
            {
                Press(actions[next++], ui.gameObject, game.gameObject);
            }
            else if (next == actions.Length && !game.HelpPanel.activeSelf && (driven += Time.deltaTime) >= Scenes.LegTime)
            {
                driven = 0;
                if (passed < game.CheckPointCounter)
                {
                    Console.WriteLine("checkpoint " + ++passed + " passed");
                    game.PathCounter(1);
                }
                else if (passed++ == game.CheckPointCounter)
                {
                    Console.WriteLine("the car drives into the parking spot");
                    // Scenes gives each level a Parking object as its only child; sending
                    // OnTriggerEnter with the car's collider stands in for the physics contact.
                    game.Levels[level - 1].GetChild(0).gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
                }
            }
            Engine.Step();
            if (frame % 50 == 0)
                Console.WriteLine("Timer " + game.Timer.text);
            if (Shown(panels) != shown)
                Console.WriteLine($"[{frame * Engine.frameTime:0.00} s] shown: " + (shown = Shown(panels)));
            // A zero timeScale ends the run only after all actions are sent, so one action can
            // pause the game and a later one resume it.
            if (Application.hasQuit || (Time.timeScale == 0 && next == actions.Length))
                break;
            // Once a scene load is asked for, at most 50 more frames run; Math.Min keeps later
            // frames from pushing the end further out.
            if (SceneManager.loadedScene != null)
                end = Math.Min(end, frame + 50);
        }
        Console.WriteLine("Timer " + game.Timer.text);
        Console.WriteLine($"car at {car.transform.position}; position {level - 1} is {game.PlayerPositions[level - 1].position}");
        Console.WriteLine($"Level Completed {PlayerPrefs.GetInt("Level Completed")}, Cash {PlayerPrefs.GetInt("Cash")}");
    }

    static void Garage(string[] actions)
    {
        var store = Scenes.Garage();
        // The loop runs once more than there are actions: the first pass only steps and prints the
        // starting state, and each later pass presses actions[i - 1] first.
        for (int i = 0; i <= actions.Length; i++)
        {
            if (i > 0)
                Press(actions[i - 1], store.gameObject);
            Engine.Step();
            var owned = Enumerable.Range(0, store.ItemSwipe.Length).Where(n => PlayerPrefs.GetInt("BuyOpponent_" + n) == 1);
            Console.WriteLine($"car {Shown(store.ItemSwipe)} (speed {store.Speed.value}, brake {store.Brake.value}, suspension {store.Suspension.value})"
                + $", price {store.PriceText.text}, cash {store.totalCashText.text}; shown: "
                + Shown(store.buy_button, store.select_button, store.selected_button, store.prev_button, store.next_button, store.NECMessage, store.ConfirmBuy, store.SorryMenu)
                + $"; owned {string.Join(",", owned)}, equipped {PlayerPrefs.GetInt("EquipedCar")}");
        }
    }
}
