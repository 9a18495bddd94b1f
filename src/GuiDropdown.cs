/*
 * Immediate-mode dropdown that must be redrawn through List on every OnGUI pass. The static
 * current field marks the one open dropdown across all instances, so opening one closes any other.
 * Each call first draws the list if it was open on the previous call, then handles mouse-up and
 * the button click, and finally decides whether the list shows on the next call.
 */
using UnityEngine;

//=============================================================================
// UI Dropdown menu
//=============================================================================
public class GuiDropdown
{
    private int selectedItemIndex = 0;
    private bool isVisible = false;
    private bool isClicked = false;
    static private GuiDropdown current;

    public int List(Rect rect, GUIContent[] listContent, GUIStyle listStyle)
    {
        // The strings pick the current skin's built-in button and box styles.
        return List(rect, listContent, "button", "box", listStyle);
    }

    public int List(Rect box, GUIContent[] items, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
    {
        if (isVisible)
        {
            // The list sits under the button with one button-height row per item, e.g. 4 items of
            // height 20 make an 80-high list.
            Rect listRect = new Rect(box.x, box.y + box.height, box.width, box.height * items.Length);

            GUI.Box(listRect, string.Empty, boxStyle);
            // Picking an entry closes the list; a change made by an earlier control is set aside
            // meanwhile and put back after.
            bool changedBefore = GUI.changed;
            GUI.changed = false;
            selectedItemIndex = GUI.SelectionGrid(listRect, selectedItemIndex, items, 1, listStyle);
            if (GUI.changed)
            {
                current = null;
            }
            GUI.changed |= changedBefore;
        }

        // Any mouse-up, wherever it lands, clears the open dropdown; the button below can set it
        // again on that same event.
        var controlId = GUIUtility.GetControlID(FocusType.Passive);
        switch (Event.current.GetTypeForControl(controlId))
        {
            case EventType.MouseUp:
                {
                    current = null;
                    break;
                }
        }

        if (GUI.Button(new Rect(box.x, box.y, box.width, box.height), items[selectedItemIndex], buttonStyle))
        {
            // The first click opens the list; a second click only clears isClicked, and because
            // mouse-up has already cleared current, the list closes.
            if (!isClicked)
            {
                current = this;
                isClicked = true;
            }
            else
            {
                isClicked = false;
            }
        }

        // isVisible takes effect on the next List call, so the list appears one GUI pass after the
        // click.
        if (current == this)
        {
            isVisible = true;
        }
        else
        {
            isVisible = false;
            isClicked = false;
        }

        return selectedItemIndex;
    }

    public int GetSelectedItemIndex() { return selectedItemIndex; }
}
