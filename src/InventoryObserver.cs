/*
 * While the pointer is held on this object, disables the mask and shows the border. Releasing the
 * pointer or disabling the object restores both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryObserver : UIBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Behaviour mask;
	public GameObject border;

	/// <summary>
	/// Resets here so the border does not stay shown if the object turns off mid-press.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();

		Show(false);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Show(true);
	}

    public void OnPointerUp(PointerEventData eventData)
	{
		Show(false);
	}

	private void Show(bool show)
	{
		mask.enabled = !show;
		border.SetActive(show);
	}
}
