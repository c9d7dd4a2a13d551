/*
 * Each enabling pops the text up in Y, adds 100 drift points, and after two seconds shrinks it and
 * deactivates it for the next enabling.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DriftText : MonoBehaviour
{
     WaitForSeconds wfs = new WaitForSeconds(2f);

    void OnEnable()
    {
        LeanTween.scaleY(gameObject, 1f, 0.4f).setEaseInOutElastic();
        GameManager_.instance.driftPoint += 100;
        // Cancels a pending wait so that re-enabling restarts the full two seconds.
        StopAllCoroutines();
        StartCoroutine(ScaleBack());
    }

    IEnumerator ScaleBack()
    {
        yield return wfs;
        LeanTween.scaleY(this.gameObject, 0f, 0.4f).setEaseInOutElastic().setOnComplete(Disable);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
