/*
 * Keeps one shared overlay alive while any request is pending. Display records a request and
 * creates the overlay if none exists. Remove, RemoveAll and the per-frame expiry check prune
 * requests, and Refresh then destroys the overlay once the list is empty.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// The waiting overlay: shown while any request to show it stands. A request with positive seconds
/// lapses by itself after that time; others stay until removed.
/// </summary>
public class Waiting : MonoBehaviour
{
    private const float DefaultSeconds = 30f;

    private class Request
    {
        public GameObject Owner;
        public float Until;
    }

    private static readonly List<Request> _requests = new List<Request>();
    private static Waiting _instance;

    public static void Display(float seconds = DefaultSeconds, GameObject owner = null)
    {
        // Zero or negative seconds store -1, which marks a request that never lapses; with the
        // default 30 and the clock at 100, Until is 130.
        _requests.Add(new Request { Owner = owner, Until = seconds > 0 ? Time.realtimeSinceStartup + seconds : -1f });
        if (_instance != null)
            return;
        var go = (GameObject)Instantiate(Resources.Load("Prefab/Popups/Waiting"));
        GlobalUtils.AddGameObjectChild(go, GlobalUtils.GetStretchGameObject(), false);
        _instance = go.GetComponent<Waiting>();
    }

    public static void Remove(GameObject owner)
    {
        // A null owner removes every request that was made without an owner.
        _requests.RemoveAll(r => r.Owner == owner);
        Refresh();
    }

    public static void RemoveAll()
    {
        _requests.Clear();
        Refresh();
    }

    private static void Refresh()
    {
        if (_requests.Count > 0 || _instance == null)
            return;
        Destroy(_instance.gameObject);
        _instance = null;
    }

    private void Update()
    {
        _requests.RemoveAll(r => r.Until >= 0 && r.Until <= Time.realtimeSinceStartup);
        Refresh();
    }
}
