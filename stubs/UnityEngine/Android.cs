// Stand-in of the Android host activity, for running these scripts here: the activity's methods
// are not run; each call is printed on standard output and kept in AndroidJavaObject.calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static List<string> calls = new List<string>();

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

		public void Call(string methodName, params object[] args) => Record(methodName, args);

		public void CallStatic(string methodName, params object[] args) => Record("static " + methodName, args);

		void Record(string method, object[] args)
		{
			string call = method + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
			calls.Add(call);
			Console.WriteLine("activity: " + call);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
