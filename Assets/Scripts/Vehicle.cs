/*
 * A plain field container with no behavior; all fields are set from outside after creation.
 */
using UnityEngine;

public class Vehicle  {
	// Variables for vehicle attributes
	public string VehicleName;
	public int Price;
	public bool Active;
	public float LeanValue;
	public int vehicleIndex;
	public float originalWheelSize;
	public string PerformanceGrade;
	
	public Vehicle() {
		
	}
	
	/// <summary>
	/// Returns a fresh record with null strings, zero numbers and Active false.
	/// </summary>
	public static Vehicle CreateVehicle() {
		Vehicle vehicle = new Vehicle();
		return vehicle;
	}
}
