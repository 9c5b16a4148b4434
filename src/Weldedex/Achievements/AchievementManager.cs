/*
 * Replays achievement stat requests that failed earlier, using stored integers keyed by
 * achievement name. When a request fails, its callback saves the value under the key's name and
 * the request type under that name plus a suffix. Once Instance and KeyBinding are both set, Start
 * or OnEnable runs a coroutine that checks one enum name per delay. It sends any stored request to
 * the matching virtual stat method and then deletes both stored entries. The stat and
 * authentication methods here do nothing, so subclasses supply them.
 */
using UnityEngine;
using System.Collections;

namespace Weldedex.Achievements{	
	public abstract class AchievementManager : MonoBehaviour{	
		#region Properties
		private static AchievementManager instance;
		protected static readonly string RequestTypeKeySuffix = "_Type";
		
		public static AchievementManager Instance { 
			get {
				return instance;
			}
			protected set {
				instance = value;
			}
		}
		protected virtual bool IsFullyInitialized {
			get {
				bool isInitialized = true;
				bool isFullyInitialized = false;
				
				bool instanceReady = (Instance != null);
				bool keyBindingReady = (KeyBinding != null);
				
				// Equality binds tighter than &&, so this is true only when both Instance and
				// KeyBinding are non-null.
				isFullyInitialized = instanceReady && keyBindingReady == isInitialized;
	
				return isFullyInitialized;
			}
		}
		protected virtual AchievementKeysBindings KeyBinding { get; set; }
		protected virtual UnityEngine.SocialPlatforms.ILocalUser LocalUser { get; set; }
		protected virtual float RetryDelay { 
			get {
				return 10f;
			}
		}
		protected enum Type{
			Set,
			SetLarger,
			Add
		};
		
		protected class AchievementRequestCallback{
			protected AchievementManager.Type requestType = 0;
			protected AchievementKeys key;
			protected int value = 1;
			
			public AchievementRequestCallback(AchievementKeys forKey, AchievementManager.Type forType, int forValue){
				key = forKey;
				requestType = forType;	
				value = forValue;
			}
			
			private AchievementRequestCallback(){}
			
			public virtual void Callback(bool succeded){
				if(!succeded){
					SaveRequestToRetryLater();	
				}
			}
			public virtual void SaveRequestToRetryLater(){
				// Storing under the key's enum name lets RequestRetryLoop find the entry with
				// HasKey, and a later failure for the same key overwrites the earlier value.
				StoredData.SaveIntValue(key.ToString(), value);
				StoredData.SaveIntValue(key.ToString() + RequestTypeKeySuffix, (int)requestType);
				
			}
		}
		
		/// <summary>
		/// Allows achievments to be resetable by implementing this interface
		/// </summary>
		public interface IResetable{
			void ResetAchivements();
		}
		#endregion		
		#region Methods
		protected virtual void Awake()
		{
			
		}
		protected virtual void Start(){
			KeyBinding = AchievementKeysBindings.Instance;	
			if(IsFullyInitialized){
				// Stopping first keeps two loops from running if OnEnable already started one.
				StopCoroutine("RequestRetryLoop");
				StartCoroutine("RequestRetryLoop");
			}
					
		}
		/// <summary>
		/// On enable the loop starts only if Instance and KeyBinding are already set.
		/// </summary>
		protected virtual void OnEnable(){
			if(IsFullyInitialized){
				StartCoroutine("RequestRetryLoop");
				
			}
			
		}
		protected virtual void OnDisable(){
			StopCoroutine("RequestRetryLoop");	
		}
		
		public virtual void RequestAuthentication()
		{
				
		}
		
		public virtual void SetStatsValue(AchievementKeys key, int value = 1){
			
		}		
		public virtual void SetLargerStatsValue(AchievementKeys key, int value = 1){
			
		}		
		public virtual void AddValueToStats(AchievementKeys key, int value = 1)
		{
			
		}
		
		public virtual IEnumerator RequestRetryLoop()
		{
			string[] achievementKeys = System.Enum.GetNames( typeof(AchievementKeys) );
			int index = 0;
			// The loop also ends once the object goes inactive, and OnDisable stops it directly.
			while(gameObject.activeInHierarchy)
			{
				string key = achievementKeys[index];
				if (StoredData.HasKey(key)){
					int value = StoredData.LoadIntValue(key);
					Type requestType = (Type)StoredData.LoadIntValue(key + RequestTypeKeySuffix);
					
					AchievementKeys keyType = (AchievementKeys) System.Enum.Parse( typeof(AchievementKeys), key);
						
					switch(requestType){
						case Type.Add:
							AddValueToStats(keyType, value);
						break;
						case Type.Set:
							SetStatsValue(keyType, value);
						break;
						case Type.SetLarger:
							SetLargerStatsValue(keyType, value);
						break;
						
					}
					// Both entries are removed right after dispatch, so each saved request is
					// replayed once.
					StoredData.RemoveKey(key);
					StoredData.RemoveKey(key + RequestTypeKeySuffix);
				}
				
				// Cycles through every name; for example, with 5 keys and a 10-second delay, each
				// key is checked once every 50 seconds.
				index = (index + 1) % achievementKeys.Length;
				
				yield return new WaitForSeconds(RetryDelay);
			}
		}
		
		#endregion
	}
}
