/*
 * Loads the prefabs one after another, each waiting for the previous, and collects what each load
 * hands back; the list goes to the callback or, with none given, into LatestResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ResourceLoader
{
    private static IEnumerator LoadMultiple(string[] prefabs, ProgressController ctrl, OnLoadMultipleComplete callback)
    {
        var objs = new List<Object>();
        foreach (var prefab in prefabs)
            yield return Instance.StartCoroutine(Load(prefab, ctrl, o => objs.Add(o)));

        var result = new LoadMultipleResult(objs);
        if (callback != null)
            callback(result);
        else
            LatestResult = result;
    }
}
