using System;
using System.Linq;
using UnityEngine.UI;
/*
  The IAPListener is used by the IAP object and can be use to handle in app purchase events
  from the native side of the plugin.
*/

public class IAPHandler : UnityEngine.MonoBehaviour
{
    Sdkbox.IAP _iap;
    public UnityEngine.UI.Text output;
    //Fetch a reference to our IAP Object
    void Start()
    {
        // This returns null when no active Sdkbox.IAP object exists in the scene.
        _iap = UnityEngine.Object.FindObjectOfType<Sdkbox.IAP>();
        if (_iap == null)
        {
            UnityEngine.Debug.Log("Failed to find IAP instance");
        }
    }

    void Update()
    {

    }
    /*
    	Called by the Unity UI.  Button event.  Initiates an IAP
    */
    public void Purchase(string item)
    {
        // When Start found no IAP instance, a click does nothing and the text stays unchanged.
        if (_iap != null)
        {
            // output must be assigned in the inspector, or this line throws.
            output.text = "Purchased Click";

            UnityEngine.Debug.Log("About to purchase " + item);
            // The outcome arrives later through onSuccess, onFailure or onCanceled, not from this
            // call.
            _iap.purchase(item);
        }
    }
    //Begin IAPListener interface requird methods
    /*
    	onInitialized is called when the IAP plugin has been fully configured and initialized
    */
    public void onInitialized(bool status)
    {
        UnityEngine.Debug.Log("IAPScript.onInitialized " + status.ToString());
    }
    /*
    	onSuccess is called when an IAP purchase completes successfully
    */
    public void onSuccess(Sdkbox.Product product)
    {
        // Only the "remove_ads" product id stores a lasting flag; every other successful purchase
        // is shown and logged but nothing is saved.
        if (product.id == "remove_ads")
        {
            // The "RemoveAds" key is set to 1 and never cleared here. Restored purchases go
            // through onRestored, which only logs.
            UnityEngine.PlayerPrefs.SetInt("RemoveAds", 1);

        }
        output.text = "Purchased successfull by id " + product.id;
        UnityEngine.Debug.Log("IAPScript.onSuccess: " + product.name);
    }
    /*
    	onFailure is called when an IAP purchase fails
    */
    public void onFailure(Sdkbox.Product product, string message)
    {
        UnityEngine.Debug.Log("IAPScript.onFailure " + message);
    }
    /*
    	onCanceled is called when an IAP purchase is cancelled.  This could be because the user
    	hit the back button or the operating system canceled the purchase for some other reason.
    */
    public void onCanceled(Sdkbox.Product product)
    {
        UnityEngine.Debug.Log("IAPScript.onCanceled product: " + product.name);
    }
    /*
    	called when a previous IAP has been restored.  This can happen when a user reinstalls
    	your app and goes into the game store.  iOS will restore the purchase without the user
    	having to pay for the IAP again.  On Android, call the IAPs restore method to get the same effect.
    */
    public void onRestored(Sdkbox.Product product)
    {
        UnityEngine.Debug.Log("IAPScript.onRestored: " + product.name);
    }
    /*
    	Product requests let you fetch iap pricing information and let you know which iaps are valid
    	In this case the results are only logged
    */
    public void onProductRequestSuccess(Sdkbox.Product[] products)
    {
        // An empty array logs nothing.
        foreach (Sdkbox.Product item in products)
        {
            UnityEngine.Debug.Log("Product: " + item.name + " price: " + item.price);
        }
    }
    /*
    	Product requests let you fetch iap pricing information and let you know which iaps are valid
    	In this case the failure is only logged
    */
    public void onProductRequestFailure(string message)
    {
        UnityEngine.Debug.Log("IAPScript.onProductRequestFailure: " + message);
    }
    /*
    	Called by IAP after a user hits the restore IAPs button.  If you want your user to be able
    	to restore their purchases hook your forms Restore button to this method.
    */
    public void onRestoreComplete(string message)
    {
        UnityEngine.Debug.Log("IAPScript.onRestoreComplete: " + message);
    }
    //end IAPListener interface methods
}
