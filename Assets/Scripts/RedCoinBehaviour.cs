/*
 * Penalises the player once per coin by deducting coins and cutting three from this round's count.
 * It then slides the coin away and destroys it half a second later, and it spins while present.
 */
using UnityEngine;
using System.Collections;

public class RedCoinBehaviour : MonoBehaviour
{
	AudioSource RedCoin;
	bool firstTrigger = true;
	
	void Start ()
	{

	}
	
	IEnumerator OnTriggerEnter ()
	{
		if(firstTrigger){
			firstTrigger = false;
			Coins.DeductCoins();
			Coins.ShakeCoins();
			GoldCoinBehaviour.CoinsForThisRound -= 3;
			iTween.MoveBy(gameObject, iTween.Hash("x",10f,"time",3f));
			yield return new WaitForSeconds(0.5f);
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		transform.Rotate(Vector3.left * Time.deltaTime * 100f);
	}
}
