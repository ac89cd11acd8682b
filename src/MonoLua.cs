/*
 * Owns one static LuaState and the Lua entry points every C# caller goes through. Init must run
 * first: it keeps the asset bundle, runs loader.lua from it and caches the global functions for
 * creating instances, calling instance and static functions, and resuming coroutines. It then adds
 * a MonoLua component to GlobalData.GlobalGameObject so that its Update drives the coroutine
 * resumer each frame. Before Init the function fields are null.
 */
using System.Collections.Generic;
using Common;
using LuaInterface;
using UnityEngine;
using Object=UnityEngine.Object;

public class MonoLua : MonoBehaviour
{
    private static IAssetBundle _lua;
    private static LuaState _luaState;
    private static LuaFunction _luaCreate;
    private static LuaFunction _luaCall;
    private static LuaFunction _luaCoroutine;
    private static LuaFunction _luaCallStatic;

    public static void Init(IAssetBundle lua)
    {
        _lua = lua;

        _luaState = new LuaState();
        var loaderLua = (TextAsset) _lua.Load("loader.lua");
        _luaState.DoString(loaderLua.text);
        _luaCreate = _luaState.GetFunction("__CreateInstance__");
        _luaCall = _luaState.GetFunction("__CallFunction__");
        _luaCoroutine = _luaState.GetFunction("__ResumeCoroutines__");
        _luaCallStatic = _luaState.GetFunction("__CallStaticFunction__");

        GlobalData.GlobalGameObject.AddComponent<MonoLua>();
    }

    public static void CreateInstance(string className, List<object> externVars)
    {
        _luaCreate.Call(className, externVars);
    }

    public static object[] CallLuaStatic(string klass, string name, params object[] args)
    {
        return _luaCallStatic.Call(klass, name, args);
    }

    public static object[] CallLuaBehaviour(int id, string name, params object[] args)
    {
        return _luaCall.Call(id, name, args);
    }

    /// <summary>
    /// Objects without a LuaBehaviour fall back to SendMessage. Only the first argument is passed,
    /// or null when there are none, and the method returns null since SendMessage gives back no
    /// value.
    /// </summary>
    public static object[] CallLuaBehaviour(GameObject obj, string name, params object[] args)
    {
        var mono = obj.GetComponent<LuaBehaviour>();
        if (mono != null)
            return CallLuaBehaviour(mono.Id, name, args);

        object arg = args == null || args.Length == 0 ? null : args[0];
        obj.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);

        return null;
    }

    /// <summary>
    /// Looks up &lt;name&gt;.lua in the bundle given to Init; a missing or non-text asset gives
    /// null.
    /// </summary>
    public static string GetScriptByModuleName(string name)
    {
        var luaFile = _lua.Load(string.Format("{0}.lua", name)) as TextAsset;

        return luaFile == null ? null : luaFile.text;
    }

    private void Update()
    {
        _luaCoroutine.Call(Time.deltaTime);
    }
}
