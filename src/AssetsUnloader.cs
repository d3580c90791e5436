/*
 * Persists across scene loads and frees unused assets repeatedly: each run waits for
 * Resources.UnloadUnusedAssets to complete and then five more seconds, then clears its handle so
 * that Update starts the next run.
 */
using UnityEngine;
using System.Collections;

public class AssetsUnloader : MonoBehaviour {

    private Coroutine unloadCoroutine;
    
	void Start () {

        DontDestroyOnLoad(gameObject);
        unloadCoroutine = StartCoroutine(Unload());

    }

    IEnumerator Unload()
    {
        yield return Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(5);
        unloadCoroutine = null;
    }
	
	// Update is called once per frame
	void Update () {

        if (unloadCoroutine == null)
        {
            unloadCoroutine = StartCoroutine(Unload());
        }
	}
}
