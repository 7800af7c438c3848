/*
 * Runs the main menu: it shows the saved high score, moves a highlight between up to five items
 * with Up and Down input, and acts on Submit by loading a scene, quitting or opening the credits
 * screen. While inCredits is set, navigation is ignored and Submit or Cancel only close the
 * credits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuBehavior : MonoBehaviour {

    public GameObject ItemOne;
    public GameObject ItemTwo;
    public GameObject ItemThree;
    public GameObject ItemFour;
    public GameObject ItemFive;
    public Image highlight;

    public int SelectionIndex = 0;
    public int MaxIndex = 0;

    public GameObject CreditsScreen;
    public bool inCredits = false;

    public Text HightScoreText;
    private int highScore = 0;
	// Use this for initialization
	void Start ()
	{
	    // Without a saved HighScore key the display falls back to 0.
	    if (PlayerPrefs.HasKey("HighScore"))
	    {
	        highScore = PlayerPrefs.GetInt("HighScore");
	    }
	    else
	    {
	        highScore = 0;
	    }
	    HightScoreText.text = "High Score: " + highScore;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (!inCredits)
        {
            if (Input.GetButtonDown("Down"))
            {
                IncreaseSelectionIndex();
            }
            if (Input.GetButtonUp("Up"))
            {
                DecreaseSelectionIndex();
            }
        }
	    // Submit is checked after navigation, so a press in the same frame acts on the updated
	    // index.
	    if (Input.GetButtonDown("Submit"))
	    {
	        if (!inCredits)
	        {
	            SelectIndex(SelectionIndex);
	        }
	        else
	        {
	            CloseCredits();
	        }
	    }

	    // Cancel only matters inside credits; on the menu itself it does nothing.
	    if (Input.GetButtonDown("Cancel") && inCredits)
	    {
	        CloseCredits();
	    }
	}

    public void CloseCredits()
    {
        CreditsScreen.SetActive(false);
        inCredits = false;
    }


    public void SelectIndex(int index)
    {
        // Indices follow the item order: 0 tutorial, 1 game, 2 credits, 3 options, 4 quit; any
        // other value does nothing.
        switch (index)
        {
            case 0:
                PlayTutorial();
                break;
            case 1:
                PlayGame();
                break;
            case 2:
                ShowCredits();
                break;
            case 3:
                ShowOptions();
                break;
            case 4:
                ExitGame();
                break;
        }
    }

    public void IncreaseSelectionIndex()
    {
        SelectionIndex++;
        // Wraps past MaxIndex back to 0, so with MaxIndex 4 the index goes 3, 4, 0, and with the
        // default 0 it stays at 0.
        if (SelectionIndex > MaxIndex)
        {
            SelectionIndex = 0;
        }
        UpdateSelectionHighlight(SelectionIndex);
    }

    public void DecreaseSelectionIndex()
    {
        SelectionIndex--;
        if (SelectionIndex < 0)
        {
            // Wrapping down lands on MaxIndex; an index above 4 has no case in
            // UpdateSelectionHighlight and leaves the highlight where it was.
            SelectionIndex = MaxIndex;
        }
        UpdateSelectionHighlight(SelectionIndex);
    }

    private void UpdateSelectionHighlight(int index)
    {
        switch (index)
        {
            case 0:
                highlight.transform.position = ItemOne.transform.position;
                break;
            case 1:
                highlight.transform.position = ItemTwo.transform.position;
                break;
            case 2:
                highlight.transform.position = ItemThree.transform.position;
                break;
            case 3:
                highlight.transform.position = ItemFour.transform.position;
                break;
            case 4:
                highlight.transform.position = ItemFive.transform.position;
                break;
        }
    }

    public void PlayTutorial()
    {
        SceneManager.LoadScene(2);
    }

    public void PlayGame()
    {
        SceneManager.LoadScene(1);
    }

    public void ShowOptions()
    {
        
    }

    public void ShowCredits()
    {
        CreditsScreen.SetActive(true);
        inCredits = true;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
