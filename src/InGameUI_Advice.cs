/*
 * Shows or hides the assigned Advice object by toggling its active state.
 */
using UnityEngine;

public class InGameUI_Advice : MonoBehaviour
{
    public GameObject Advice;

    public void Show_Advice()
    {
        Advice.SetActive(true);
    }

    public void Hide_Advice()
    {
        Advice.SetActive(false);
    }
}
