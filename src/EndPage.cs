/*
 * Passes a request to show the results straight to the UI manager.
 */
using UnityEngine;

public class EndPage : MonoBehaviour
{
    public void DisplayResults()
    {
        UIManager.instance.DisplayResults();
    }
}
