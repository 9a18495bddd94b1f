using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;
using System;

/// <summary>
/// Container that is responsible for displaying the UI screens.
/// </summary>
public class AvUiContainer : MonoBase
{
    /// <summary>
    /// Scene UIs are collected after each scene load from the root object with exactly this name.
    /// The object is destroyed once it has been emptied.
    /// </summary>
    private const string SCENE_UI_PARENT_NAME = "_UI";

    public EventSystem _uiEventSystem;

    // Private members.
    private List< AvUI > mUiStack;
    private List< AvUI > mSceneUIs;


    // ======================================================================== //
    // Unity APIs.
    // ======================================================================== //
    private void Awake()
    {
        // Without an EventSystem, ShowUI returns null for every request, so callers must handle a
        // null result.
        if ( _uiEventSystem == null )
        {
            // WARNING.
            AvDebug.LogWarning( "EventSystem not found. UI framework will not work." );
        }

        mUiStack = new List< AvUI >();
        mSceneUIs = new List< AvUI >();

        // The container and its EventSystem persist across scene loads. Per-scene cleanup happens
        // in Handle_onLoadLevelStarted instead.
        DontDestroyOnLoad( gameObject );
        if( _uiEventSystem != null )
        {
            DontDestroyOnLoad( _uiEventSystem.gameObject );
        }

        // Paired with the unsubscribe in OnDestroy. sceneLoaded is paired across
        // OnEnable/OnDisable, so scene UIs are only collected while this component is enabled.
        AvResourceLoader._onSceneLoadStarted += Handle_onLoadLevelStarted;
    }


    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }


    private void SceneManager_sceneLoaded( UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode )
    {
        // GameObject.Find only returns active objects, so an inactive "_UI" root is not collected.
        GameObject sceneUIParent = GameObject.Find( SCENE_UI_PARENT_NAME );
        if( sceneUIParent != null )
        {
            foreach( Transform child in sceneUIParent.transform )
            {
                AvUI ui = child.GetComponent< AvUI >();
                if( ui != null )
                {
                    mSceneUIs.Add( ui );
                    ui.Init( this );
                }
            }

            // Sort the list according to the object's sibling index.
            mSceneUIs.Sort( (AvUI x, AvUI y) =>
            {
                return x.transform.GetSiblingIndex().CompareTo( y.transform.GetSiblingIndex() );
            } );

            // Move all UIs under this object.
            for( int i = 0; i < mSceneUIs.Count; i++ )
            {
                // Reparenting in sorted order with SetAsLastSibling keeps the authored order and
                // places scene UIs above any UIs already in the container.
                mSceneUIs[ i ].transform.parent = transform;
                mSceneUIs[ i ].transform.SetAsLastSibling();
            }

            // Destroy parent object if empty.
            if( sceneUIParent.transform.childCount == 0 )
            {
                // Children without an AvUI stay under the parent, so in that case it is kept.
                Destroy( sceneUIParent );
            }
        }
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }


    private void OnDestroy()
    {
        AvResourceLoader._onSceneLoadStarted -= Handle_onLoadLevelStarted;
    }


    // ======================================================================== //
    // Public Methods.
    // ======================================================================== //
    /// <summary>
    /// Shows the UI specifed as parameter.
    /// </summary>
    /// <returns>Instance of shown UI.</returns>
    /// <param name="ui">UI to show.</param>
    /// <param name="type">Type of show to perform.</param>
    /// <param name="forceInit">If set to <c>true</c> force init.</param>
    public AvUI ShowUI( AvUI ui, UIShowType type = UIShowType.HIDE_PREVIOUS_UI, bool forceInit = false )
    {
        if( _uiEventSystem == null )
        {
            // EventSystem not present. Do not display UI.
            return null;
        }


        // Previous UIs are handled before the lookup below. With the CLOSE types, a matching
        // instance on the stack is removed first, so a fresh copy is instantiated. The HIDE types
        // only hide, so an existing instance is reused.
        switch( type )
        {
        case UIShowType.CLOSE_PREVIOUS_UI:
            ClosePreviousUI();
            break;

        case UIShowType.CLOSE_ALL_UI:
            CloseAllUI();
            break;

        case UIShowType.HIDE_PREVIOUS_UI:
            HidePreviousUI();
            break;

        case UIShowType.HIDE_ALL_UI:
            HideAllUI();
            break;

        case UIShowType.OVERLAY:
            break;
        }


        // Instances are matched by GameObject name, which is set to the prefab name below. With
        // forceInit a second instance with the same name is added, and the first one is kept.
        AvUI newUi = mUiStack.Find( x => x.name == ui.name );
        if( newUi == null || forceInit )
        {
            // Create a new object.
            GameObject newUiObject = GameObject.Instantiate( ui.gameObject );
            newUiObject.name = ui.name;
            newUiObject.transform.parent = transform;

            newUi = newUiObject.GetComponent< AvUI >();
            // Initialize UI.
            newUi.Init( this );

            // Add to stack.
            mUiStack.Add( newUi );
        }
        else
        {
            // A reused instance moves to the top of the stack too, so the back key and later
            // closes act on it and not on a UI hidden above.
            mUiStack.Remove( newUi );
            mUiStack.Add( newUi );
        }

        // Set the UI as the last object.
        newUi.transform.SetAsLastSibling();
        // Display the UI.
        newUi.SetVisible( true, true );

        return newUi;
    }


    public void ClosePreviousUI()
    {
        if( mUiStack.Count == 0 )
        {
            return;
        }

        // If the top entry compares null, it is left in the stack and nothing is closed.
        AvUI lastUi = mUiStack[ mUiStack.Count - 1 ];
        if( lastUi != null )
        {
            // Remove from stack.
            mUiStack.RemoveAt( mUiStack.Count - 1 );

            // Close the UI.
            lastUi.Close();
        }
    }


    /// <summary>
    /// Closes all UI.
    /// </summary>
    public void CloseAllUI()
    {
        // Close the UI in reverse order.
        for( int i = mUiStack.Count - 1; i >= 0; i-- )
        {
            // Only the dynamic stack is closed here. Scene UIs stay open and remain in mSceneUIs.
            mUiStack[ i ].Close();
        }

        mUiStack.Clear();
    }


    /// <summary>
    /// Hides the previous UI.
    /// </summary>
    private void HidePreviousUI()
    {
        // Only the top stack entry is hidden. Scene UIs are left visible.
        if( mUiStack.Count == 0 )
        {
            return;
        }

        AvUI lastUi = mUiStack[ mUiStack.Count - 1 ];
        if( lastUi != null )
        {
            // Hide the UI.
            lastUi.SetVisible( false, true );
        }
    }


    /// <summary>
    /// Hides all UI.
    /// </summary>
    private void HideAllUI()
    {
        // Hide all UIs added dynamically.
        foreach( AvUI ui in mUiStack )
        {
            // Hide the UI.
            ui.SetVisible( false, true );
        }

        // Hide all UIs present in the scene.
        foreach( AvUI ui in mSceneUIs )
        {
            // Hide the UI.
            ui.SetVisible( false, true );
        }
    }


    /// <summary>
    /// Brings the specified child UI to the top of other UIs.
    /// </summary>
    public void BringToTop( AvUI child )
    {
        // Stack order and sibling order are kept in step. The last entry of mUiStack is what
        // IsOnTop and ClosePreviousUI treat as the top.
        if( mUiStack.Contains( child ) )
        {
            // Move the UI to the end of hierarchy.
            child.transform.SetAsLastSibling();

            // Move the UI to the end in the stack too.
            mUiStack.Remove( child );
            mUiStack.Add( child );
        }
        else
        {
            // WARNING.
            AvDebug.LogWarning( "Child not found in UI container." );
        }
    }


    /// <summary>
    /// Sends the specifed UI to the bottom of all other UIs.
    /// </summary>
    public void SendToBottom( AvUI child )
    {
        // Scene UIs are also children of this transform, so the first sibling is drawn below them
        // as well.
        if( mUiStack.Contains( child ) )
        {
            // Move the UI to the beginning of hierarchy.
            child.transform.SetAsFirstSibling();

            // Move the UI to the beginning too in the stack.
            mUiStack.Remove( child );
            mUiStack.Insert( 0, child );
        }
        else
        {
            // WARNING.
            AvDebug.LogWarning( "Child not found in UI container." );
        }
    }


    /// <summary>
    /// Destroy UI specified and show the previous UI if specified.
    /// </summary>
    /// <param name="ui">UI to remove.</param>
    public void OnCloseUI( AvUI ui, bool showPrevious = false )
    {
        // The lists are only created in Awake. These checks let a close arrive before that.
        if( mUiStack != null )
        {
            mUiStack.Remove( ui );
        }

        if( mSceneUIs != null )
        {
            mSceneUIs.Remove( ui );
        }

        // Only the top stack UI is re-shown, plus every scene UI from last to first.
        if( showPrevious )
        {
            // If there are UI's
            if( mUiStack.Count > 0 )
            {
                AvUI lastUi = mUiStack[ mUiStack.Count - 1 ];
                if( lastUi != null )
                {
                    // Show the UI.
                    lastUi.SetVisible( true, true );
                }
            }

            // Show the UIs present in the scene in reverse order.
            for( int i = mSceneUIs.Count - 1; i >= 0; i-- )
            {
                AvUI sceneUi = mSceneUIs[ i ];
                sceneUi.SetVisible( true, true );
            }
        }
    }


    // ======================================================================== //
    // Private Methods.
    // ======================================================================== //
    /// <summary>
    /// Callback called when a new scene is loaded.
    /// </summary>
    /// <param name="levelName">Level name.</param>
    private void Handle_onLoadLevelStarted( string levelName )
    {
        // Close all non persistent UIs on scene change.
        for( int i = mUiStack.Count - 1; i >= 0; i-- )
        {
            AvUI ui = mUiStack[ i ];
            // UIs flagged _dontDestroyOnLoad keep their stack entry and instance, while scene UIs
            // are always closed. Iterating backwards lets RemoveAt run without skipping entries.
            if( !ui._dontDestroyOnLoad )
            {
                mUiStack.RemoveAt( i );
                ui.Close();
            }
        }

        // Remove scene UIs.
        for( int i = mSceneUIs.Count - 1; i >= 0; i-- )
        {
            AvUI ui = mSceneUIs[ i ];
            mSceneUIs.RemoveAt( i );
            ui.Close();
        }
    }


    // ======================================================================== //
    // Utility Methods.
    // ======================================================================== //
    /// <summary>
    /// Determines whether the UI stack is empty.
    /// </summary>
    public bool IsUIStackEmpty()
    {
        return mUiStack.Count == 0;
    }


    /// <summary>
    /// The stack top takes precedence over scene UIs. With both lists empty, any argument,
    /// including null, counts as on top.
    /// </summary>
    public bool IsOnTop( AvUI ui )
    {
        if( mUiStack.Count > 0 )
        {
            return ( ui == mUiStack[ mUiStack.Count - 1 ] );
        }
        else if( mSceneUIs.Count > 0 )
        {
            return ( ui == mSceneUIs[ mSceneUIs.Count - 1 ] );
        }

        return true;
    }
}
