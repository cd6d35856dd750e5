// Stand-in for the UnityScript runtime (UnityScript.Lang, Boo.Lang.Runtime) that compiled scripts call.
// Not its code; only what the scripts call.
using System;
using System.Collections;

namespace UnityScript.Lang {
	public class Array : ArrayList {
		public Array(params object[] items) : base(items) { }
		public System.Array ToBuiltin(Type type) => ToArray(type);
	}

	public static class UnityRuntimeServices {
		public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();
		public static void Update(IEnumerator enumerator, object newValue) { }
	}
}

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static object Coerce(object value, Type toType) => toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
	}
}
