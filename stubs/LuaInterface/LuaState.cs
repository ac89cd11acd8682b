// Stand-in for the LuaInterface bridge (LuaState, LuaFunction, LuaTable), handing on to NLua.
// Lua tables and functions come back wrapped in these types; .NET objects reach Lua as userdata.
using System;
using System.Collections;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        private readonly NLua.Lua _lua = new NLua.Lua();

        public LuaState()
        {
            // Strings cross as UTF-8 (NLua's default, ASCII, turns every Chinese name into "???").
            _lua.State.Encoding = System.Text.Encoding.UTF8;
            // Lets the scripts `import` .NET assemblies and namespaces.
            _lua.LoadCLRPackage();
        }

        public object[] DoString(string chunk)
        {
            return LuaValue.WrapAll(_lua.DoString(chunk));
        }

        public LuaFunction GetFunction(string name)
        {
            var f = _lua[name] as NLua.LuaFunction;
            return f == null ? null : new LuaFunction(f);
        }

        public void Dispose()
        {
            _lua.Dispose();
        }
    }

    public class LuaFunction
    {
        internal readonly NLua.LuaFunction Inner;

        internal LuaFunction(NLua.LuaFunction inner)
        {
            Inner = inner;
        }

        public object[] Call(params object[] args)
        {
            return LuaValue.WrapAll(Inner.Call(Array.ConvertAll(args ?? new object[0], LuaValue.Unwrap)));
        }
    }

    public class LuaTable
    {
        internal readonly NLua.LuaTable Inner;

        internal LuaTable(NLua.LuaTable inner)
        {
            Inner = inner;
        }

        public ICollection Keys
        {
            get { return Inner.Keys; }
        }

        public object this[object key]
        {
            get { return LuaValue.Wrap(Inner[key]); }
            set { Inner[key] = LuaValue.Unwrap(value); }
        }
    }

    internal static class LuaValue
    {
        public static object Wrap(object value)
        {
            var table = value as NLua.LuaTable;
            if (table != null)
            {
                return new LuaTable(table);
            }
            var f = value as NLua.LuaFunction;
            return f != null ? new LuaFunction(f) : value;
        }

        public static object[] WrapAll(object[] values)
        {
            return values == null ? new object[0] : Array.ConvertAll(values, Wrap);
        }

        public static object Unwrap(object value)
        {
            if (value is LuaTable)
            {
                return ((LuaTable) value).Inner;
            }
            return value is LuaFunction ? ((LuaFunction) value).Inner : value;
        }
    }
}
