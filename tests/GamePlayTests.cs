/*
 * Checks gameManager, Parking and rotation as they behave in the example's GamePlay scene. Start
 * builds the level and runs its first frame. Park sends the parking spot's trigger messages
 * directly with the car's collider, standing in for physics. Complete drives a level to its end
 * from a chosen save. Expected numbers follow from Scenes, such as 1 + level / 2 checkpoints.
 */
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The level's gameManager, Parking and rotation in the example's GamePlay scene.
public class GamePlayTests : EngineTest
{
    gameManager game;

    void Start(string mode, int level)
    {
        game = Scenes.GamePlay(mode, level);
        Engine.Step();
    }

    void Park(string message = "OnTriggerEnter")
    {
        var spot = game.Levels[PlayerPrefs.GetInt("Level Number") - 1].GetChild(0).gameObject;
        spot.SendMessage(message, GameObject.FindWithTag("Car").GetComponent<Collider>());
    }

    [Fact]
    public void LevelStartShowsTheModeAndLevelAndPlacesTheCar()
    {
        Start("Medium", 3);
        Assert.True(game.MediumMode.activeSelf);
        Assert.False(game.EasyMode.activeSelf || game.HardMode.activeSelf || game.HelpPanel.activeSelf);
        // Level 3 has 1 + 3 / 2 = 2 checkpoints.
        Assert.Equal(game.MediumModeCheckPoints[2], game.CheckPointCounter);
        // Medium gives every level 30 s; one frame in, 30 - 0.02 = 29.98 s remain, compared to
        // three decimals.
        Assert.Equal(game.MediumModeTime[2] - Time.deltaTime, game.gameTime, 3);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => game.Levels[i].gameObject.activeSelf));
        var car = GameObject.FindWithTag("Car").transform;
        Assert.Equal(game.PlayerPositions[2].position, car.position);
        Assert.Equal(game.PlayerPositions[2].rotation, car.rotation);
        Assert.True(game.BgSounds.isPlaying);
    }

    [Fact]
    public void LevelOneHoldsPlayWhileTheHelpPanelShows()
    {
        // The scene is built but not stepped, so Music can be set to 0 before any behaviour
        // starts.
        game = Scenes.GamePlay("Easy", 1);
        PlayerPrefs.SetInt("Music", 0);
        // After 380 frames the help panel still shows, the countdown has not moved and the level
        // is hidden; 10 frames later play has begun, with no background music.
        Engine.Run(7.6f);
        Assert.True(game.HelpPanel.activeSelf);
        Assert.Equal(game.EasyModeTime[0], game.gameTime);
        Assert.False(game.Levels[0].gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(game.HelpPanel.activeSelf);
        Assert.True(game.Levels[0].gameObject.activeSelf);
        Assert.True(game.gameTime < game.EasyModeTime[0]);
        Assert.Equal(game.PlayerPositions[0].position, GameObject.FindWithTag("Car").transform.position);
        Assert.False(game.BgSounds.isPlaying);
    }

    [Fact]
    public void CountdownRunningOutFailsTheMission()
    {
        // HardModeTime for level 2 is 2 * 3 = 6 s; one frame plus 75 more leaves about 4.48 s,
        // which the timer shows as 00:04:dd.
        Start("Hard", 2);
        Engine.Run(1.5f);
        Assert.Matches(@"^00:04:\d\d$", game.Timer.text);
        Engine.Run(5);
        Assert.Equal("00:00:00", game.Timer.text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.MissionFailedPanel.activeSelf);
        Assert.False(game.GameUi.activeSelf);
        Assert.Contains("Unity Ads video shown", Log);
        float gameTime = game.gameTime;
        // With timeScale 0, Time.deltaTime is 0, so a further second leaves gameTime unchanged.
        Engine.Run(1);
        Assert.Equal(gameTime, game.gameTime);
    }

    [Fact]
    public void ParkingAfterEveryCheckpointCompletesTheMissionOnce()
    {
        // Easy level 2 has two checkpoints. Parking after only the first does not complete the
        // mission, and neither does passing the second with the car out of the spot; only entering
        // after both does.
        Start("Easy", 2);
        game.PathCounter(1);
        Park();
        Engine.Step();
        Assert.False(game.isMissionCompleted);
        Park("OnTriggerExit");
        game.PathCounter(1);
        Engine.Step();
        Assert.False(game.isMissionCompleted);
        Park();
        Engine.Step();
        Assert.True(game.isMissionCompleted);
        // The completed panel is expected within a second with time still running, and timeScale 0
        // three seconds later; Level Completed rises from the 3 Scenes saved to 4, logged once.
        Assert.False(game.MissionCompletePanel.activeSelf);
        Engine.Run(1);
        Assert.True(game.MissionCompletePanel.activeSelf);
        Assert.False(game.GameUi.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(3);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("Level Completed"));
        Assert.Equal(1, Count("Level Completed =="));
    }

    // Completes a level from a save whose newest open level is given, and whether the player rated.
    gameManager Complete(int level, int newest, int rate = 0)
    {
        // EngineTest resets only in its constructor, and this helper runs several times in one
        // test.
        Engine.Reset();
        Start("Easy", level);
        PlayerPrefs.SetInt("Level Completed", newest);
        PlayerPrefs.SetInt("Rate", rate);
        game.PathCounter(game.CheckPointCounter);
        Park();
        Engine.Step();
        return game;
    }

    [Fact]
    public void CompletionRaisesProgressAsksForRatingAndEndsTheGameByTheRules()
    {
        // Level 4 with newest 5 and no rating asks for one and raises newest to 6. With a rating
        // given, at level 2, or at level 5 with newest 8 (which stays 8), no rating panel shows.
        // Of levels 8 and 9, only 9 shows the game-completed panel.
        Assert.True(Complete(4, 5).RateusPanel.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("Level Completed"));
        Assert.False(Complete(4, 5, rate: 1).RateusPanel.activeSelf);
        Assert.False(Complete(2, 3).RateusPanel.activeSelf);
        Assert.False(Complete(5, 8).RateusPanel.activeSelf);
        Assert.Equal(8, PlayerPrefs.GetInt("Level Completed"));
        Assert.False(Complete(8, 9).GameCompletedPanel.activeSelf);
        Assert.True(Complete(9, 10).GameCompletedPanel.activeSelf);
    }

    [Fact]
    public void ScoreAddsToCashAndShows()
    {
        Start("Easy", 2);
        PlayerPrefs.SetInt("Cash", 100);
        // The score adds up to 70, and each call also adds its points to Cash: 100 + 50 + 20 =
        // 170.
        game.CalculateScore(50);
        game.CalculateScore(20);
        Assert.Equal(70, game.gameScore);
        Assert.Equal(100 + 50 + 20, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("70", game.gameScorer.text);
    }

    [Fact]
    public void RateUsButtons()
    {
        Start("Easy", 4);
        game.RateusPanel.SetActive(true);
        game.Later();
        Assert.False(game.RateusPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        game.RateNow();
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        PlayerPrefs.SetInt("Rate", 0);
        game.RateusPanel.SetActive(true);
        game.Rate_Never();
        Assert.False(game.RateusPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
    }

    [Fact]
    public void AwakeLoadsTheAdsThatMissionEndsShowInTurn()
    {
        game = Scenes.GamePlay("Easy", 2);
        // With UI inactive, Engine never wakes or starts its UIController.
        GameObject.Find("UI").SetActive(false);
        Engine.Step();
        Assert.True(Advertisement.IsReady() && HZInterstitialAd.IsAvailable() && HZVideoAd.IsAvailable());
        // Each failure is expected to show one ad, and a shown AdSlot is used up: first the Unity
        // Ads video, then the AdMob interstitial, then, with the Admob object inactive, the Heyzap
        // interstitial.
        game.gameObject.SendMessage("MissionFailed");
        Assert.Equal(1, Count("Unity Ads video shown"));
        game.gameObject.SendMessage("MissionFailed");
        Assert.Equal(1, Count("AdMob interstitial shown"));
        GameObject.Find("Admob").SetActive(false);
        game.gameObject.SendMessage("MissionFailed");
        Assert.Equal(1, Count("Heyzap interstitial shown"));
    }

    [Fact]
    public void ParkingSpotTellsWhetherTheCarStandsInIt()
    {
        Start("Easy", 2);
        Assert.False(Parking.isComplete);
        Park();
        Assert.True(Parking.isComplete);
        Park("OnTriggerExit");
        Assert.False(Parking.isComplete);
        var cone = new GameObject("Cone").AddComponent<Collider>();
        game.Levels[1].GetChild(0).gameObject.SendMessage("OnTriggerEnter", cone);
        Assert.False(Parking.isComplete);
        Park();
        // Turning the level off and on re-enables its active children, which runs Parking.OnEnable
        // and clears isComplete.
        game.Levels[1].gameObject.SetActive(false);
        game.Levels[1].gameObject.SetActive(true);
        Assert.False(Parking.isComplete);
    }

    [Fact]
    public void RotationTurnsFortyDegreesASecondInScaledTime()
    {
        Start("Easy", 2);
        var coin = GameObject.Find("Coin").transform;
        float start = coin.rotation.eulerAngles.y;
        Engine.Run(1);
        Assert.Equal(start + 40, coin.rotation.eulerAngles.y, 1);
        Time.timeScale = 0.5f;
        // At half speed the scaled second gives 20 degrees, so the total is 60.
        Engine.Run(1);
        Assert.Equal(start + 60, coin.rotation.eulerAngles.y, 1);
    }
}
