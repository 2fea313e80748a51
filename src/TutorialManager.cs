/*
 * Steps the tutorial through four text prompts, moving on when the player does the action the
 * prompt asks for. Textbox sets textBoxDisplayed once its box is open, and Update only reads input
 * while it is set. The last prompt reveals the level objects, and the GameEnded event closes the
 * box.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    [SerializeField] private Textbox textBox;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private GameObject objects;

    int currText;

    public bool textBoxDisplayed;

    List<string> Text = new List<string>() { "Press and hold left mouse button and drag the mouse around the screen to create a space wind.", "Release left mouse button to stop creating.\nYou can only make <b>one</b> space wind\nbut can you make it as long as you want.", "Press right mouse button to remove the space wind.",
    "Your main goal is to push the bubble towards the end point."};

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        SetNextTutorial();
    }
    private void OnEnable()
    {
        GameManager.GameEnded += GameEnded;
    }

    private void OnDisable()
    {
        GameManager.GameEnded -= GameEnded;
    }
    void Update()
    {
        // currText is the number of the prompt on screen: prompt 1 advances on a left press, 2 on
        // a left release, 3 on a right press, and 4 has no input step.
        if (!textBoxDisplayed) return;
        if(currText == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SetNextTutorial();
            }
        }
        if (currText == 2)
        {
            if (Input.GetMouseButtonUp(0))
            {
                SetNextTutorial();
            }
        }
        if (currText == 3)
        {
            if (Input.GetMouseButtonDown(1))
            {
                SetNextTutorial();
            }
        }
    }

    void SetNextTutorial()
    {
        StartCoroutine(DisplayTutorial());
    }

    /// <summary>
    /// currText rises first, so index currText - 1 picks the text; it must stay within 1 to 4. If a
    /// box is up, the flag is cleared at once so Update cannot advance twice. It then waits 0.8 s,
    /// closes the box, and waits 0.3 s before the 0.5 s gap and the next prompt.
    /// </summary>
    IEnumerator DisplayTutorial()
    {
        currText++;
        if (textBoxDisplayed)
        {
            textBoxDisplayed = false;
            yield return new WaitForSeconds(0.8f);
            textBox.CloseTextBox();
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.5f);
        text.text = Text[currText - 1];
        textBox.OpenTextBox();
        if (currText == 4)
            objects.SetActive(true);

    }

    private void GameEnded()
    {
        textBox.CloseTextBox();
    }
}
