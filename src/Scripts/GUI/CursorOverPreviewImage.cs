/*
 * Shows a preview object while the pointer is over this UI element and hides it on exit. Each time
 * the preview goes from hidden to shown, it sends "CursorOverImage" to this object's components,
 * with no error if none handles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorOverPreviewImage : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    public GameObject previewImage;

	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
	{
        ShowPreview();
		
	}

	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
	{
        HidePreview();
	}

    public void HidePreview ()
    {
        previewImage.SetActive(false);
    }

    public void ShowPreview ()
    {
        if (!previewImage.activeSelf)
        {
             this.gameObject.SendMessage("CursorOverImage", SendMessageOptions.DontRequireReceiver);
            
        }

        previewImage.SetActive(true);
    }

}
