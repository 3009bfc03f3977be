/*
 * Runs a one-time tutorial over the game UI, with progress kept in the static tutorial field and
 * saved in PlayerPrefs under "tutorial". While progress is 0, game start, throw and round events
 * show the first panel, and the Ok callbacks then step through panels 2, 2b and 3, raising
 * progress to 1 and then 2. At progress 2, Update watches the ball; once its z lies between 2 and
 * 6, the ball is frozen with its velocity stored, and Ok3 restores that velocity, saves progress 3
 * and disables the object.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	//1-first tween 2-filtering impulse done 3-filtering 
	public static int tutorial; 
	
	//freeze ball before marker is clicked
	public static bool freeze;

	public GameObject Step1Panel; 
	public GameObject Step2Panel; 
	public GameObject Step2bPanel; 

	public GameObject Step3Panel; 

	public GameObject GamePanel; 
	public Transform Ball;

	private Vector3 velocity;

	void OnEnable(){
		freeze = false;
		tutorial = PlayerPrefs.GetInt("tutorial");
		// A saved value of 3 means the tutorial is finished, so the object hides itself and
		// subscribes to nothing.
		if(tutorial == 3){
			NGUITools.SetActive(this.gameObject, false);
		}
		else{
			GameEvents.GameStart += Step1; //Launch tutorial msg
			GameEvents.NextThrow += Step1; //Relaunch tutorial msg
			GameEvents.NextRound += Step1; //Relaunch tutorial msg
		}
	}

	/// <summary>
	/// Removing a handler that was never added leaves the event unchanged, so this is harmless when
	/// OnEnable skipped subscribing.
	/// </summary>
	void OnDisable(){
		GameEvents.GameStart -= Step1;
		GameEvents.NextThrow -= Step1;
		GameEvents.NextRound -= Step1;
	}

	/// <summary>
	/// Setting the object active runs OnEnable again, which reads the saved 0 and subscribes Step1
	/// anew.
	/// </summary>
	public void Reset(){
		tutorial = 0;
		PlayerPrefs.SetInt("tutorial", 0);
		NGUITools.SetActive(this.gameObject, true);
	}

	private void Step1(){
		if(tutorial==0){ // 0:step1 not done; 1:step1 done and ball thrown
			NGUITools.SetActive(Step1Panel, true);
			NGUITools.SetActive(GamePanel, false);
		}
	}

	private void Step2(){
		Tutorial.tutorial = 1;

		NGUITools.SetActive(Step2Panel, true);

		NGUITools.SetActive(GamePanel, false);
	}

	void Update(){
		// Step3 hides GamePanel, so this check stops matching after the first frame in range.
		if(GamePanel.activeSelf && Tutorial.tutorial == 2){
			if(Ball.position.z>2f){
				if(Ball.position.z<6f){
					Step3();
				}
			}
		}
	}

	/*CallBacks*/
	//Tutorial 1
	private void Ok1(){
		NGUITools.SetActive(GamePanel, true);
		NGUITools.SetActive(Step1Panel, false);

		Step2();
	}
	//Tutorial 2
	private void Ok2(){
		NGUITools.SetActive(Step2bPanel, true);
		NGUITools.SetActive(Step2Panel, false);
	}
	//Tutorial 3
	private void Ok2b(){
		Tutorial.tutorial = 2;
		
		NGUITools.SetActive(GamePanel, true);
		NGUITools.SetActive(Step2bPanel, false);
	}

	private void Ok3(){
		NGUITools.SetActive(GamePanel, true);
		NGUITools.SetActive(Step3Panel, false);
		
		//Original set up
		Tutorial.freeze = false; 
		Ball.rigidbody.freezeRotation=false;		
		Ball.rigidbody.velocity = velocity;
		Tutorial.tutorial = 3; // tutorial acabat

		PlayerPrefs.SetInt("tutorial", 3);

		NGUITools.SetActive(this.gameObject, false);
	}

	/* Invoken methods */
	private void Step3(){
	//Freeze whole game
		Ball.rigidbody.freezeRotation=true;

		// Stored before zeroing so Ok3 can resume the throw at the same speed.
		velocity = Ball.rigidbody.velocity;

		Ball.rigidbody.velocity = new Vector3(0,0,0);
		
		Tutorial.freeze = true;
		
		NGUITools.SetActive(Step3Panel, true);
		
		NGUITools.SetActive(GamePanel, false);
	}
}
