/*
 * Keeps the most recently awakened instance in SDS and shows secondary objective texts from SecObj
 * in a dialog found by child index. The dialog is hidden half a second after OK.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SecondaryDialogueScript : MonoBehaviour {

    public string[] SecObj;
    public static SecondaryDialogueScript SDS;
    void Awake()
    {
        SDS = this;
    }

    public void SecondaryText(int i)
    {
        // This depends on the hierarchy: child 6, then child 0, then child 5 must carry a Text.
        // Child 6 is the dialog that CloseObj hides.
        gameObject.transform.GetChild(6).GetChild(0).GetChild(5).GetComponent<Text>().text = SecObj[i];
    }

    public void OKButton()
    {
        StartCoroutine(CloseObj());
    }

    public IEnumerator CloseObj()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.GetChild(6).gameObject.SetActive(false);

    }
}
