using UnityEngine;
using System.Collections;
using UnityExtentions;

[RequireComponent( typeof( Camera ) )]
public class CubemapCamera : MonoBehaviour 
{
    //FIELDS
    [SerializeField]
    private Cubemap targetCubemap;

    [SerializeField]
    private TextureWrapMode cubemapWrapMode = TextureWrapMode.Clamp;

    [SerializeField]
    private int cubemapSmoothEdgeInPixels = 5;
    //end of FIELDS

    //METHODS
    public void Render( float previewTime )
    {
        // start rendering
        this.gameObject.SetActive( true );
        // Cubemap settings are applied before the one-frame delay so the render uses them.
        PrepareCameraToShot();

        // wait one frame, then render
        this.DelayOneFrame<CubemapCamera>( delegate
        {
            // save to cubemap
            this.camera.RenderToCubemap( targetCubemap );
        } );

        // turn off camera object, and let it sit so we can preview results
        this.Delay< CubemapCamera >( delegate 
        { 
            this.gameObject.SetActive( false ); 
        } , previewTime );
    }

    public void SerialRender( int numberOfSerialShots )
    {
        // start rendering
        this.gameObject.SetActive( true );

        // perform serial shots
        StartCoroutine( this.SerialRenderCoroutine( numberOfSerialShots ) );       
    }

    private IEnumerator SerialRenderCoroutine( int numberOfSerialShots )
    {
        int shotNo = 0;

        yield return new WaitForEndOfFrame();

        // One shot per frame, so 600 shots take about 600 frames.
        while( shotNo < numberOfSerialShots )
        {
            shotNo++;

            PrepareCameraToShot();

            this.camera.RenderToCubemap( targetCubemap );
            
            yield return new WaitForEndOfFrame();
        }

        // deactivate camera
        yield return new WaitForEndOfFrame();

        this.gameObject.SetActive( false );
    }

    private void PrepareCameraToShot()
    {
        // prepare cubemap texuture
        // change settings of cubemap
        targetCubemap.wrapMode = cubemapWrapMode;

        // smooth sides of cubemap texture
        targetCubemap.SmoothEdges( cubemapSmoothEdgeInPixels );

        // aspect must always be square due to Unity exception
        camera.aspect = 1f;
    }
    //end of METHODS

}
