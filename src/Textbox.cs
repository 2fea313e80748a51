using UnityEngine;

/// <summary>
/// Drives the tutorial text box animator; the opened and closed callbacks are meant for animation
/// events.
/// </summary>
public class Textbox : MonoBehaviour
{
    [SerializeField] private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenTextBox()
    {
        anim.SetTrigger("open");
    }

    public void CloseTextBox()
    {
        anim.SetTrigger("close");
        // Cleared immediately on close so tutorial input is ignored during the close animation.
        TutorialManager.instance.textBoxDisplayed = false;
    }

    public void TextBoxOpened()
    {
        TutorialManager.instance.textBoxDisplayed = true;
    }

    public void TextBoxClosed()
    {
    }
}
