using System.Collections;
using UnityEngine;

namespace UnityExtentions
{
	/// <summary>
	/// The project's small MonoBehaviour helpers: delayed calls run as coroutines on the caller, and
	/// child and renderer look-ups.
	/// </summary>
	public static class MonobehaviourExtention
	{
		public delegate void ActionToMake();

		/// <summary>
		/// Runs the action after the given scaled time, as a coroutine started on mb.
		/// </summary>
		public static void Delay<T>(this T mb, ActionToMake action, float seconds) where T : MonoBehaviour
		{
			mb.StartCoroutine(DelayCoroutine(action, seconds));
		}

		/// <summary>
		/// Runs the action on the next frame, as a coroutine started on mb.
		/// </summary>
		public static void DelayOneFrame<T>(this T mb, ActionToMake action) where T : MonoBehaviour
		{
			mb.StartCoroutine(DelayOneFrameCoroutine(action));
		}

		public static bool Not(this MonoBehaviour mb, bool value)
		{
			return !value;
		}

		/// <summary>
		/// Depth-first search of the children (not t itself) for the first one whose name contains
		/// part; null when none does.
		/// </summary>
		public static Transform FindChildrenContaining(this Transform t, string part)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.name.Contains(part))
				{
					return child;
				}
				Transform found = child.FindChildrenContaining(part);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static SkinnedMeshRenderer SkinnedMeshRenderer(this GameObject g)
		{
			return g.GetComponentInChildren<SkinnedMeshRenderer>();
		}

		private static IEnumerator DelayCoroutine(ActionToMake action, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}

		private static IEnumerator DelayOneFrameCoroutine(ActionToMake action)
		{
			yield return null;
			action();
		}
	}
}
