/*
 * On start, calls UIDrawCall.ReleaseAll and GCCollector.GCCollect, waits for unused assets to
 * unload, then asynchronously loads the scene named in the serialized Scene field.
 */
using UnityEngine;
using System.Collections;
using Utils;
using UnityEngine.SceneManagement;

public class Destroyer : MonoBehaviour
{
    [SerializeField]
    string Scene;

    IEnumerator Start()
    {
        UIDrawCall.ReleaseAll();
        GCCollector.GCCollect();
        AsyncOperation res = Resources.UnloadUnusedAssets();
        // Waiting here lets the unload finish before the scene load starts.
        yield return res;
        Debug.Log("Load scene " + Scene);
        AsyncOperation asc = SceneManager.LoadSceneAsync(Scene);
        yield return asc;

    }
}
