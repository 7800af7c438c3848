/*
 * Shows three tutorial messages one after another, moving on when a key is pressed after a
 * half-second wait, then tells the game controller once to advance the tutorial stage.
 */
using UnityEngine;

public class TutStageOneBehaviour : MonoBehaviour 
{
	public GameObject messageOne;
	public GameObject MessageTwo;
	public GameObject MessageThree;

	private int messageStage;
	private float messageReadTime;
	private float passedTime;

	// Use this for initialization
	void Start () 
	{
		passedTime = 0;
		messageReadTime = 0.5f;
		messageStage = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Message finish time wait
		passedTime += Time.deltaTime;
		
		// Message flow system
		switch(messageStage)
		{
			case 1:
				messageOne.SetActive(true);
				
				if(passedTime > messageReadTime)
				{
					if(Input.anyKeyDown)
					{
						messageOne.SetActive(false);
						messageStage ++;
						// Resetting the timer gives the next message its own half-second wait, so
						// a quick second key press cannot skip it.
						passedTime = 0;
					}
				}
				break;
			
			case 2:
				MessageTwo.SetActive(true);
				
				if(passedTime > messageReadTime)
				{
					if(Input.anyKeyDown)
					{
						messageStage ++;
						passedTime = 0;
					}
				}
				break;
			
			case 3:
				MessageTwo.SetActive(false);
				MessageThree.SetActive(true);
				
				if(passedTime > messageReadTime)
				{
					if(Input.anyKeyDown)
					{
						MessageThree.SetActive(false);
						messageStage ++;
						passedTime = 0;
					}
				}
				break;
			
			case 4:
				GameController.instance.IncreaseTutorialStage();
				// Moving to stage 5 sends every later frame to the default case, so the tutorial
				// stage is raised only once.
				messageStage ++;
				break;
			
			default:
				break;
		}
	}
}
