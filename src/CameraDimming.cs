/*
 * A static instance captures the current screen into a texture, or takes a supplied texture, and
 * shows it on a background plane, then raises OnScreenshotSet. All static methods go through the
 * instance stored in Awake, so they need that Awake to have run. An object without a parent
 * destroys itself instead of becoming the instance.
 */
using UnityEngine;
using System.Collections;

public class CameraDimming : MonoBehaviour 
{
	private static CameraDimming _instance;

	[SerializeField]
	private Renderer backgroundPlane;

	[SerializeField]
	private Camera backgroundCamera;

	private	Texture2D _texture;

	private int screenWidth;

	private int screenHeight;

	[SerializeField]
	private float colorAlphaMax = 0.2f;

	void Awake()
	{
		// we check if we have a parent node
		if( this.transform.parent != null )
		{
			_instance = this;
		}
		else
		{
			Destroy( this.gameObject );
		}

		this.screenWidth = Screen.width;
		this.screenHeight = Screen.height;

		// The capture texture and the rectangle later read into it both use the screen size taken
		// here, in Awake.
		_texture = new Texture2D( screenWidth, screenHeight );
	}


	public delegate void ScreenshotSet();
	/// <summary>
	/// Raised after either a custom background or a captured screenshot has been placed on the
	/// plane.
	/// </summary>
	public static event ScreenshotSet OnScreenshotSet;
    
	public static void SetCustomBackground( Texture2D customBackground )
	{
		_instance.StartCoroutine( _instance.setCustomBackground( customBackground ) );
	}

	private void ClearPopups()
	{
		if( ShopView.Instance != null )
		{
			ShopView.Instance.EnsureThatShopIsClosed();
		}
		
		GameGUIController.Instance.FadeController.SetClearScreen();
    }

	/// <summary>
	/// Starts the capture coroutine and calls DimScreen right away without waiting, so dimming is
	/// requested before the screenshot is read at the end of the frame.
	/// </summary>
	public static void DimScreenAndSetScreenshot( float _dimTime = 0.5f )
	{
		_instance.StartCoroutine( _instance.setScreenshot() );
		DimScreen( _dimTime );
	}

	public static void DimScreen( float _dimTime = 0.5f )
	{
		if( _instance != null )
		{
		}
	}

	public static void UndimScreen( float _dimTime = 0.5f )
	{
		if( _instance != null )
		{
		}
	}

	public static void Disable()
	{
		_instance.StopAllCoroutines();
	}

	private IEnumerator setCustomBackground( Texture2D customBackground )
	{
		backgroundPlane.material.SetTexture( "_MainTex", customBackground );

		if( OnScreenshotSet != null )
		{
			OnScreenshotSet();
		}

		yield break;
	}

	/// <summary>
	/// The background plane is hidden before the capture so the old image is not in the new shot.
	/// Waiting for end of frame lets ReadPixels read the fully rendered frame.
	/// </summary>
	private IEnumerator setScreenshot()
	{
		//hide all popups
		this.ClearPopups();

		//hide background
		this.backgroundPlane.gameObject.SetActive( false );

		// wait till next frame
		yield return new WaitForEndOfFrame();

		//setting Texture2D for agregat plane on which we will make screen shot
		_texture.ReadPixels( new Rect( 0, 0, screenWidth, screenHeight ), 0, 0 );
		// Apply uploads the read pixels to the GPU; without it the plane would not show the new
		// capture.
		_texture.Apply();

		backgroundPlane.material.SetTexture( "_MainTex", _texture );
	
		backgroundCamera.aspect = 1;
		backgroundPlane.gameObject.SetActive( true );  

		// calling ScreenshotSet  event
		if( OnScreenshotSet != null )
		{
			OnScreenshotSet();
		}
	}

	// not used yet
	private IEnumerator dimScreenCoroutine( float _startValue, float _endValue, float _dimTime )
	{
		yield break;
	}
}
