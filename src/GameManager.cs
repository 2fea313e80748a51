/*
 * Holds the level's shared state: live bubble count, collected bubbles, stars, and whether the
 * game has ended. Bubbles and stars register on Start. Pops and collections then update the counts
 * until GameEnds raises GameEnded, plays the win or fail clip, and saves progress to PlayerPrefs.
 * It also pauses and resumes by setting the time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    private int totalStarsCollected;
    private int totalStars;
    private int totalBubbles;
    private int bubblesCollected;
    public static event System.Action GameEnded;
    public int GetTotalStarsCollected
    {
        get { return totalStarsCollected; }
    }
    public int GetTotalStars
    {
        get { return totalStars; }
    }

    [SerializeField] private AudioClip gameWin;
    [SerializeField] private AudioClip gameFail;
    private AudioSource source;

    private bool gameEnded;
    private void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Reads as failed when the live bubble count is zero, which after setup happens once every
    /// bubble has popped.
    /// </summary>
    public bool LevelFailed
    {
        get { return totalBubbles == 0; }
    }
    // Update is called once per frame
    void Update()
    {
        if (gameEnded)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    public void SetBubbleCount()
    {
        totalBubbles++;   
    }

    public void SetStarCount()
    {
        totalStars++;
    }

    /// <summary>
    /// A pop removes the bubble from the total, so the level ends when none remain or when all
    /// remaining bubbles are collected. With 3 bubbles and 2 collected, a third pop makes the total
    /// 2, which equals collected, so the level is won.
    /// </summary>
    public void SetBubblePop()
    {
        totalBubbles--;
        if(totalBubbles == 0 || bubblesCollected == totalBubbles)
        {
            GameEnds();
        }
    }

    public void BubbleCollected()
    {
        bubblesCollected++;
        if(bubblesCollected == totalBubbles)
        {
            GameEnds();
        }
    }

    public void StarsCollected()
    {
        // The post-increment passes the star's zero-based slot index before the count rises.
        UIManager.instance.DisplayStar(totalStarsCollected++);
    }

    private void Pause()
    {
        UIManager.instance.DisplayPause(true);
        // Time scale 0 halts physics and scaled deltaTime until Resume sets it back to 1.
        Time.timeScale = 0;
    }
    public void Resume()
    {
        UIManager.instance.DisplayPause(false);
        Time.timeScale = 1;
    }

    void GameEnds()
    {
        gameEnded = true;
        source.PlayOneShot(LevelFailed ? gameFail : gameWin);
        GameEnded?.Invoke();
        // The level number is the build index minus 2, matching LevelSelector loading level + 2;
        // level 0 is the tutorial.
        int buildIndex = SceneManager.GetActiveScene().buildIndex - 2;
        if (!LevelFailed)
        {
            if(buildIndex == 0)
            {
                PlayerPrefs.SetInt("TutorialDone", 1);
                // The tutorial only sets its flag and skips the level and star records.
                return;
            }

            if (PlayerPrefs.GetInt("LevelsCompleted") < buildIndex)
            {
                PlayerPrefs.SetInt("LevelsCompleted", buildIndex);
            }

            // The best star count is kept per level under the level number followed by _stars.
            if(PlayerPrefs.GetInt(buildIndex.ToString() + "_stars") < totalStarsCollected)
            {
                PlayerPrefs.SetInt(buildIndex.ToString() + "_stars", totalStarsCollected);
            }
        }
    }
}
