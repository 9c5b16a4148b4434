// Stand-in for Unity's Animator (engine not rebuilt): keeps its parameters and a current state; no state machine runs, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_NameHash;

		// Hash of the full path, e.g. Animator.StringToHash("Base Layer.Idle").
		public int nameHash { get { return m_NameHash; } }
	}

	public class Animator : Behaviour
	{
		// Host-facing: the layer's entry state, and how long another state entered by CrossFade lasts before the
		// animator returns to the entry state (as an exit-time transition would).
		public string entryState = "Idle";
		public float stateLength = 1f;

		[System.NonSerialized] private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		[System.NonSerialized] private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		[System.NonSerialized] private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		[System.NonSerialized] private bool m_HasState;
		[System.NonSerialized] private int m_State;
		[System.NonSerialized] private float m_StateTime;

		// CRC-32 of the UTF-8 name, as Unity.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void SetFloat(string name, float value)
		{
			floats[StringToHash(name)] = value;
		}

		public void SetFloat(int id, float value)
		{
			floats[id] = value;
		}

		public float GetFloat(string name)
		{
			return GetFloat(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			float v;
			return floats.TryGetValue(id, out v) ? v : 0f;
		}

		public void SetBool(string name, bool value)
		{
			bools[StringToHash(name)] = value;
		}

		public void SetBool(int id, bool value)
		{
			bools[id] = value;
		}

		public bool GetBool(string name)
		{
			return GetBool(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			bool v;
			return bools.TryGetValue(id, out v) && v;
		}

		public void SetInteger(string name, int value)
		{
			ints[StringToHash(name)] = value;
		}

		public void SetInteger(int id, int value)
		{
			ints[id] = value;
		}

		public int GetInteger(int id)
		{
			int v;
			return ints.TryGetValue(id, out v) ? v : 0;
		}

		void EnsureState()
		{
			if (!m_HasState)
			{
				Enter("Base Layer." + entryState);
			}
		}

		void Enter(string fullName)
		{
			Enter(StringToHash(fullName));
		}

		void Enter(int fullHash)
		{
			m_HasState = true;
			m_State = fullHash;
			m_StateTime = 0f;
		}

		// Switches to the state at once ("Name" or "Base Layer.Name").
		public void CrossFade(string stateName, float transitionDuration)
		{
			Enter(stateName.LastIndexOf('.') >= 0 ? stateName : "Base Layer." + stateName);
		}

		public void CrossFade(int stateNameHash, float transitionDuration)
		{
			Enter(stateNameHash);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureState();
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_NameHash = m_State;
			return info;
		}

		private void Update()
		{
			EnsureState();
			m_StateTime += Time.deltaTime;
			if (m_StateTime >= stateLength && m_State != StringToHash("Base Layer." + entryState))
			{
				Enter("Base Layer." + entryState);
			}
		}
	}
}
