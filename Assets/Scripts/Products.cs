/*
 * Loads the upgrade catalogue from the Products settings block into ProductList and keeps each
 * product's active and selected flags in PlayerPrefs. SetCurrentProducts fills three slots with
 * the products whose names match the open menu item, the current vehicle and a slot number, and
 * writes their labels. SelectItem buys an inactive product through Coins or selects an active one,
 * stores its tuning value for the vehicle, then refreshes the menu. CurrentProductMenu and
 * CurrentProductMenuItem must be set before either is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public class Products : MonoBehaviour
{
	public List<Product> ProductList = new List<Product>();

	/// <summary>
	/// Three slots for the open menu, indexed 0 to 2 for menu items 1 to 3, rebuilt by
	/// SetCurrentProducts.
	/// </summary>
	public static Product[] CurrentProducts;
	
	static GameObject ThisGameObject;
	
	static Products instance;
	
	public static GameObject CurrentProductMenu;	
	public static string CurrentProductMenuItem;
	

	/// <summary>
	/// Depends on ThisGameObject, which Start assigns only after both of its waits finish.
	/// </summary>
	public static Products Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<Products>();
			}
			return instance;
		}
	}
	
	IEnumerator Start ()
	{
		// Waits frame by frame for the engine to load and for GameSettings to exist before reading
		// the settings block.
		while (GameEngine.Loaded == false)
		{	
			yield return true;
		}

		while (PlayerPrefs.GetString("GameSettings") == string.Empty)
		{
			yield return true;
		}
		
		ThisGameObject = this.gameObject;
	
		string ProductsBlock = GameEngine.GetSettingBlock("Products");
		// Each line is one product with comma-separated fields: 0 name, 1 initially active, 2
		// price, 3 value, 4 forced active, 5 initially selected, 6 second value.
		string[] ProductsArray = Regex.Split(ProductsBlock, "\n");
		foreach (string TestProduct in ProductsArray)
		{
			
			Product NewProduct = Product.CreateProduct();
			string[] ProductSettings = Regex.Split(TestProduct, ",");
			
			NewProduct.Name = ProductSettings[0];
			NewProduct.Price = int.Parse(ProductSettings[2]);
			// Invariant culture makes a value such as 0.35 parse the same under any device locale.
			NewProduct.Value = float.Parse(ProductSettings[3], CultureInfo.InvariantCulture.NumberFormat);
			NewProduct.ValueTwo = float.Parse(ProductSettings[6], CultureInfo.InvariantCulture.NumberFormat);
			
			
			ProductList.Add(NewProduct);
			
			//Store Setting to Local
			if (PlayerPrefs.GetInt("ProductsSetUp") != 1)
			{
				// Only on first setup are the catalogue defaults from fields 1 and 5 written to
				// the Product + name + Active and Selected keys.
				if (ProductSettings[1] == "1")
				{
					NewProduct.Active = true;
					PlayerPrefs.SetInt("Product" + NewProduct.Name + "Active", 1);
				}
				else
				{
					PlayerPrefs.SetInt("Product" + NewProduct.Name + "Active", 0);
				}
			
				if (ProductSettings[5] == "1")
				{
					NewProduct.Selected = true;
					PlayerPrefs.SetInt("Product" + NewProduct.Name + "Selected", 1);
				}
				else
				{
					PlayerPrefs.SetInt("Product" + NewProduct.Name + "Selected", 0);
				}
			}
			
			// The saved flags are then read back for every product, so earlier purchases and
			// selections survive restarts.
			if (PlayerPrefs.GetInt("Product" + NewProduct.Name + "Selected") == 1)
			{
				NewProduct.Selected = true;
			}
			else
			{
				NewProduct.Selected = false;
			}
			
			if (PlayerPrefs.GetInt("Product" + NewProduct.Name + "Active") == 1)
			{
				NewProduct.Active = true;
			}
			else
			{
				NewProduct.Active = false;
			}
			

			// When Force Active Products is yes, field 4 overrides Active for this session without
			// being saved.
			if (GameEngine.GetSettingBlock("Force Active Products") == "yes")
			{
				if (ProductSettings[4] == "1")
				{
					NewProduct.Active = true;
				}
				else
				{
					NewProduct.Active = false;
				}	
			}
		}
		if (PlayerPrefs.GetInt("ProductsSetUp") != 1)
		{
			// Marked after the loop, so the defaults are written only while this key is absent.
			PlayerPrefs.SetInt("ProductsSetUp", 1);
			
		}

	}

	public static void SetValue(int ButtonID, string NewValue, string ValueToSet)
	{
		// Looks up the Item + ButtonID child of the open menu and sets the named label's text.
		UILabel MenuLabel = GetMenuLabel(Products.CurrentProductMenu, ButtonID, ValueToSet);
		MenuLabel.text = NewValue;
	}
	
	public static void SetColor(int ButtonID, Color NewColor)
	{
	}
	
	/// <summary>
	/// Item is 1-based. A successful purchase marks the product active, saves it, logs an analytics
	/// event and recurses to select it. An active but unselected product becomes the only selected
	/// one, and an already selected product just refreshes the menu.
	/// </summary>
	public static void SelectItem(int Item)
	{
			if (!Products.CurrentProducts[Item-1].Active)
			{
				if (Coins.Purchase(Products.CurrentProducts[Item-1].Price))
				{
					Products.CurrentProducts[Item-1].Active = true;
					PlayerPrefs.SetInt("Product" + Products.CurrentProducts[Item-1].Name + "Active", 1);
					GA.API.Design.NewEvent("UpgradePurchases:Product:" + Products.CurrentProducts[Item-1].Name);
					// The recursive call ends with SetCurrentProducts, so returning here avoids a
					// second refresh.
					SelectItem(Item);
					return;
				}
				else
				{
					// A failed purchase plays an alarm, shakes the coin display and puts the
					// vehicle back on the turntable.
					GameEngine.PlaySound("CarAlarm");
					Coins.ShakeCoins();
					Vehicles.CurrentVehicleGO.transform.position = Menu.Instance.CarTurnTablePos.position;
				}
			}
			else
			{
					
				if (!Products.CurrentProducts[Item-1].Selected)
				{
					// Clears all three slots first, so exactly one product per menu ends up
					// selected.
					for (int Ct = 0; Ct <= 2; Ct++)
					{
						Products.CurrentProducts[Ct].Selected = false;
						PlayerPrefs.SetInt("Product" + Products.CurrentProducts[Ct].Name + "Selected", 0);
					}
					Products.CurrentProducts[Item-1].Selected = true;
					PlayerPrefs.SetInt("Product" + Products.CurrentProducts[Item-1].Name + "Selected", 1);
					
					GameEngine.PlaySoundPitch("Workshop");
					// Shakes the car for three seconds, after which iTween calls
					// InstantiateVehicle on this object to rebuild it.
					iTween.ShakePosition(Vehicles.CurrentVehicleGO, iTween.Hash("amount", new Vector3(0.015f, 0.015f, 0.015f), "time", 3.0f, "islocal", true, "oncomplete", "InstantiateVehicle", "onCompleteTarget", ThisGameObject));
					
					if (CurrentProductMenuItem == "Engine")
					{
						Vehicles.ChangeEngine(Item);
					}
					else if (CurrentProductMenuItem == "Transmission")
					{
						Vehicles.ChangeTransmission(Item);
					}
					else
					{
							// Tuning menus recover the product type from the name and store Value
							// under Vehicle + vehicle name + type. Suspension also stores ValueTwo
							// as a centre-of-mass adjustment.
							string ProductType = GetProductTypeFromname(CurrentProducts[Item-1].Name);
							if (ProductType == "Front Spring")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Spring", CurrentProducts[Item-1].Value);
							}
							if (ProductType == "Front Damper")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Damper", CurrentProducts[Item-1].Value);
							}
							if (ProductType == "Rear Spring")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Spring", CurrentProducts[Item-1].Value);
							}
							if (ProductType == "Rear Damper")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Damper", CurrentProducts[Item-1].Value);
							}
							if (ProductType == "Front Wheel Radius")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Wheel Radius", CurrentProducts[Item-1].Value);
							}
							if (ProductType == "Rear Wheel Radius")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Wheel Radius", CurrentProducts[Item-1].Value);
							}							
							if (ProductType == "Suspension")
							{
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Suspension Distance", CurrentProducts[Item-1].Value);
								PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "CentreOfMassAdjustmentForSuspension", CurrentProducts[Item-1].ValueTwo);
							}	
						}
					
				}	//end if not selected
			}	//end if active
		SetCurrentProducts();
	}
	
	void InstantiateVehicle()
	{
		// Rebuilds the current vehicle, then starts the menu's lock coroutine on the new object.
		Vehicles.InstantiateVehicle();
		StartCoroutine(Menu.Instance.LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
	}
	
	static string GetProductTypeFromname(string Name)
	{
		// Returns the part of Name before the vehicle name, for example Rear Damper from Rear
		// Damper + vehicle name + 2.
		int NumposBegin = Name.IndexOf(Vehicles.CurrentVehicle.VehicleName);
		string ProductName = Name.Substring(0, NumposBegin);
		return ProductName;
	}
	
	public static void SetCurrentProducts()
	{
		// The array is rebuilt on every call, so earlier slot references are dropped.
		CurrentProducts = new Product[3];
		int CtCurrentProducts = 0;
		float CurrentProductValue = 0;
		
		foreach (Product TestProduct in Instance.ProductList)
		{
			// Slots fill in order: a product is taken only if its name contains the menu item, the
			// vehicle name and the next slot number, so slot 2 must come after slot 1 in
			// ProductList.
			if (TestProduct.Name.Contains(CurrentProductMenuItem + Vehicles.CurrentVehicle.VehicleName + (CtCurrentProducts+1)))
			{
				CurrentProducts[CtCurrentProducts] = TestProduct;
				if (CurrentProducts[CtCurrentProducts].Selected)
				{
					SetColor(CtCurrentProducts+1, new Color(1f, 0.921f, 0.654f));
					SetValue(CtCurrentProducts+1, "Current", "Select");
					// Keeps the selected product's value for the descriptions; with none selected
					// it stays 0.
					CurrentProductValue = CurrentProducts[CtCurrentProducts].Value;
				}
				else
				{
					SetColor(CtCurrentProducts+1, Color.white);
					if (CurrentProducts[CtCurrentProducts].Active)
					{
						SetValue(CtCurrentProducts+1, "Available", "Select");
					}
					else
					{
						SetValue(CtCurrentProducts+1, "T-Bucks:" + CurrentProducts[CtCurrentProducts].Price, "Select");
					}
				}
				
				

				
				CtCurrentProducts ++;
			}
		}

		if (CurrentProductMenuItem != "Engine" && CurrentProductMenuItem != "Transmission")
		{
			for (int CtCurrentProducts2 = 0; CtCurrentProducts2 <= 2; CtCurrentProducts2++)
			{
				// For example, with 0.3 selected and 0.5 in this slot, the label reads Adjust the
				// vehicle's Front Spring from 0.3 to 0.5.
				if (CurrentProductValue != CurrentProducts[CtCurrentProducts2].Value)
				{
					SetValue(CtCurrentProducts2+1, "Adjust the vehicle's " +  CurrentProductMenuItem + " from " + CurrentProductValue + " to " + CurrentProducts[CtCurrentProducts2].Value, "Description"); 
				}
				else
				{
					SetValue(CtCurrentProducts2+1, "The vehicle's " + CurrentProductMenuItem + " is currently at a value of " + CurrentProductValue , "Description");
				}
			}
		}
	}
	
	private static UILabel GetMenuLabel(GameObject TheUpgradeMenu, int ButtonIndex, string LabelName)
	{
		// Finds the Item + index child, then the named label under it, such as Select or
		// Description.
		Transform FoundItem = TheUpgradeMenu.transform.Find("Item" + ButtonIndex);
		Transform FoundLabel = FoundItem.transform.Find(LabelName);
		UILabel TheLabel = FoundLabel.GetComponent<UILabel>();
		return TheLabel;
	}
	
	private static UIButton GetMenuButton(GameObject TheUpgradeMenu, int ButtonIndex)
	{
		// Same lookup as GetMenuLabel, returning the UIButton on the Background child.
		Transform FoundItem = TheUpgradeMenu.transform.Find("Item" + ButtonIndex);
		Transform FoundButton = FoundItem.transform.Find("Background");
		UIButton TheButton = FoundButton.GetComponent<UIButton>();
		return TheButton;
	}
}
