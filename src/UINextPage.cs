using UnityEngine;
using ViNoToolkit;


public class UINextPage : MonoBehaviour 
{
	public OnActiveSaveLoadPanel m_pagePanel;
	/// <summary>
	/// When true, a click pages back. Otherwise it pages forward.
	/// </summary>
	public bool m_back;
	// Use this for initialization
	void Start () {}
	
	/// <summary>
	/// OnMouseDown only fires when this object has a collider.
	/// </summary>
	void OnMouseDown()
	{
		if(m_back)
		{
			m_pagePanel.DecPageNo();
		}		
		else
		{
			m_pagePanel.IncPageNo();
		}
	}
	
	// Update is called once per frame
	void Update () {}
}
