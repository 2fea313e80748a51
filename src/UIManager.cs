/*
 * Owns the level's UI: star icons lit during play, the pause page, and the end page. GameEnded
 * triggers the end page, and DisplayResults fills it in from GameManager's counts.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [SerializeField] private List<Animator> starUIList = new List<Animator>();
    [SerializeField] private Animator endPage;
    [SerializeField] private Sprite starSp;
    [SerializeField] private List<Image> starsEnd = new List<Image>();

    [SerializeField] private GameObject success, fail, homeBtn;

    [SerializeField] private GameObject pausePage;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        GameManager.GameEnded += GameEnded;
    }

    private void OnDisable()
    {
        GameManager.GameEnded -= GameEnded;
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void DisplayStar(int i)
    {
        // Indexes past the number of star icons are ignored, so stars beyond the icon count show
        // nothing.
        if (i >= starUIList.Count) return;
        starUIList[i].SetTrigger("activate");
    }

    private void GameEnded()
    {
        endPage.SetTrigger("activate");
    }

    /// <summary>
    /// Levels with no stars hide every end-screen star image. Otherwise the first starCollected
    /// images get the filled sprite, so starsEnd needs that many entries; with 2 of 3 stars, images
    /// 0 and 1 change and image 2 keeps its default.
    /// </summary>
    public void DisplayResults()
    {
        int starCollected = GameManager.instance.GetTotalStarsCollected;
        if(GameManager.instance.GetTotalStars == 0)
        {
            for (int i = 0; i < starsEnd.Count; i++)
            {
                starsEnd[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < starCollected; i++)
            {
                starsEnd[i].sprite = starSp;
            }
        }

        homeBtn.SetActive(true);

        // Exactly one of the success and fail panels is shown.
        bool failed = GameManager.instance.LevelFailed;
        fail.SetActive(failed);
        success.SetActive(!failed);
    }

    public void DisplayPause(bool display)
    {
        pausePage.SetActive(display);
    }
}
