/*
 * Initialize hides the warning. Show turns it on for two seconds, and a repeated Show restarts
 * that count because the pending hide is stopped first.
 */
using UnityEngine;
using System.Collections;

public class TroopSizeWarning : MonoBehaviour {
    private WaitForSeconds showDuration = new WaitForSeconds(2f);

    public void Initialize() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(CR_Hide());
    }

    private IEnumerator CR_Hide() {
        yield return showDuration;
        gameObject.SetActive(false);
    }
}
