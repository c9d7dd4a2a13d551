/*
 * Shows a consent prompt and passes the answer to the StartApp SDK, which is initialised only once
 * a choice or the timeout arrives. Start wires both buttons, falling back to the canvas's first
 * and second child Button when none is assigned. It then starts a ten-second timer that, if
 * nothing is pressed, answers the same way Yes does, storing 0 under "gdpr".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StartApp;

public class ConsentDialog : MonoBehaviour
{
    public Button yes;
    public Button no;
    
    private Canvas thisCanvas;

    WaitForSeconds wfs = new WaitForSeconds(10);

    void Start()
    {
        thisCanvas = GetComponent<Canvas>();
        
        if (yes == null)
        {
            yes = thisCanvas.GetComponentsInChildren<Button>()[0];
            // Clearing listeners added from script first leaves Yes as the only handler wired from
            // code.
            yes.onClick.RemoveAllListeners();
            yes.onClick.AddListener(() => Yes());
        }
        else
        {
            yes.onClick.RemoveAllListeners();
            yes.onClick.AddListener(() => Yes());
        }
        
        if (no == null)
        {
            no = thisCanvas.GetComponentsInChildren<Button>()[1];
            no.onClick.RemoveAllListeners();
            no.onClick.AddListener(() => No());
        }
        else
        {
            no.onClick.RemoveAllListeners();
            no.onClick.AddListener(() => No());
        }

      StartCoroutine(Wait());  
    }
    
    IEnumerator Wait()
    {
        yield return wfs;
        // Yes and No deactivate this same object, which also stops this coroutine, so the timeout
        // only acts when no button was pressed.
        thisCanvas.gameObject.SetActive(false);
        PlayerPrefs.SetInt("gdpr", 0);
        StartAppWrapper.init();
        // The timestamp is the milliseconds since the Unix epoch, in UTC.
        StartAppWrapper.setUserConsent("pas", (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds, true);
    }

    private void Yes()
    {
        PlayerPrefs.SetInt("gdpr", 0);
        thisCanvas.gameObject.SetActive(false);
        StartAppWrapper.init();
        StartAppWrapper.setUserConsent("pas", (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds, true);
    }
    
    private void No()
    {
        PlayerPrefs.SetInt("gdpr", 1);
        thisCanvas.gameObject.SetActive(false);
        StartAppWrapper.init();
        StartAppWrapper.setUserConsent("pas", (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds, false);
    }
}
