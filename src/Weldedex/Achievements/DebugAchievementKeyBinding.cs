/*
 * Every frame, checks the reset key and each configured binding. A pressed reset key resets the
 * achievement manager if the manager implements IResetable. Each pressed binding key is logged to
 * the debug Logger and forwarded to the manager as a set, add or set-larger call with that
 * binding's value. GetKeyDown is true only on the frame the key goes down, so holding a key
 * triggers once.
 */
using UnityEngine;

using Weldedex.Achievements;

namespace Weldedex.Achievements
{
	public class DebugAchievementKeyBinding : MonoBehaviour 
	{	
		#region Nested types
		public enum AchievementType
		{
			Set,
			Add,
			SetLarger
		}

		[System.Serializable]
		public class AchievementKeyPair
		{
			[SerializeField]
			private AchievementType type;

			[SerializeField]
			private AchievementKeys achievement = AchievementKeys.Finnish_Act_One;

			[SerializeField]
			private KeyCode key = KeyCode.F3;

			[SerializeField]
			private int notifyValue = 1;

			public AchievementKeys Achievement
			{
				get
				{
					return this.achievement;
				}
			}

			public KeyCode Key
			{
				get
				{
					return this.key;
				}
			}

			public int Value
			{
				get
				{
					return notifyValue;
				}
			}

			public AchievementType Type
			{
				get
				{
					return this.type;
				}
			}
		}
		#endregion

		#region Puiblic interface
		private KeyCode AchievementResetKey
		{
			get
			{
				return achievementResetKey;
			}
		}

		private AchievementKeyPair[] Bindings
		{
			get
			{
				return this.bindings;
			}
		}
		#endregion

		[SerializeField]
		private AchievementKeyPair[] bindings = new AchievementKeyPair[0];

		[SerializeField]
		private KeyCode achievementResetKey = KeyCode.F2;

		#region Unity API
		private void Update()
		{
			AchievementManager achievementManager = AchievementManager.Instance;

			if( Input.GetKeyDown( this.AchievementResetKey ) )
			{
				AchievementManager.IResetable resetableManager = achievementManager as AchievementManager.IResetable;

				if( resetableManager != null )
				{
					resetableManager.ResetAchivements();
				}
			}

			// Bindings are checked independently, so two entries on the same key both run in the
			// same frame, in array order; an empty array does nothing.
			foreach( AchievementKeyPair pair in this.Bindings )
			{
				if( Input.GetKeyDown( pair.Key ) )
				{
					Weldedex.DebugTools.Logger.Log( string.Format( "D:Requested achievement {0}, call type: {1} with value {2}", pair.Achievement.ToString(), pair.Type.ToString(), pair.Value.ToString() ) );

					switch( pair.Type )
					{
						case AchievementType.Add:
							achievementManager.AddValueToStats( pair.Achievement, pair.Value );
							break;

						case AchievementType.Set:
							achievementManager.SetStatsValue( pair.Achievement, pair.Value );
							break;

						case AchievementType.SetLarger:
							achievementManager.SetLargerStatsValue( pair.Achievement, pair.Value );
							break;
					}
				}
			}
		}
		#endregion

	}
}
