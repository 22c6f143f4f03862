// Stand-in for Unity's UnityEvent as used by UI events (not Unity's code): persistent calls (target, method, argument).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
	[Serializable]
	public class PersistentCall
	{
		/// <summary>
		/// Unity's persistent calls can also carry a float or a UnityEngine.Object argument, but
		/// this stub has only these three argument kinds besides none.
		/// </summary>
		public const int NoArg = 0, IntArg = 1, BoolArg = 2, StringArg = 3;

		public Object target;
		public string method;
		public int intArg;
		public bool boolArg;
		public string stringArg;
		public int argKind;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> calls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string method) => Add(target, method, PersistentCall.NoArg, 0, false, null);
		public void AddPersistentListener(Object target, string method, int arg) => Add(target, method, PersistentCall.IntArg, arg, false, null);
		public void AddPersistentListener(Object target, string method, bool arg) => Add(target, method, PersistentCall.BoolArg, 0, arg, null);
		public void AddPersistentListener(Object target, string method, string arg) => Add(target, method, PersistentCall.StringArg, 0, false, arg);

		void Add(Object target, string method, int kind, int i, bool b, string s)
		{
			calls.Add(new PersistentCall { target = target, method = method, argKind = kind, intArg = i, boolArg = b, stringArg = s ?? string.Empty });
		}

		// Persistent calls (by reflection, public or private; a call whose target is gone is skipped).
		public void Invoke()
		{
			foreach (PersistentCall call in calls.ToArray())
			{
				if (call.target == null || string.IsNullOrEmpty(call.method))
					continue;
				object arg = call.argKind == PersistentCall.IntArg ? call.intArg
					: call.argKind == PersistentCall.BoolArg ? call.boolArg
					: call.argKind == PersistentCall.StringArg ? (object)call.stringArg : null;
				Type argType = arg?.GetType();
				MethodInfo m = Find(call.target.GetType(), call.method, argType);
				if (m == null)
				{
					Debug.LogError("Persistent call: no method " + call.method + "(" + argType?.Name + ") on " + call.target.GetType().Name);
					continue;
				}
				m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
			}
		}

		static MethodInfo Find(Type type, string name, Type argType)
		{
			Type[] args = argType == null ? Type.EmptyTypes : new[] { argType };
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (m != null)
					return m;
			}
			return null;
		}
	}
}
