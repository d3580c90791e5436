/*
 * On enable, turns on each direct child. It then centres the save icon low on screen and forces it
 * on after 0.5 s, and after 5.5 s more moves it to the top centre and releases it.
 */
using UnityEngine;
using System.Collections;

public class EnableSplash : MonoBehaviour {

    public AG_SaveIcon saveIcon;

	void OnEnable () {


        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }

        StartCoroutine("reconfigureSaveIcon");

	}

    IEnumerator reconfigureSaveIcon()
    {

        yield return new WaitForSeconds(0.5f);

        saveIcon.screenPos = new Vector2(0.5f, 0.27f);
        saveIcon.forceOn = true;

        yield return new WaitForSeconds(5.5f);

        saveIcon.screenPos = new Vector2(0.5f, 0.92f);
        // This hides the icon at once. AG_SaveIcon would hide it only on a later Update, and only
        // if both save managers are idle.
        saveIcon.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 0));
        saveIcon.forceOn = false;

        yield return null;
    }
}
