using UnityEngine;
using ConsoliDLL;
using UnityEngine.SceneManagement;
using GSSVer3;

/// <summary>
/// Store screen that starts in-app purchases and hides buttons for items already bought. It is
/// passed as the IGSSInAppPurchases callback, so purchase results come back to it.
/// </summary>
public class StoreHandler : MonoBehaviour, IGSSInAppPurchases {
    //! Removeads button
    public GameObject removeAdsButton;
    //! Double time button
    public GameObject doubleTimeButton;
    //! DoubleStamina button
    public GameObject doubleStaminaButton;
    //! double health button
    public GameObject doubleHealthButton;
    //! Double time button on level fail
    public GameObject doubleTimeButtonLevelFail;
    //! double health button on level fail
    public GameObject doubleHealthButtonLevelFail;
    //! Remove ad gameID
    string removeAds = "com.example.herogame.remove_ads";
    //! Doubletime gameID
    string doubleTime = "com.example.herogame.double_time";
    //! DoubleStamina gameID
    string doubleStamina = "com.example.herogame.double_stamina";
    //! Double health gameID
    string doubleHealth = "com.example.herogame.double_health";
    //! Package Name
    string prefix = "com.example.herogame.";

    //! Called when the item is activated
    /*!
        Show the buttons whose payment has already been done
    */
    void OnEnable () {
        // Runs each time the store is shown, so buttons bought in an earlier session are hidden
        // again from their saved PlayerPrefs flags.
        HideButtons ();
    }

    //! Called when the InApp is clicked
    /*!
        Button Click sound is played
        \param postfix to form the gameID
    */
    public void InAppClicked (string postfix) {
        SoundManager.instance.PlayButtonClickSound ();
        // The product id is prefix plus the postfix sent by the button. For example, "double_time"
        // gives "com.example.herogame.double_time", which matches doubleTime.
        string id_ = prefix + postfix;
        Debug.Log ("Going to Purchase " + id_);
        GSSInAppPurchases.PurchaseItem (id_, this);
    }

    /// <summary>
    /// Only an exact match with one of the four full ids does anything. Any other id, including one
    /// built from an unknown postfix, is ignored.
    /// </summary>
    public void PurchaseSuccessful (string id) {
        if (id.Equals (removeAds)) {
            removeAdsButton.SetActive (false);
            ConsoliGSSUtills.removeAds ();
            ConsoliGSSUtills.logScreen (ConsoliAds.Instance.productName + " => Store => Remove Ads Purchased");
            Debug.Log ("Remove Ads Purchased");
        } else if (id.Equals (doubleTime)) {
            doubleTimeButton.SetActive (false);
            doubleTimeButtonLevelFail.SetActive (false);
            // Sets the flag that HideButtons reads, so the button stays hidden the next time the
            // store opens.
            PlayerPrefs.SetInt (MyPlayerPrefs.doubleTime, 1);
            ConsoliGSSUtills.logScreen (ConsoliAds.Instance.productName + " => Store => Double Time Purchased");
            Debug.Log ("Double Time Purchased");
        } else if (id.Equals (doubleStamina)) {
            doubleStaminaButton.SetActive (false);
            PlayerPrefs.SetInt (MyPlayerPrefs.doubleStamina, 1);
            ConsoliGSSUtills.logScreen (ConsoliAds.Instance.productName + " => Store => Double Stamina Purchased");
            Debug.Log ("Double Stamina Purchased");
        } else if (id.Equals (doubleHealth)) {
            doubleHealthButton.SetActive (false);
            doubleHealthButtonLevelFail.SetActive (false);
            PlayerPrefs.SetInt (MyPlayerPrefs.doubleHealth, 1);
            ConsoliGSSUtills.logScreen (ConsoliAds.Instance.productName + " => Store => Double Health Purchased");
            Debug.Log ("Double Health Purchased");
        }
    }

    public void PurchaseFailed (string id) {

    }

    //! Called to Hide the active buttons
    void HideButtons () {
        // A button is hidden only when its flag is exactly 1. A missing key reads as 0 and leaves
        // the button shown. The level-fail buttons are not touched here.
        if (PlayerPrefs.GetInt (MyPlayerPrefs.removeAds, 0) == 1) {
            removeAdsButton.SetActive (false);
        }
        if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleTime, 0) == 1) {
            doubleTimeButton.SetActive (false);
        }
        if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleStamina, 0) == 1) {
            doubleStaminaButton.SetActive (false);
        }
        if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleHealth, 0) == 1) {
            doubleHealthButton.SetActive (false);
        }
    }

    //! Called on BackButtonClicked
    /*!
        Loads the Scene
    */
    public void BackButtonClicked () {
        SoundManager.instance.PlayButtonClickSound ();
        // Frees unreferenced assets before switching to the "Loading" scene.
        Resources.UnloadUnusedAssets ();
        SceneManager.LoadScene ("Loading");
    }

}
