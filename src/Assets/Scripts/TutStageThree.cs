using UnityEngine;

public class TutStageThree : MonoBehaviour 
{
	private float messageReadTime;
	private float passedTime;
	
	// Use this for initialization
	void Start () 
	{
		passedTime = 0;
		messageReadTime = 0.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Message finish time wait
		passedTime += Time.deltaTime;

		if(passedTime > messageReadTime && Input.anyKeyDown)
		{
			GameController.instance.IncreaseTutorialStage();
			passedTime = 0;
		}
	}
}
