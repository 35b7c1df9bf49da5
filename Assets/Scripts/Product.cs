/*
 * Callers set these public fields directly, and nothing here validates them.
 */
using UnityEngine;


public class Product
{
	public string Name;
	public float  Value = 0.0f;
	public float ValueTwo = 0.0f;
	public int Price = 0;
	
	public bool Active = false;
	public bool Selected = false;
	
	public Product ()
	{

	}
	
	public static Product CreateProduct ()
	{
		// Name stays null, and the other fields start at zero or false.
		Product temp = new Product ();
		
		return temp;
	}
	
} // end of class Product
