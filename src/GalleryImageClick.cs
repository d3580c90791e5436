using UnityEngine;

/// <summary>
/// A gallery thumbnail: unlocked by its condition flag, a click opens its image through the GalleryManager.
/// </summary>
public class GalleryImageClick : MonoBehaviour 
{
	public string m_enableCondition;
	public string m_imageName;
	public bool m_galleryOn = false;
	bool m_unlocked = false;

	public void SetUnlocked(bool unlocked)
	{
		m_unlocked = unlocked;
		// A locked image shows black.
		GetComponent<Renderer>().material.color = unlocked ? Color.white : Color.black;
	}

	void OnMouseUpAsButton()
	{
		if(m_unlocked)
		{
			FindObjectOfType<GalleryManager>().PopupGalleryImage(m_imageName);
		}
	}
}
