// Stand-in for the Unity engine (UnityEngine), not the engine: there is no Java VM. A class
// registered with Host.RegisterJavaClass answers CallStatic through the registered object's public
// methods; anything else answers the default value.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string m_className;

		public AndroidJavaClass(string className) { m_className = className; }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object result = Call(methodName, args);
			if (result == null) return default(T);
			if (result is T) return (T)result;
			return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		object Call(string methodName, object[] args)
		{
			object target;
			if (m_className == null || !World.s_javaClasses.TryGetValue(m_className, out target) || target == null) return null;
			if (args == null) args = new object[0];
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return Messages.Call(m, m.IsStatic ? null : target, args);
			return null;
		}
	}
}
