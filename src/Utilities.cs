/*
 * Static helpers for dialogs, tagging, camera shake, floating text and linear remapping. MinMax is
 * a serializable float range with random picks and overlap tests. The confirmation and
 * notification dialogs both route through ShowGenericDB, choosing which buttons appear.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Utilities
{
	public static void ShowGenericDB(string title, string content, bool showYes, bool showNo, bool showOk, DialogBoxCallback yesCallback, DialogBoxCallback noCallback, DialogBoxCallback okCallback)
	{
        GameObject dialogBoxRes = Resources.Load(AvDialogBox.RES_PATH) as GameObject;
        AvDialogBox dialogBoxUi = dialogBoxRes.GetComponent<AvDialogBox>();

        if (dialogBoxUi != null)
        {
            // Callbacks are set on the object ShowUI returns before Show is called, so the buttons
            // are wired when the dialog appears.
            AvDialogBox dialogBox = (AvDialogBox)UIManager.pInstance._uiContainer.ShowUI(dialogBoxUi, UIShowType.OVERLAY, true);
            dialogBox._yesCallback = yesCallback;
            dialogBox._noCallback = noCallback;
            dialogBox._okCallback = okCallback;
            dialogBox.Show(title, content, showYes, showNo, showOk);
        }
	}

	public static void ShowConfirmationDB(string title, string content, DialogBoxCallback yesCallback = null, DialogBoxCallback noCallback = null)
	{
		ShowGenericDB(title, content, true, true, false, yesCallback, noCallback, null);
	}

	public static void ShowNotificationDB(string title, string content, DialogBoxCallback okCallback = null)
	{
		ShowGenericDB(title, content, false, false, true, null, null, okCallback);
	}

	public static void SetTagOnChildren(GameObject parent, string tag)
	{
		// This overload includes the parent itself and skips inactive children.
		Transform[] children = parent.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			child.tag = tag;
		}
	}

	public static void ShakeCamera(Camera camera, float shakeIntensity, float duration)
	{
        // ShakingObject records the local position in its Start and removes itself when done, so
        // the camera returns to where it was.
        ShakingObject cameraShake = camera.gameObject.AddComponent<ShakingObject>();
        cameraShake._duration = duration;
        cameraShake._intensity = shakeIntensity;
        cameraShake._removeAfterShake = true;
	}

	public static void ShowFloatingText(string text, Vector3 position, float scale = 1f, float duration = -1)
	{
		GameObject floatingTextRes = Resources.Load("Prefabs/FloatingTextCanvas") as GameObject;
		GameObject floatingTextCanvas = MonoBehaviour.Instantiate(floatingTextRes); 
		floatingTextCanvas.transform.position = position;
		FloatingText floatingText = floatingTextCanvas.GetComponentInChildren<FloatingText>();
        floatingText._destroyWhenDone = true;
		floatingText.Show(text, scale, duration);
	}

	public static float Remap(float value, float from1, float to1, float from2, float to2)
	{
		// The result is not clamped: Remap(5, 0, 10, 100, 200) is 150 and 15 maps to 250. Equal
		// from1 and to1 divide by zero.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}

[System.Serializable]
public class MinMax
{
	public float _MinValue;
	public float _MaxValue;

	public MinMax(float min, float max)
	{
		_MinValue = min;
		_MaxValue = max;
	}

    public float GetRandom()
    {
        return Random.Range(_MinValue, _MaxValue);
    }

    public int GetRandomInt()
    {
        // Floors, so 1.9 gives 1 and -0.5 gives -1.
        return Mathf.FloorToInt(GetRandom());
    }

	public bool Contains(float value)
	{
		// Inclusive at both ends; if _MinValue is above _MaxValue, nothing is contained.
		return (value >= _MinValue && value <= _MaxValue);
	}

	public bool Contains(MinMax range)
	{
		return (range._MinValue >= _MinValue && range._MaxValue <= _MaxValue);
	}

	public bool Intersects(MinMax range)
	{
		// Testing the endpoints both ways covers one range lying inside the other, and touching
		// ends such as [0,1] and [1,2] count as intersecting.
		if (Contains(range._MinValue) || Contains(range._MaxValue) || range.Contains(_MinValue) || range.Contains(_MaxValue))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public float GetMaxRange()
	{
		// Abs keeps the width positive even if the bounds are swapped.
		return Mathf.Abs(_MaxValue - _MinValue);
	}

	public float GetMidValue()
	{
		return (_MinValue + _MaxValue) / 2f;
	}
}
