/*
 * Forwards Unity lifecycle calls (Awake, OnEnable, Start, Update, OnDisable) by name to a Lua
 * object through MonoLua.CallLuaBehaviour, which identifies that object by Id. The first read of
 * Id while it is below 1 runs CreateInstance. CreateInstance hands the Lua class name and a list
 * to MonoLua.CreateInstance: this component, its GameObject, its transform, then the
 * inspector-assigned extras. This class writes _id only through the public Id setter.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class LuaBehaviour : MonoBehaviour
{
    public static string PresetLuaClassName;

    public string LuaClassName;

    public GameObject[] ExternGameObjects;
    public MonoBehaviour[] ExternGameComponents;
    public string[] ExternSymbols;

    private int _id;

    public int Id
    {
        get
        {
            // If Id is still below 1 after CreateInstance, every later read calls CreateInstance
            // again.
            if (_id < 1)
                CreateInstance();
            return _id;
        }
        set { _id = value; }
    }

    private string ClassName
    {
        get
        {
            // A blank LuaClassName takes the static preset once and clears it, so a preset reaches
            // only the next component that reads its class name.
            if (string.IsNullOrEmpty(LuaClassName))
            {
                if (string.IsNullOrEmpty(PresetLuaClassName))
                    GameLog.LogError("Lua class name not set");
                else
                {
                    LuaClassName = PresetLuaClassName;
                    PresetLuaClassName = null;
                }
            }

            return LuaClassName;
        }
    }

    private void CreateInstance()
    {
        var externVars = new List<object>();
        externVars.Add(this);
        externVars.Add(gameObject);
        externVars.Add(transform);
        externVars.AddRange(ExternGameObjects);
        externVars.AddRange(ExternGameComponents);
        externVars.AddRange(ExternSymbols);

        MonoLua.CreateInstance(ClassName, externVars);
    }

    private void Awake()
    {
        MonoLua.CallLuaBehaviour(Id, "Awake");
    }

    private void OnEnable()
    {
        MonoLua.CallLuaBehaviour(Id, "OnEnable");
    }

    private void Start()
    {
        MonoLua.CallLuaBehaviour(Id, "Start");
    }

    private void Update()
    {
        MonoLua.CallLuaBehaviour(Id, "Update");
    }

    private void OnDisable()
    {
        MonoLua.CallLuaBehaviour(Id, "OnDisable");
    }
}
