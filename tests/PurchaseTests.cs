/*
 * Tests build the shop scene with or without an IAP object, call IAPHandler.Purchase and its
 * listener callbacks, and check the output text, the log and the RemoveAds pref. A purchase only
 * succeeds after markPaid has registered the product; before that it ends in onFailure and
 * RemoveAds stays 0.
 */
using Sdkbox;
using UnityEngine;
using Xunit;

// IAPHandler with the Sdkbox IAP stand-in in the example's shop scene.
public class PurchaseTests : EngineTest
{
    [Fact]
    public void PurchaseGoesUnpaidUnlessTheTestPaysForIt()
    {
        // true puts an IAP object in the scene, so the handler finds it during the step.
        var handler = Scenes.Shop(true);
        Engine.Step();
        handler.Purchase("remove_ads");
        Assert.Equal("Purchased Click", handler.output.text);
        Assert.Contains("IAPScript.onFailure", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        // markPaid registers remove_ads as paid, so the next Purchase call succeeds and sets
        // RemoveAds to 1.
        UnityEngine.Object.FindObjectOfType<IAP>().markPaid(new Product { id = "remove_ads", name = "remove_ads", price = "$0.99" });
        handler.Purchase("remove_ads");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal("Purchased successfull by id remove_ads", handler.output.text);
    }

    [Fact]
    public void WithoutAnIAPObjectPurchaseDoesNothing()
    {
        // Without an IAP object, startup logs the lookup failure, and a later Purchase neither
        // writes output nor logs anything about purchasing.
        var handler = Scenes.Shop(false);
        Engine.Step();
        Assert.Contains("Failed to find IAP instance", Log);
        handler.Purchase("remove_ads");
        Assert.Equal("", handler.output.text);
        Assert.DoesNotContain("About to purchase", Log);
    }

    [Fact]
    public void ListenerCallbacksLogWhatTheyGet()
    {
        var handler = Scenes.Shop(true);
        var coins = new Product { id = "coins", name = "Coins", price = "$1.99" };
        // The callbacks are called directly without Engine.Step, and each one only writes a log
        // line built from its argument.
        handler.onInitialized(true);
        handler.onCanceled(coins);
        handler.onRestored(coins);
        handler.onProductRequestSuccess(new[] { coins });
        handler.onProductRequestFailure("no store");
        handler.onRestoreComplete("restored");
        foreach (var line in new[] { "onInitialized True", "onCanceled product: Coins", "onRestored: Coins", "Product: Coins price: $1.99",
            "onProductRequestFailure: no store", "onRestoreComplete: restored" })
            Assert.Contains(line, Log);
    }
}
