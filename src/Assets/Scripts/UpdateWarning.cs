/*
 * Shows or hides this warning object as the flag says.
 */
using UnityEngine;

public class UpdateWarning : MonoBehaviour
{
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
