/*
 * Plays its assigned click clip through the shared AudioManager on pointer down, but only when
 * both the clip and the manager exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AvButton : Button, IPointerDownHandler 
{
	public AudioClip _buttonClick;

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown (eventData);

		if (_buttonClick && AudioManager.pInstance != null) 
		{
			AudioManager.pInstance.PlaySound (_buttonClick, false);
		}
	}

}
