using System;
using System.Reflection;
using UnityEngine;
using ru.evrevex.logic;

/// <summary>
/// Base of the components. Do(name, values...) calls this component's method of that name, the most
/// derived one, with the values as its params array.
/// </summary>
public class GameComponentBase : MonoBehaviour, IGameComponent {
	public virtual event DLogicEvent OnResult;

	public virtual void Do(params object[] args) {
		string name = (string)args[0];
		object[] values = new object[args.Length - 1];
		Array.Copy(args, 1, values, 0, values.Length);

		for(Type type = GetType(); type != null; type = type.BaseType) {
			MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly,
			                                   null, new Type[] { typeof(object[]) }, null);
			if(method != null) {
				method.Invoke(this, new object[] { values });
				return;
			}
		}

		Debug.LogWarning(GetType().Name + " has no method " + name);
	}

	public virtual void Show(params object[] args) {
		gameObject.SetActive(true);
	}

	public virtual void Hide(params object[] args) {
		gameObject.SetActive(false);
	}
}
