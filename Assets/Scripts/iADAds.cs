using UnityEngine;
#if UNITY_IOS
using iAd;
#endif

public class iADAds : AdvertisingSystem {

	public iADAds()
	{
	}
}
