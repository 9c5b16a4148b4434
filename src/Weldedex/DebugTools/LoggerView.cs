/*
 * Holds a static instance, set in Awake, that Logger uses to show its collected text on a label.
 * Each time it is enabled it asks Logger to push the current text, which needs a Logger instance
 * to exist already.
 */
using UnityEngine;


namespace Weldedex.DebugTools
{
	public class LoggerView : MonoBehaviour 
	{
		#region Public interface
		public static LoggerView Instance
		{
			get
			{
				return instance;
			}

			private set
			{
				instance = value;
			}
		}
		private static LoggerView instance;

		public static bool IsAvaible
		{
			get
			{
				return instance != null;
			}
		}
		#endregion

		#region Fields
		[SerializeField]
		private UILabel textLabel;
		#endregion

		#region Public interface
		private UILabel TextLabel
		{
			get
			{
				return this.textLabel;
			}
		}

		public void SetText( string text )
		{
			TextLabel.text = text;
		}
		#endregion

		#region Unity API
		private void Awake()
		{
			LoggerView.Instance = this;
		}

		private void OnEnable()
		{
			Logger.Instance.RefreshView();
		}
		#endregion
	}
}
