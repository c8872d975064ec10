// Stand-in for NGUI's EventDelegate: a handler named by its target and method name (private too),
// called with its Parameters; Execute runs a list of them, as a click or a submit does.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public class Parameter
	{
		public object value;

		public Parameter()
		{
		}

		public Parameter(object obj)
		{
			value = obj;
		}
	}

	private MonoBehaviour m_pTarget;
	private string m_strMethodName;
	private MethodInfo m_pMethod;
	private Parameter[] m_pParameters = new Parameter[0];

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_pTarget = target;
		m_strMethodName = methodName;

		// The method is looked up on the target's own type first, then on its base types, so a
		// private handler of a base class is found as well.
		if (target == null)
			return;

		BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type type = target.GetType(); type != null && m_pMethod == null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name == methodName)
				{
					m_pMethod = method;
					break;
				}
			}
		}

		if (m_pMethod == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return;
		}

		// One parameter slot per argument of the method; callers fill them by index.
		ParameterInfo[] infos = m_pMethod.GetParameters();
		m_pParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; ++i)
			m_pParameters[i] = new Parameter();
	}

	public MonoBehaviour target
	{
		get { return m_pTarget; }
	}

	public string methodName
	{
		get { return m_strMethodName; }
	}

	public Parameter[] parameters
	{
		get { return m_pParameters; }
	}

	public bool Execute()
	{
		// A destroyed target is skipped, as the handler's object is gone.
		if (m_pMethod == null || m_pTarget == null)
			return false;

		object[] args = new object[m_pParameters.Length];
		for (int i = 0; i < args.Length; ++i)
			args[i] = m_pParameters[i] != null ? m_pParameters[i].value : null;

		try
		{
			m_pMethod.Invoke(m_pMethod.IsStatic ? null : m_pTarget, args);
		}
		catch (TargetInvocationException e)
		{
			// The handler's own exception goes on to the caller, as if it had been called directly.
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;

		// A handler may clear or refill the list it was called from, so a copy is walked.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null)
				copy[i].Execute();
		}
	}
}
