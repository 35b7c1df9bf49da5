// Stand-in for the receiver object the ad network and Facebook SDKs keep in the scene: their native
// side answers on a later frame. The stand-ins of those SDKs queue their callbacks here, and they
// run in the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PluginCallbacks : MonoBehaviour
{
    static PluginCallbacks receiver;
    readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();

    internal static void NextFrame(Action callback)
    {
        if (receiver == null)
        {
            GameObject go = new GameObject("PluginCallbacks");
            DontDestroyOnLoad(go);
            receiver = go.AddComponent<PluginCallbacks>();
        }
        receiver.queued.Add(new KeyValuePair<int, Action>(Time.frameCount, callback));
    }

    void Update()
    {
        List<KeyValuePair<int, Action>> due = queued.FindAll(q => q.Key < Time.frameCount);
        queued.RemoveAll(q => q.Key < Time.frameCount);
        foreach (KeyValuePair<int, Action> q in due)
        {
            try { q.Value(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
