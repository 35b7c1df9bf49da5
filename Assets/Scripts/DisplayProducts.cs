/*
 * The T-Bucks store screen. DisplayTheProducts lays out one button per T-Bucks pack under
 * ProductsParent, copied from the ProductButton prefab, named after the pack's product identifier
 * and labelled with its amount, one below the other, and keeps them in the static AllButtons list
 * that the menus step through; the previous buttons are destroyed first. The screen also answers
 * the "ShowProductsTBucks" message the menu sends its object. A tap on a pack's button asks the
 * store (the App Store billing) for it: only a purchase the store reports as paid adds the pack's
 * T-Bucks, otherwise the player is told it was not completed. Awake stores the GameObject in a
 * static that the lazy Instance getter depends on.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayProducts : MonoBehaviour
{
    public static List<GameObject> AllButtons = new List<GameObject>();

    public GameObject ProductButton;
    public Transform ProductsParent;
    public string[] ProductIdentifiers;
    public int[] ProductTBucks;

    private static GameObject ThisGameObject;
    private static DisplayProducts instance;

    public static DisplayProducts Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<DisplayProducts>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        ThisGameObject = gameObject;
    }

    private void ShowProductsTBucks()
    {
        DisplayTheProducts();
    }

    public void DisplayTheProducts()
    {
        foreach (GameObject OldButton in AllButtons)
        {
            if (OldButton != null)
            {
                Destroy(OldButton);
            }
        }
        AllButtons.Clear();

        for (int i = 0; i < ProductIdentifiers.Length; i++)
        {
            GameObject NewButton = (GameObject)Instantiate(ProductButton);
            NewButton.name = ProductIdentifiers[i];
            NewButton.transform.parent = ProductsParent;
            NewButton.transform.localPosition = new Vector3(0, -i * 1.2f, 0);
            NewButton.GetComponentInChildren<UILabel>().text = ProductTBucks[i] + " T-Bucks";

            // The tap sends the button itself to ProductButtonPressed on this object.
            UIButtonMessage Message = NewButton.GetComponent<UIButtonMessage>();
            Message.target = gameObject;
            Message.functionName = "ProductButtonPressed";

            AllButtons.Add(NewButton);
        }
    }

    private void ProductButtonPressed(GameObject Button)
    {
        StoreKit.PurchaseProduct(ProductIdentifiers[AllButtons.IndexOf(Button)], PurchaseFinished);
    }

    private void PurchaseFinished(string ProductIdentifier, bool Paid)
    {
        int Index = System.Array.IndexOf(ProductIdentifiers, ProductIdentifier);
        if (Paid && Index >= 0)
        {
            Coins.AddCoins(ProductTBucks[Index]);
        }
        else
        {
            ClientInteraction.Instance.DisplayClientMessage("Purchase not completed", "The store did not complete the purchase.\r\nNo payment was taken.", true);
        }
    }
}
