using UnityEngine;

/// <summary>
/// Swaps the tutorial button for play once the tutorial has been finished.
/// </summary>
public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject tutorialBtn;
    [SerializeField] private GameObject playBtn;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("TutorialDone") == 1)
        {
            tutorialBtn.SetActive(false);
            playBtn.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
