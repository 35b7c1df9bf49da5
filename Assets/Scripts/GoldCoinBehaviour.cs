using UnityEngine;

public class GoldCoinBehaviour : MonoBehaviour {


	public static int CoinsForThisRound = 0;

	private AudioSource GoldCoinSound;
	
	// Use this for initialization
	void Start () {

}
	private bool firstTrigger = true;//el detector de inicio del coin




	void OnTriggerEnter()
	{
		if(firstTrigger)	{	//eso sirve por parar de colectar hasta que el significador de comienzo del coin funcione
			firstTrigger = false;
			if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Toms4x4) {
	    	Coins.Instance.AddCoin();
        }
		
		if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix) {
			GoldCoinSound = GameEngine.PlaySound ("GoldCoin", true, false, 1, .2f, false, true, true, true);
		}
		iTween.MoveBy(this.gameObject,iTween.Hash("x",10f,"time",.5f,"OnCompleteTarget",this.gameObject,"OnComplete","TweenCompleted"));
		}
	}

	void TweenCompleted () {

		if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix) {
			GameEngine.DestroySound ("GoldCoin");
		}
		Destroy(this.gameObject);
	}

	void Update () {
		if(firstTrigger)//eso sirve por parar de colectar hasta que el significador de comienzo funcione
			transform.Rotate(Vector3.left * Time.deltaTime * 100);
	}

}
