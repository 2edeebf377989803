/*
 * Tests drive StoreManager through its public button handlers and check the visible widgets and
 * the PlayerPrefs values they write. Each test sets any PlayerPrefs it needs and then calls
 * Engine.Step so that startup code reads them. Values changed after that step are still seen by
 * later handler calls, as the buying test shows. ShowsCar is the shared check: exactly one of the
 * three car objects is active, and the speed slider and price text match it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// StoreManager in the example's Garage scene, with 5000 cash and the first car owned.
public class GarageTests : EngineTest
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own freshly built
    /// Garage scene through this field.
    /// </summary>
    readonly StoreManager store;

    public GarageTests()
    {
        store = Scenes.Garage();
    }

    void ShowsCar(int index, float speed, string price)
    {
        // Range(0, 3) yields 0, 1 and 2, and Where keeps the active ones. Comparing the result
        // with a one-element array checks both which car is shown and that no other car is; for
        // example, index 1 must produce exactly {1}.
        Assert.Equal(new[] { index }, Enumerable.Range(0, 3).Where(i => store.ItemSwipe[i].activeSelf));
        Assert.Equal(speed, store.Speed.value);
        Assert.Equal(price, store.PriceText.text);
    }

    [Fact]
    public void BrowsingShowsOneCarWithItsValuesAndStaysInRange()
    {
        // Marking car 2 as owned is why the last car later shows select_button rather than
        // buy_button.
        PlayerPrefs.SetInt("BuyOpponent_2", 1);
        Engine.Step();
        ShowsCar(0, 0.4f, "0");
        Assert.Equal(0.5f, store.Brake.value);
        Assert.Equal(0.3f, store.Suspension.value);
        Assert.Equal("5000", store.totalCashText.text);
        Assert.True(store.selected_button.activeSelf && store.next_button.activeSelf);
        Assert.False(store.prev_button.activeSelf);
        store.BtnController("Next");
        Assert.True(store.BtnClickSound.isPlaying);
        ShowsCar(1, 0.6f, "3000");
        Assert.Equal(3000, store.ItemPrice);
        Assert.True(store.buy_button.activeSelf && store.prev_button.activeSelf);
        Assert.False(store.select_button.activeSelf || store.selected_button.activeSelf);
        // The second Next leaves the store on car 2, so browsing stops at the last car and
        // next_button hides there.
        store.BtnController("Next");
        store.BtnController("Next");
        ShowsCar(2, 0.9f, "8000");
        Assert.True(store.select_button.activeSelf);
        Assert.False(store.buy_button.activeSelf || store.next_button.activeSelf);
        // Three Previous steps from car 2 stop at car 0, so browsing is clamped at the low end
        // too.
        store.BtnController("Previous");
        store.BtnController("Previous");
        store.BtnController("Previous");
        ShowsCar(0, 0.4f, "0");
        Assert.False(store.prev_button.activeSelf);
    }

    [Fact]
    public void BuyingNeedsTheCashAndAConfirmation()
    {
        // 2999 is one short of car 1's 3000 price, so Buy opens the not-enough-cash message
        // instead of the confirmation.
        PlayerPrefs.SetInt("Cash", 2999);
        Engine.Step();
        store.BtnController("Next");
        store.BtnController("Buy");
        Assert.True(store.NECMessage.activeSelf);
        Assert.False(store.ConfirmBuy.activeSelf);
        // Yes with no confirmation open leaves the cash untouched.
        store.YNButton("Yes");
        Assert.Equal(2999, PlayerPrefs.GetInt("Cash"));
        store.OKButton();
        Assert.False(store.NECMessage.activeSelf);
        // An exact 3000 is enough, so the price check allows cash equal to the price.
        PlayerPrefs.SetInt("Cash", 3000);
        store.BtnController("Buy");
        Assert.True(store.ConfirmBuy.activeSelf);
        store.YNButton("No");
        Assert.False(store.ConfirmBuy.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BuyOpponent_1"));
        store.BtnController("Buy");
        store.YNButton("Yes");
        // 3000 - 3000 leaves 0, and both the saved cash and the label show it.
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("0", store.totalCashText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("BuyOpponent_1"));
        Assert.True(store.select_button.activeSelf);
        Assert.False(store.buy_button.activeSelf || store.ConfirmBuy.activeSelf);
    }

    [Fact]
    public void EquipSavesOnlyAnOwnedCar()
    {
        Engine.Step();
        store.BtnController("Next");
        // Car 1 is not owned yet, so Equipe must leave EquipedCar at 0.
        store.BtnController("Equipe");
        Assert.Equal(0, PlayerPrefs.GetInt("EquipedCar"));
        Assert.True(store.selected_button.activeSelf);
        Assert.False(store.buy_button.activeSelf);
        PlayerPrefs.SetInt("BuyOpponent_1", 1);
        store.BtnController("Equipe");
        Assert.Equal(1, PlayerPrefs.GetInt("EquipedCar"));
    }

    [Fact]
    public void RewardedVideoPaysOnceThenFallsBackToAdMobThenSorry()
    {
        Engine.Step();
        // The starting 5000 plus this reward gives the 6000 checked next, so one reward adds 1000.
        store.WatchVideo();
        store.adReward();
        Assert.Equal(6000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("6000", store.totalCashText.text);
        // A second request goes to the fallback video and a third opens SorryMenu; neither pays,
        // and the cash stays at 6000.
        store.WatchVideo();
        Assert.Equal(1, Count("AdMob rewarded video shown"));
        Assert.False(store.SorryMenu.activeSelf);
        store.WatchVideo();
        Assert.True(store.SorryMenu.activeSelf);
        store.SorryCloseButton();
        Assert.False(store.SorryMenu.activeSelf);
        Assert.Equal(6000, PlayerPrefs.GetInt("Cash"));
    }
}
