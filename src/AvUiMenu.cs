/*
 * Scrollable menu that clones a template into a content rect and scrolls it while a back or ahead
 * button is held. CreateMenuItem adds entries and wires each entry's button to the virtual
 * OnItemSelected hook for subclasses, and ClearItems destroys them. Pointer down on a scroll
 * button sets mScrollDirection, Update moves the content each frame while it is set, and pointer
 * up on any button resets it.
 */
using UnityEngine;
using System.Collections.Generic;

using UI = UnityEngine.UI;

public class AvUiMenu : AvUI
{
    public enum ScrollDirection
    {
        NONE,
        BACK,
        FORWARD
    }

    public RectTransform _contentRect;
    public GameObject _itemTemplate;
    public AvButton _scrollBackButton;
    public AvButton _scrollAheadButton;
    public float _scrollSpeed;

    /// <summary>
    /// Entries made by CreateMenuItem, kept so ClearItems can destroy them.
    /// </summary>
    protected List< GameObject > mItems;
    private UI.ScrollRect mScrollRect;
    private ScrollDirection mScrollDirection;


    // ================================================================== //
    // Unity Methods.
    // ================================================================== //
    protected override void Awake()
    {
        base.Awake();

        // Initialize list.
        mItems = new List< GameObject >();

        // Fetch the scroll rect component.
        mScrollRect = GetComponent< UI.ScrollRect >();

        mScrollDirection = ScrollDirection.NONE;
    }


    protected override void Update()
    {
        // Moves the content by _scrollSpeed on each Update call, not scaled by frame time, and
        // only while the edge in that direction is still past zero. The check comes before the
        // move, so the last step can overshoot: offsetMax.x at 5 with speed 8 ends at -3.
        if( mScrollDirection != ScrollDirection.NONE )
        {
            // Repeatedly move the scroll view till pointer up is called.
            Vector2 offset = Vector2.zero;

            // When the ScrollRect allows both axes, only the horizontal one is scrolled.
            if( mScrollRect.horizontal )
            {
                if( mScrollDirection == ScrollDirection.FORWARD )
                {
                    if( _contentRect.offsetMax.x > 0.0f )
                    {
                        offset.x -= _scrollSpeed;
                    }
                }
                else
                {
                    if( _contentRect.offsetMin.x < 0.0f )
                    {
                        offset.x += _scrollSpeed;
                    }
                }
            }
            else if( mScrollRect.vertical )
            {
                if( mScrollDirection == ScrollDirection.FORWARD )
                {
                    if( _contentRect.offsetMax.y > 0.0f )
                    {
                        offset.y -= _scrollSpeed;
                    }
                }
                else
                {
                    if( _contentRect.offsetMin.y < 0.0f )
                    {
                        offset.y += _scrollSpeed;
                    }
                }
            }

            _contentRect.anchoredPosition += offset;
        }
    }


    // ================================================================== //
    // Public Methods.
    // ================================================================== //
    /// <summary>
    /// Create an entry in the menu.
    /// </summary>
    /// <returns>New menu item.</returns>
    public GameObject CreateMenuItem()
    {
        // Instantiate new entry.
        GameObject newEntry = GameObject.Instantiate( _itemTemplate );
        // Parent the object.
        newEntry.transform.SetParent( _contentRect );
        // Reset scale and position after parenting.
        newEntry.transform.localScale = Vector3.one;
        // SetParent keeps the world position and scale by default, so both are reset to place the
        // entry at the content origin with unit scale.
        newEntry.transform.localPosition = Vector3.zero;
        // Put this object at the end.
        newEntry.transform.SetAsLastSibling();
        // Enable the gameobject.
        newEntry.SetActive( true );

        AvButton button = newEntry.GetComponent< AvButton >();
        if( button != null )
        {
            // The lambda captures this entry's own button, so each entry reports itself to
            // OnItemSelected.
            button.onClick.AddListener( () => { OnItemSelected( button ); } );
        }

        // Add to list.
        mItems.Add( newEntry );

        return newEntry;
    }


    protected virtual void OnItemSelected( AvButton button )
    {
    }


    /// <summary>
    /// Clears the items
    /// </summary>
    protected void ClearItems()
    {
        // Destroy takes effect at the end of the frame, while the list is emptied at once.
        mItems.ForEach( item =>
        {
            Destroy( item );
        } );

        // Clear list of items.
        mItems.Clear();
    }


    protected override void OnPointerDown( AvButton button )
    {
        base.OnPointerDown( button );

        // Any other button leaves the current direction unchanged.
        if( button == _scrollBackButton )
        {
            mScrollDirection = ScrollDirection.BACK;
        }
        else if( button == _scrollAheadButton )
        {
            mScrollDirection = ScrollDirection.FORWARD;
        }
    }


    protected override void OnPointerUp( AvButton button )
    {
        base.OnPointerUp( button );

        // Releasing any button stops scrolling, not only the scroll buttons.
        mScrollDirection = ScrollDirection.NONE;
    }
}
