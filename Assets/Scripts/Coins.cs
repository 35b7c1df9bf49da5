/*
 * Keeps the player's currency balance in PlayerPrefs under "Coins" and shows it on an NGUI label
 * as DisplayPrefix plus the balance. Awake stores the GameObject in a static, and the static
 * methods and the lazy Instance getter depend on it, so they must not be called before Awake runs.
 * Additions are saved at once while the label counts up in steps. A shared PreviousShakeComplete
 * flag stops shakes from overlapping until iTween calls DoneShaking. When the balance is too low
 * for a purchase, a yes/no offer is shown that leads to the product list or back home.
 */
using UnityEngine;
using System.Collections;

public class Coins : MonoBehaviour
{
    public static string DisplayPrefix = "T-Bucks: ";
    private static GameObject ThisGameObject;
    private static bool PreviousShakeComplete = true;
    /// <summary>
    /// Set to true when an addition finishes counting up, and reset to false only in Start.
    /// </summary>
    public static bool CoinsHasBeenUpdated = false;
    private Vector3 CoinsPos;
    private int StartCoins;
    private int TotalCoins;
    private UILabel TextObject;
    private static Coins instance;

    public static Coins Instance
    {
        get
        {
            if (instance == null)
            {
                // Looks up the component on the GameObject stored in Awake.
                instance = ThisGameObject.GetComponent<Coins>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        ThisGameObject = gameObject;
    }

    private void Start()
    {
        TextObject = ThisGameObject.GetComponent<UILabel>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the balance is seeded
        // from the "Initial Coins" setting, and the CoinsSetUp flag keeps it from being seeded
        // again.
        if (PlayerPrefs.GetInt("CoinsSetUp") != 1)
        {
            int InitialCoins = int.Parse(GameEngine.GetSettingBlock("Initial Coins"));
            PlayerPrefs.SetInt("Coins", InitialCoins);
            PlayerPrefs.SetInt("CoinsSetUp", 1);
        }

        TextObject.text = DisplayPrefix + PlayerPrefs.GetInt ("Coins");
		CoinsHasBeenUpdated = false;
    }

    public static bool Purchase(int Amount)
    {
        int StartCoins = PlayerPrefs.GetInt("Coins");

        // A purchase costing the whole balance is allowed: a balance of 100 and a cost of 100
        // leave 0.
        if (StartCoins >= Amount)
        {
            GameEngine.PlaySoundPitch("GoldCoin", 0.3f);

            StartCoins -= Amount;
            PlayerPrefs.SetInt("Coins", StartCoins);
            Instance.TextObject.text = DisplayPrefix + StartCoins;

            ShakeCoins();

            return true;
        }
        else
        {
            // Not Enough coins make IAP offer

            Instance.PurchaseMoreCoins();

            return false;
        }
    }

    /// <summary>
    /// Callback passed to the client message; true opens the product list, and false returns home
    /// from the upgrade screen.
    /// </summary>
    private void PurchaseAccepted(bool Accepted)
    {
        if (Accepted)
        {
            DisplayProducts.Instance.DisplayTheProducts();
        }
        else
        {
            Menu.Instance.HomeButtonPressedFromUpgrade();
        }
    }

    public void PurchaseMoreCoins()
    {
        ClientInteraction.Instance.DisplayClientMessage("Get More T-Bucks", "You do not have enough T-Bucks to purchase this item\r\nWould you like to purchase more T-Bucks", false, true, "No", "Yes", new System.Action<bool>(PurchaseAccepted), true);
    }

    public static void ShakeCoins()
    {
        if (PreviousShakeComplete)
        {
            Vector3 ThisVector = ThisGameObject.transform.localPosition;

            // The flag stays false until iTween calls DoneShaking on this GameObject, so shake
            // requests made before then are skipped.
            PreviousShakeComplete = false;
            iTween.ShakePosition(ThisGameObject, iTween.Hash("amount", new Vector3(10, 50, 0), "time", 0.1f, "islocal", true, "oncomplete", "DoneShaking"));
            ThisGameObject.transform.localPosition = ThisVector;
        }
    }

    public static void DeductCoins()
    {
        int NumberOfCoins = int.Parse(GameEngine.GetSettingBlock("Red Coin Deduction"));

        // The configured value is passed to AddCoins unchanged, so its sign decides whether the
        // balance falls.
        AddCoins(NumberOfCoins);
    }

    public void AddCoin()
    {
        int NumberOfCoins = int.Parse(GameEngine.GetSettingBlock("Gold Coin Reward"));

        AddCoins(NumberOfCoins);
    }

    public static void AddCoins(int NumberOfCoins)
    {
        Instance.StartCoroutine(Instance.AddCoinsIncrementally(NumberOfCoins));
    }

    private IEnumerator AddCoinsIncrementally(int NumberOfCoins)
    {
        // The new total is saved before the animation starts, so a read during the count-up
        // already sees the final balance.
        StartCoins = PlayerPrefs.GetInt("Coins");
        TotalCoins = StartCoins + NumberOfCoins;
        CoinsPos = ThisGameObject.transform.localPosition;

        PlayerPrefs.SetInt("Coins", TotalCoins);

        if (NumberOfCoins > 5)
        {
            // The steps use integer division: adding 12 shows start + 2, 4, 6, 8 and 10, and the
            // line after the loop shows the exact +12.
            for (int i = 1; i <= 5; i++)
            {
                GameEngine.PlaySound("GoldCoin", false, true, 0.5f + (i * 0.2f), 1, false, false, false, true);

                int CurrentCoins = StartCoins + (i * (NumberOfCoins / 5));

                TextObject.text = DisplayPrefix + CurrentCoins;

                yield return new WaitForSeconds(0.2f);
            }
        }
        else if (NumberOfCoins > 0)
        {
            // Amounts from 1 to 5 skip the count-up and play a single gold sound.
            GameEngine.PlaySound("GoldCoin", true, false, 1, 0.2f, false, true, true, true);
        }
        else
        {
            // Zero or negative amounts play the red-coin sound instead.
            GameEngine.PlaySound("RedCoin", true, false, 1, 0.2f, false, true, true, true);
        }

        TextObject.text = DisplayPrefix + TotalCoins;

        if (PreviousShakeComplete)
        {
            PreviousShakeComplete = false;
            iTween.ShakePosition(ThisGameObject, iTween.Hash("amount", new Vector3(10, 10, 0), "time", 0.1f, "islocal", true, "oncomplete", "DoneShaking"));
        }

        // The position saved at the start of this call is written back, so the label returns to
        // where it was.
        ThisGameObject.transform.localPosition = CoinsPos;

        CoinsHasBeenUpdated = true;
    }

    /// <summary>
    /// Runs as iTween's oncomplete target and frees the shared flag for the next shake.
    /// </summary>
    private void DoneShaking()
    {
        PreviousShakeComplete = true;
    }
}
