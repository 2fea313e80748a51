/*
 * Sets up one level button in the selection menu from saved progress, then loads that level's
 * scene when clicked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    [SerializeField] private int level;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Button button;
    [SerializeField] private List<GameObject> stars = new List<GameObject>();
    [SerializeField] private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        string lvl = level.ToString();
        text.text = lvl;
        // A level unlocks once the previous one is recorded as completed; level 1 stays open
        // because a missing key reads 0.
        button.interactable = PlayerPrefs.GetInt("LevelsCompleted") >= level - 1;
        int starCount = PlayerPrefs.GetInt(lvl + "_stars");
        // Needs at least as many star objects as the saved count.
        for (int i = 0; i < starCount; i++)
        {
            stars[i].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Clicked()
    {
        audioSource.Play();
        // The 0.7 s delay lets the click sound play before the scene changes.
        Invoke("LoadScene", 0.7f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(level + 2);
    }
}
