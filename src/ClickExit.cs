/*
 * Quits the application when Click is called, typically from a button.
 */
using UnityEngine;

public class ClickExit : MonoBehaviour
{
    public void Click()
    {
        Application.Quit();
    }
}
