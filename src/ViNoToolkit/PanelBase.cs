/*
 * Tints and fades a panel's mesh renderers. StartFade sets the fade endpoints and direction. Each
 * OnUpdate moves alpha toward fadeTo, then UpdateColor writes the current active or deactive
 * color, with that alpha, to every renderer's material. The two color flags are kept mutually
 * exclusive, so UpdateColor reapplies whichever was set last.
 */
using System;
using UnityEngine;

namespace ViNoToolkit{
	/// <summary>
	/// 기본적인 Color+Alpha(투명도) 컴포넌트. 이걸 상속해서 사용할 수 있음. PanelBase에는 기본적으로 색과 투명도만 들어있음
	/// </summary>
	public class PanelBase : UIBase
	{
		public bool m_SetActiveRGB;
		public bool m_SetDeactiveRGB;
		public Color m_ActiveColor = Color.white;
		public Color m_DeactiveColor = Color.gray;
		
		protected Color m_CurrColor = new Color( 1, 1, 1, 1 );
		
		[Range(0,1)]
		public float alpha = 1;
		
		public MeshRenderer []meshRendererCollection;
		
		[HideInInspector]
		public float m_duration = 1;
		[HideInInspector]
		public float m_cachedDuration = 1;
		
		[HideInInspector]
		public bool m_ChangeColOnTextSet;
		
		[HideInInspector]
		public float fadeTo = 1, fadeFrom, fadeDir = 1;//fade var
		
		protected bool playing;
		
		/// <summary>
		/// If fadeTo equals fadeFrom, fadeDir is -1 and the fade ends on the first update, because
		/// alpha &lt;= fadeTo already holds.
		/// </summary>
		public void StartFade( float fadeTo, float fadeFrom ){
			this.fadeTo = fadeTo;
			this.fadeFrom = fadeFrom;
			this.playing = true;
			this.alpha = fadeFrom;
			this.fadeDir = fadeTo > fadeFrom ? 1 : -1;
		}
		
		public void UpdateColor() {
			if (meshRendererCollection != null) {
				if (m_SetActiveRGB) {
					SetActiveColor();
				}
				if (m_SetDeactiveRGB) {
					SetDeactiveColor();
				}
				// Set after the color choice, so the fade alpha overrides the alpha of the chosen
				// color.
				m_CurrColor.a = alpha;
				for(int i=0;i<meshRendererCollection.Length;i++){
					if(meshRendererCollection[i]==null){continue;}
					meshRendererCollection[i].material.color = m_CurrColor;
					// Renderers below 0.0001 alpha are hidden, and shown again once alpha rises.
					if( alpha < 0.0001f ){
						meshRendererCollection[i].enabled = false;
					}else{
						meshRendererCollection[i].enabled = true;
					}
				}
			}
		}
		
		public override void OnUpdate() {
			if (playing) {
				// Copied from m_cachedDuration on each frame, so fade speed is changed through
				// m_cachedDuration. Example: duration 1, fading from 0 to 1 at a deltaTime of 0.02
				// adds 0.02 per frame, about 50 frames.
				m_duration = m_cachedDuration;
				// A zero or negative duration jumps straight to fadeTo.
				if (m_duration<=0) {
					alpha = fadeTo;
				}
				else {
					alpha += (fadeDir * Time.deltaTime / m_duration);
				}

				if (fadeDir > 0) {
					// Clamps any overshoot from the last step and stops the fade.
					if (alpha >= fadeTo) {
						alpha = fadeTo;
						playing = false;
					}
				}
				else {
					if (alpha <= fadeTo) {
						alpha = fadeTo;
						playing = false;
					}
				}
			}
			UpdateColor();
		}
		
		private void OnTextSet( string theText ){
			if( m_ChangeColOnTextSet ){
				if( name.Equals( theText ) ){
					SetActiveColor();
				}else{
					SetDeactiveColor();
				}
			}
		}
		
		public void GetChildrenMeshRenderers() {
			// Only fills the array when it is null.
			if( meshRendererCollection == null ){
				meshRendererCollection = GetComponentsInChildren<MeshRenderer>();
			}
		}

		/// <summary>
		/// active&&previous record clear
		/// </summary>
		public override void SetActiveColor() {
			m_SetActiveRGB = true;
			m_SetDeactiveRGB = false;
			m_CurrColor = m_ActiveColor;
			m_CurrColor.a = alpha;
		}
		
		/// <summary>
		/// deactive&&previous record clear
		/// </summary>
		public override void SetDeactiveColor() {
			m_SetActiveRGB = false;
			m_SetDeactiveRGB = true;
			m_CurrColor = m_DeactiveColor;
			m_CurrColor.a = alpha;
		}
	}
}
