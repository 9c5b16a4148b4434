/*
 * Keeps the most recent log lines in memory and pushes them to LoggerView as one block of text.
 * Log is static and records only when an instance exists and its object is active in the
 * hierarchy. Each message gets a running number as a prefix and a trailing newline, the oldest
 * lines are dropped once MaxMessages is exceeded, and the view is refreshed when one exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weldedex.DebugTools
{
	public class Logger : MonoBehaviour
	{
		#region Properites
		private static Logger instance;

		public static Logger Instance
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
			
		public static bool IsAvaible
		{
			get
			{
				bool isAvaibleFlag = instance != null;
				bool isActivated = isAvaibleFlag && Logger.Instance.gameObject.activeInHierarchy;

				return isActivated;
			}
		}
		
		[SerializeField]
		private int maxMessages = 10;
		
		public int MaxMessages
		{
			get
			{
				return this.maxMessages;
			}

			set
			{
				// Negative values are stored as 0, which makes the log keep no lines at all.
				this.maxMessages = Mathf.Max( 0, value );
			}
		}

		private int LogCount
		{
			set;
			get;
		}

		/// <summary>
		/// Reading this property trims the list before returning it, so a message just added in Log
		/// is counted against the limit only on the next read. For example, with MaxMessages 10,
		/// the 11th Log leaves 11 lines until GenerateCompleteLogMeaage or a later Log reads the
		/// list again.
		/// </summary>
		private LinkedList<string> LogMessages
		{
			get
			{
                // process message count to assure that  count is in maxMessages range
                this.InternalyProcessMessageCount();
                // return messages
                return this.logMessages;
			}
		}

		private string LogBegin
		{
			get
			{
				// LogCount counts every message logged and is never reset, so the prefix keeps
				// rising after old lines are trimmed; the 12th message starts with "12: ".
				return ("" + LogCount + ": ");
			}
		}

		private string LogEnd
		{
			get
			{
				return "\n";
			}
		}
		#endregion

		#region Fields
		#endregion

		#region Public interface
		public static void Log( string message )
		{
			if( IsAvaible )
			{
				Logger logger = Logger.Instance;

				logger.LogCount++;
				logger.LogMessages.AddLast( logger.LogBegin + message + logger.LogEnd );
				logger.RefreshView();
			}
		}
		
		public void RefreshView()
		{
			if( LoggerView.IsAvaible )
			{
				LoggerView.Instance.SetText( GenerateCompleteLogMeaage() );
			}
		}
		#endregion

		#region Private fields
		#endregion

		#region Unity API
		private void Awake()
		{
			// initialize this instance
			Logger.Instance = this;
		}
		#endregion

		#region Private interface
		private LinkedList<string> logMessages = new LinkedList<string>();

		private void InternalyProcessMessageCount()
		{
			while( this.logMessages.Count > this.MaxMessages )
			{
				this.logMessages.RemoveFirst();
			}
		}

		private string GenerateCompleteLogMeaage()
		{
			System.Text.StringBuilder tempBuilder = new System.Text.StringBuilder();

			foreach( string messgae in LogMessages )
			{
				tempBuilder.Append( messgae );
			}

			return tempBuilder.ToString();
		}
		#endregion
		#region Unity API
		#endregion
	}
}
