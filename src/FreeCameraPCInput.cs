/*
 * Holds mouse camera settings, the zoom speed and a singleton reference for PC input. The members
 * here only store values, and Instance can be assigned only from inside the class.
 */
using UnityEngine;

public sealed class FreeCameraPCInput : MonoBehaviour
{
	[SerializeField]
	private FreeCameraInputFacade inputFacade;
	
	
	[SerializeField]
	[Tooltip("Skala szybkosci przy obracaniu kamera z uzyciem Prawego Przycisku Myszy.")]
	private Vector2 speedScaleWhenRMBDown = new Vector2(0.25f, -0.25f);
	
	[SerializeField]
	[Tooltip("Skala szybkosci przy obracaniu kamera przy zblizeniu kursora do krawedzi ekranu.")]
	private Vector2 speedScaleOnBoundaries = new Vector2(-0.25f, 0.25f);
	
	[SerializeField]
	[Tooltip("Maksymalna odleglosc kursora od krawedzi ekranu w pikselach, ktora powoduje przesuniecie kamery.")]
	private int screenBoundaryThinkess = 10; 
	
	[SerializeField]
	private float zoomSpeed = 0.05f;
	
	#region Singleton
	
	private static FreeCameraPCInput instance;

	public static FreeCameraPCInput Instance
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
	
	#endregion
	
	
	public float ZoomSpeed{
		get{return zoomSpeed;}
	}
	
	/// <summary>
	/// Uses Unity's mouse button numbering: 1 is the right button and 0 the left.
	/// </summary>
	private int RightMouseButtonIndex
	{
		get
		{
			return 1;
		}
	}
	
	private int LeftMouseButtonIndex
	{
		get
		{
			return 0;
		}
	}
	
	private Vector3 LastFrameMousePosition
	{
		get;
		set;
	}
}
