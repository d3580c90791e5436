using UnityEngine;

namespace ViNoToolkit{
	/// <summary>
	/// Color panel. It uses the active and deactive colors of PanelBase.
	/// </summary>
	[AddComponentMenu("ViNo/UI/ColorPanel")]
	public class ColorPanel: PanelBase
	{
	}
}
