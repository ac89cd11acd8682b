/*
 * Maps string keys to types so classes can be named in config and created at runtime.
 */
using System;
using System.Collections.Generic;

namespace TaskLib{
	public class RuntimeCls {
		/// <summary>
		/// Static, so registrations are shared by every TaskManager.
		/// </summary>
		private static readonly Dictionary<string, Type> classDic = new Dictionary<string, Type>();

		public static void RegClass(string key, Type t) {
			// A later registration under the same key replaces the earlier type.
			classDic[key] = t;
		}

		/// <summary>
		/// Creates the type through its parameterless constructor; an unknown name gives null,
		/// which callers check.
		/// </summary>
		public static object GetClassInstance(string className) {
			if (classDic.ContainsKey(className)) {
				return Activator.CreateInstance(classDic[className]);
			} else {
				return null;
			}
		}
	}

}
