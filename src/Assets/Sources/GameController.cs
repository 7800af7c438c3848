/*
 * Runs the level as a singleton reached through instance. In normal play it spawns a wave whenever
 * the enemy count reaches zero, in tutorial mode it steps through numbered stages, and every frame
 * it refreshes the health, stamina and talisman UI. A wave is planned on a 22 by 22 grid:
 * SpawnEnemies writes enemy kinds into random empty cells and raises EnemyCount, FillInWithGrey
 * places marker squares there, and after a delay FillInLevel instantiates the enemies and clears
 * the grid. Enemies report deaths back through ReduceEnemyCount and DropLoot, and GameOver saves a
 * high score and opens a menu driven by MenuInput.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Game state enum
    /// </summary>
    public enum GameState
    {
        Playing,Paused,GameOver
    }


    /// <summary>
    /// Set in Awake by the first controller; EnemyBehavior calls through it for player position,
    /// sounds, counts and loot.
    /// </summary>
    public static GameController instance;

    //=====================================================
    // Public variables
    //=====================================================
    public bool IsTutorial = false;
    public int TutorialStage = 0;
    public int TutorialEnd = 0;
    public GameObject PlayerSpawn;
    public GameObject Player;
    public GameObject AttackEnemy;
    public GameObject DefendEnemy;
    public GameObject SpeedEnemy;
    public GameObject GreySquare;
    public GameObject HealthPickup;

    public int LevelNo;
    /// <summary>
    /// Cell values are 0 empty, 1 Attack, 2 Defend and 3 Speed, as FillInLevel reads them;
    /// BoardWidth and BoardHeight must match these dimensions or the loops index out of range.
    /// </summary>
    private int[,] Board = new int[22,22];
    private int BoardWidth = 22;
    private int BoardHeight = 22;
    /// <summary>
    /// Grid step in hundredths of a world unit, so 75 places cells 0.75 units apart.
    /// </summary>
    public int Spacing = 75;


    //=====================================================
    // Different enemies
    //=====================================================

    public int WavesBeforeLevelChange=-1;
    /// <summary>
    /// Index of the next wave to spawn and its requested enemy count, incremented after each spawn.
    /// </summary>
    public int EnemyWave = 0;
    /// <summary>
    /// Raised when SpawnEnemies plans cells, before the enemies exist, and lowered by each enemy's
    /// Kill; Update treats 0 or less as the wave being cleared.
    /// </summary>
    public int EnemyCount = 0;
    /// <summary>
    /// Caps each wave in SpawnEnemies; at 0 no enemies spawn.
    /// </summary>
    public int MaxEnemyCount=0;
    //=====================================================
    // UI things - health/stamina, talisman
    //=====================================================

    public Text HealthText;
    public Text StaminaText;

    public Image SpeedSelectionImage;
    public Image AttackSelectionImage;
    public Image DefenseSelectionImage;

    public Image TalismanGreyedOutImage;

    public Image HealthBarImage;
    public Image StaminaBarImage;

    private int _talismanSelection = 0;
    /// <summary>
    /// UpdateUI reads 1 as attack, 2 as defence and 3 as speed; any other value leaves the
    /// selection images as they were.
    /// </summary>
    public int TalismanSelection{ get { return _talismanSelection; } set { _talismanSelection = value; } }

    //=====================================================
    // Game over Things
    //=====================================================

    public Text GameOverWaveScore;
    public GameObject GameOverMenu;
    public GameState CurrentGameState = GameState.Playing;

  
    //=====================================================
    // Audio Stuff
    //=====================================================

    public AudioClip SpawnAudio;
    public AudioClip EnemyDeathAudio;
    public AudioClip PlayerDeathAudio;
    private AudioSource audioSource;
    public float MasterVolume;
    public float EffectVolume;

    public GameObject TutorialStageOne;
    public GameObject TutorialStageTwo;
    public GameObject TutorialStageThree;

    //=====================================================
    // Other things
    //=====================================================
    private bool _spawning = false;
    private PlayerBehaviour _playerBehaviour;

    //=====================================================
    // Tutorial things
    //=====================================================
    public GameObject TutorialEnemyOne;
    public GameObject MixOfEnemies;

    //=====================================================
    // Menu things
    //=====================================================
    private int SelectionIndex = 0;
    public Image highlight;
    public GameObject ItemOne;
    public GameObject ItemTwo;
    /// <summary>
    /// Highest menu index; the selection wraps between 0 and this.
    /// </summary>
    private int MaxIndex = 1;

    // Initialization
    void Start () 
    {
        

        Player.transform.position = PlayerSpawn.transform.position;
        _playerBehaviour = Player.GetComponent<PlayerBehaviour>();
        // Initialize the board
        for (int i = 0; i < BoardWidth; i++)
        {
            for (int j = 0; j < BoardHeight; j++)
            {
                Board[i,j] = 0;
            }
        }
        CurrentGameState = GameState.Playing;
        EffectVolume = 1;
        MasterVolume = 1;
        audioSource = GetComponent<AudioSource>();

        // The tutorial always begins at stage 1, whatever value was set before Start.
        TutorialStage = 1;
    }

    public void IncreaseTutorialStage()
    {
        TutorialStage++;
    }

    void Awake()
    {
        // Awake runs before any Start, so instance exists before other scripts use it; a second
        // controller destroys its own GameObject and leaves the first in place.
        if (instance == null)
        {
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Logic update
	void Update () 
    {
        // If we haven't handled spawning the enemies, spawn em.
        if (IsTutorial == true)
        {
            // Stages 1, 3, 4 and 6 do not advance in this switch and move on only when
            // IncreaseTutorialStage is called; stages 2 and 5 advance themselves once EnemyCount
            // drops to 0.
            switch (TutorialStage)
            {
                case 1:
                    Player.SetActive(false);
                    TutorialStageOne.SetActive(true);
                    // Set to 1 every frame so stage 2 does not advance at once; the tutorial
                    // enemy's death then brings it to 0.
                    EnemyCount = 1;
                    break;
                case 2:
                   TutorialStageOne.SetActive(false);
                   Player.SetActive(true);
                   TutorialEnemyOne.SetActive(true);
                   if (EnemyCount <= 0)
                   {
                       IncreaseTutorialStage();
                   }
                    break;
                case 3:
                    TutorialStageTwo.SetActive(true);
                    break;
                case 4:
                    TutorialStageTwo.SetActive(false);
                    ResetPlayer();
                    // Set to 3 so stage 5 advances only after three deaths are reported through
                    // ReduceEnemyCount.
                    EnemyCount = 3;
                    break;
                case 5:
                    MixOfEnemies.SetActive(true);
                    if (EnemyCount <= 0)
                    {
                        IncreaseTutorialStage();
                    }
                    break;
                case 6:
                    TutorialStageThree.SetActive(true);
                    break;
                case 7:
                    TutorialStageThree.SetActive(false);
                    // Build index 1 is the same scene RestartLevel loads.
                    SceneManager.LoadScene(1);
                    break;
                default:
                    break;
            }
            
        }
        else
        {
            // If we're in normal level
            if (EnemyCount <= 0 && !_spawning && CurrentGameState == GameState.Playing)
            {
                // With a positive WavesBeforeLevelChange, spawning stops once EnemyWave reaches
                // it; the default -1 never matches, so waves continue without end.
                if (WavesBeforeLevelChange > 0 && EnemyWave == WavesBeforeLevelChange)
                {
                    // Last wave before the level change: no further spawning
                }
                else if (!_spawning)
                {
                    // The flag is set before the coroutine's first wait, because later frames
                    // still see EnemyCount 0 during the delay and would otherwise start a second
                    // wave.
                    _spawning = true;
                    StartCoroutine(StartSpawnWave(3.0f));
                }

            }

            if (CurrentGameState == GameState.GameOver)
            {
                if (Input.GetKeyDown(KeyCode.R))
                {
                    RestartLevel();
                }
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    ReturnToMenu();
                }
                // Menu navigation runs only after game over; R and Escape reach RestartLevel and
                // ReturnToMenu directly as well.
                MenuInput();
            }

        }
        // Update UI
        UpdateUI();
	}

    // Resets the player and the player position
    public void ResetPlayer()
    {
        _playerBehaviour.Health = 100;
        _playerBehaviour.Stamina = 100;
        _playerBehaviour.transform.position = PlayerSpawn.transform.position;
    }

    public void UpdateUI()
    {
        HealthText.text = "Health: " + _playerBehaviour.Health;
        StaminaText.text = "Stamina: " + _playerBehaviour.Stamina;
        switch (_talismanSelection)
        {
            case 1:
                AttackSelectionImage.enabled = true;
                DefenseSelectionImage.enabled = false;
                SpeedSelectionImage.enabled = false;
                break;
            case 2:
                AttackSelectionImage.enabled = false;
                DefenseSelectionImage.enabled = true;
                SpeedSelectionImage.enabled = false;
                break;
            case 3:
                AttackSelectionImage.enabled = false;
                DefenseSelectionImage.enabled = false;
                SpeedSelectionImage.enabled = true;
                break;
        }

        if (_playerBehaviour.Stamina < 30)
        {
            TalismanGreyedOutImage.enabled = true;
        }
        else
        {
            TalismanGreyedOutImage.enabled = false;
        }

        // Bars scale on x by value/100: Health 40 gives 0.4, and values above 100 stretch past
        // full.
        HealthBarImage.transform.localScale = new Vector3(_playerBehaviour.Health/100f,1,1);
        StaminaBarImage.transform.localScale = new Vector3(_playerBehaviour.Stamina/100f,1,1);
    }

    /// <summary>
    /// Main loop to start the wave
    /// </summary>
    IEnumerator StartSpawnWave(float startWait)
    {
        
        // Stays true across both waits and is cleared only after the wave has spawned.
        _spawning = true;
        // Wait a few seconds before spawning new lot
        yield return new WaitForSeconds(startWait);
        // Generate Level
        ResetBoard();
        // EnemyCount rises here while the enemies are only grid entries, so the wave already
        // counts as active during the grey-square warning.
        SpawnEnemies(EnemyWave);
        FillInWithGrey();
        yield return new WaitForSeconds(2.5f);
        // Enemies appear 2.5 seconds after their grey markers.
        FillInLevel();
        // Wave 0 plans no enemies, so EnemyCount stays 0 and the next wave starts after another 3
        // second wait.
        EnemyWave++;
        _spawning = false;
    }

    IEnumerator WaitFor(float wait)
    {
        yield return new WaitForSeconds(wait);
    }

    /// <summary>
    /// Spawns the enemies on the board
    /// </summary>
    void SpawnEnemies(int wave)
    {
        // Max amounnt of enemies per round

        int amount = wave;
        if (wave>10)
        {
            // Past wave 10, Range(0, 3) adds 0 to 2 enemies, so wave 12 asks for 12 to 14 before
            // the clamp.
            amount = amount + UnityEngine.Random.Range(0, 3);
        }

        amount = Mathf.Clamp(amount, 0, MaxEnemyCount);
        int randomPosX, randomPosY;
        int i = 0;

        randomPosX = UnityEngine.Random.Range(0, BoardWidth);
        randomPosY = UnityEngine.Random.Range(0, BoardHeight);

        while (amount > 0)
        {
            if (Board[randomPosX, randomPosY] == 0)
            {
                // Range(1, 4) yields 1, 2 or 3, one of the three enemy kinds.
                Board[randomPosX, randomPosY] = UnityEngine.Random.Range(1, 4);
                EnemyCount++;
                amount--;
            }
            else
            {
                i++;
            }

            // i counts draws that hit an occupied cell; after more than 30 such misses the loop
            // stops and the wave has fewer enemies than asked.
            if (i > 30)
            {
                break;
            }
            randomPosX = UnityEngine.Random.Range(0, BoardWidth);
            randomPosY = UnityEngine.Random.Range(0, BoardHeight);
        }

    }

    /// <summary>
    /// Fills the board with grey squares
    /// </summary>
    void FillInWithGrey()
    {
        for (int i = 0; i < BoardWidth; i++)
        {
            for (int j = 0; j < BoardHeight; j++)
            {
                if (Board[i,j] != 0)
                {
                    // Cell (i, j) maps to world (-7.5 + i*Spacing/100, -7.5 + j*Spacing/100, 1):
                    // with Spacing 75, cell 10 sits at 0 and cell 21 at 8.25; FillInLevel uses the
                    // same mapping, so each enemy lands on its marker.
                    Instantiate(GreySquare, new Vector3(-7.5f, -7.5f, 0) + new Vector3(i * Spacing / 100f, j * Spacing / 100f, 1), Quaternion.identity);
                }
            }
        }
    }

    void KillGreySquares()
    {

    }

    /// <summary>
    /// Fills in the board
    /// </summary>
    void FillInLevel()
    {
        for (int i = 0; i < BoardWidth; i++)
        {
            for (int j = 0; j < BoardHeight; j++)
            {
                switch (Board[i, j])
                {
                    case 1:
                        Instantiate(AttackEnemy, new Vector3(-7.5f, -7.5f, 0) + new Vector3(i * Spacing / 100f, j * Spacing / 100f, 1), Quaternion.identity);
                        break;
                    case 2:
                        Instantiate(DefendEnemy, new Vector3(-7.5f, -7.5f, 0) + new Vector3(i * Spacing / 100f, j * Spacing / 100f, 1), Quaternion.identity);
                        break;
                    case 3:
                        Instantiate(SpeedEnemy, new Vector3(-7.5f, -7.5f, 0) + new Vector3(i * Spacing / 100f, j * Spacing / 100f, 1), Quaternion.identity);
                        break;
                }
            }
        }
        audioSource.PlayOneShot(SpawnAudio, MasterVolume*EffectVolume);
        // Clearing here leaves the grid empty between waves; StartSpawnWave also clears it before
        // planning.
        ResetBoard();
    }

    /// <summary>
    /// Sets all the values in the board to 0
    /// </summary>
    void ResetBoard()
    {
        for (int i = 0; i < BoardWidth; i++)
        {
            for (int j = 0; j < BoardHeight; j++)
            {
                Board[i, j] = 0;
            }
        }
    }

    /// <summary>
    /// Plays enemy death sound
    /// </summary>
    public void PlayEnemyDeathSound()
    {
        audioSource.PlayOneShot(EnemyDeathAudio, EffectVolume * MasterVolume);
    }

    /// <summary>
    /// Plays player death sound
    /// </summary>
    public void PlayPlayerDeathSound()
    {
        audioSource.PlayOneShot(PlayerDeathAudio, EffectVolume*MasterVolume);
    }

    /// <summary>
    /// Call this when the GameOver conditions are met
    /// </summary>
    public void GameOver()
    {
        CurrentGameState = GameState.GameOver;
        // EnemyWave has already moved past the last spawned wave: after waves 0 to 4 it is 5, and
        // the text shows 4.
        GameOverWaveScore.text = "You Survived " + (EnemyWave-1) + " waves!";
        int highScore = EnemyWave - 1;
        // Saves when there is no stored high score yet or the new one is higher; Save writes it
        // out at once.
        if (!PlayerPrefs.HasKey("HighScore") || highScore > PlayerPrefs.GetInt("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", highScore);
        }
        PlayerPrefs.Save();

        GameOverMenu.SetActive(true);
    }
    /// <summary>
    /// Returns player position
    /// </summary>
    public Vector3 PlayerPosition()
    {
        // Returns Vector3.zero when Player is null, so Attack enemies then aim at the origin.
        return (Player != null) ? Player.transform.position : Vector3.zero;
    }

    void ReLoadLevel()
    {
        
    }

    /// <summary>
    /// Reloads the game level
    /// </summary>
    public void RestartLevel()
    {
        SceneManager.LoadScene(1);
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Self explanatory
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// Reduces enemy count by 1
    /// </summary>
    public void ReduceEnemyCount()
    {
        EnemyCount--;
    }
    /// <summary>
    /// Chance to drop loot overall
    /// </summary>
    public void DropLoot(Vector3 pos)
    {
        // Range(0, 101) gives integers 0 to 100, so 15 of 101 outcomes drop a pickup, about 14.9
        // percent.
        if (UnityEngine.Random.Range(0, 101) < 15)
        {
            Instantiate(HealthPickup, pos, Quaternion.identity);
        }
    }

    /// <summary>
    /// Starts Coroutine for shaking camera
    /// </summary>
    public void ShakeCamera(float mag, float dur)
    {
        StartCoroutine(Shake(mag, dur));
    }

    /// <summary>
    /// Camera shake coroutine
    /// </summary>
    IEnumerator Shake(float magnitude, float duration)
    {
        float elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays 1 for the first 75 percent of duration, then falls linearly to 0:
            // at 87.5 percent it is 1 - (3.5 - 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // Only z is kept from the starting position; the whole position is put back once
            // duration has passed.
            Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);

            // Resumes next frame, so each frame gets a new random offset.
            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }

    public void MenuInput()
    {
        if (Input.GetButtonDown("Down"))
        {
            IncreaseSelectionIndex();
        }
        if (Input.GetButtonUp("Up"))
        {
            DecreaseSelectionIndex();
        }
        if (Input.GetButtonDown("Submit"))
        {
            // Submit acts on the highlighted index: 0 restarts and 1 returns to the menu.
            SelectIndex(SelectionIndex);
        }
    }

    public void SelectIndex(int index)
    {
        switch (index)
        {
            case 0:
                RestartLevel();
                break;
            case 1:
                ReturnToMenu();
                break;
        }
    }

    public void IncreaseSelectionIndex()
    {
        SelectionIndex++;
        // Wraps around: moving down from MaxIndex 1 returns to 0, and moving up from 0 goes to 1.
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

        }
    }
}
