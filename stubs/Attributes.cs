// Stand-in for the engine: script attributes and small enums.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenuAttribute : Attribute
	{
		/// <summary>
		/// Drops menuName, which Unity keeps as the component's menu path.
		/// </summary>
		public AddComponentMenuAttribute(string menuName)
		{
		}
	}

	public enum KeyCode
	{
		A, D, S, W, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum QualityLevel
	{
		Fastest,
		Fast,
		Simple,
		Good,
		Beautiful,
		Fantastic
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}
