/*
 * Base component for one ad network. Each instance holds its configured name, priority and keys,
 * and its virtual members report nothing available and do nothing until a subclass overrides them.
 */
using UnityEngine;

public class AdvertisingSystem:MonoBehaviour
{
	public string name;
	public int priority;
	
	public string iD;
	public string signiture;
	public string v4VCsigniture;
	
	public virtual bool AdvertsAvailable(Advertising.enumShowAdvertType advertType){return(false);}
	public virtual bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd){return(false);}
	public virtual void ShowWithReward(System.Action<bool> methodToCallWhenDoneShowing){}
	public virtual void Show(System.Action<bool> methodToCallWhenDoneShowing){}
	public virtual void BannerOn (){}
	public virtual void BannerOff (){}
	public virtual bool IsVideo() {return(false);}
	public virtual bool BannerIsOn() {return(false);}
	
	public int CompareTo(AdvertisingSystem other)
	{
		if(other == null)
		{
			return (1);
		}
		
		// Sorts by ascending priority. A null other returns 1, so null sorts before any system.
		return (priority - other.priority);
	}

}
