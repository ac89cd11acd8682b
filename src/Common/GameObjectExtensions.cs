/*
 * Lets any GameObject call a named Lua behaviour function through MonoLua, handing back what
 * MonoLua returns.
 */
using UnityEngine;

namespace Common
{
    public static class GameObjectExtensions
    {
        public static object[] CallLuaBehaviour(this GameObject gameObject, string name, params object[] args)
        {
            return MonoLua.CallLuaBehaviour(gameObject, name, args);
        }
    }
}
