/*
 * Background piece that stores its owning layer and, when given a camera, passes it to its
 * LookAtCamera component. On hitting a boundary it notifies that layer and then destroys itself,
 * so Init must have run first.
 */
using UnityEngine;

public class BgElement : MonoBase
{
    public float _xOffset;
    public BgElementType _bgElementType;

    private BgController.BgLayer mLayer;
    

    public void Init( BgController.BgLayer layer, Camera camera = null )
    {
        mLayer = layer;

        if( camera != null )
        {
            LookAtCamera lookAtCamera = this.GetComponent< LookAtCamera >();
            if( lookAtCamera != null )
            {
                lookAtCamera._Camera = camera;
            }
        }
    }


    private void OnHitBoundary()
    {
        mLayer.OnElementDestroyed( this );

        Destroy( gameObject );
    }
}
