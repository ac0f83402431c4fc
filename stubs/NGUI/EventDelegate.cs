// Stand-in for NGUI's EventDelegate: a method named on a target script, called by reflection.
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

[System.Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public bool Execute() {
		if(target == null)
			return false;
		// Walks up the types, so private methods of base classes are found too.
		for(System.Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if(method != null) {
				try {
					method.Invoke(target, null);
				} catch(TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list) {
		if(list == null)
			return;
		for(int i = 0; i < list.Count; i++) {
			if(list[i] != null)
				list[i].Execute();
		}
	}
}
