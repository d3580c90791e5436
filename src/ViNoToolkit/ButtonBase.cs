/*
 * Makes a GameObject act as a clickable button. Mouse enter and exit call the hover and normal
 * color setters when animateColor is on. A completed click plays the optional clip and sends the
 * configured message to a receiver. The static fields are shared by every button, so they track a
 * single touched object, its response type and its starting position or scale, which
 * ResetBeganAmount restores.
 */
using System;
using UnityEngine;

namespace ViNoToolkit{
	public class ButtonBase : UIBase{
		
		public bool activeAtStart = true;
		//Event
		public GameObject eventReceiver;
		public string sendMessage;
		public string paramString = string.Empty;
		public bool findObjectAndSendMessage = false;
		public string targetObjectName;
		
		/// <summary>
		/// Filled in OnStart, so it is null until then.
		/// </summary>
		protected Transform m_TransformCache;
		
		//Touching-begin "Response"
		public TouchResponse touchResponse = TouchResponse.OFFSET;
		public bool animate = true;
		public Vector3 offsetAmount = new Vector3( 2, -2, 0 );
		public Vector3 scaleAmount = new Vector3( 1.2f, 1.2f, 1 );
		public bool animateColor = false;
		[Range(0, 10)]
		public float durationOfColor = 0.5f;
		public Color focusColor = Color.green;
		public Color normalColor = Color.white;
		public AudioClip clickSound;
		protected AudioSource clickSoundAudioSource;
		
		//object which has been touched
		//Cached reference-field
		protected static Vector3 m_TouchBeganAmount; 	//reference
		protected static GameObject m_TouchedObject; 	//touched object
		protected static TouchResponse m_TouchObjectResponse;
		
		public override void OnEnabled(){
			if( animateColor ){
				// Passes 0 where the hover handlers pass durationOfColor.
				SetNormalColor( 0f );
			}
		}
		
		public override void OnStart(){
			m_TransformCache = transform;
			if( !activeAtStart ){
				gameObject.SetActive( false );
			}
		}
		
		private void OnMouseEnter(){
			if( animateColor ){
				SetHoverColor( durationOfColor );
			}
		}
		private void OnMouseExit(){
			if( animateColor ){
				SetNormalColor( durationOfColor );
			}
		}
		
		private void OnMouseUpAsButton(){
			if( clickSound != null ){
				// The AudioSource is added on the first click that has a clip, then reused for
				// later clicks.
				if( clickSoundAudioSource == null ){
					clickSoundAudioSource = gameObject.AddComponent<AudioSource>();
				}
				clickSoundAudioSource.clip = clickSound;
				// Volume is read from the config on each click, so a changed setting applies to
				// the next click.
				clickSoundAudioSource.volume = ViNoConfig.prefsSeVolume;
				clickSoundAudioSource.Play();
			}
			// With the name lookup on, GameObject.Find runs on each click; if no object matches,
			// it returns null and no message is sent.
			GameObject receiver = findObjectAndSendMessage ? GameObject.Find( targetObjectName ) : eventReceiver;
			if( receiver != null && !string.IsNullOrEmpty( sendMessage ) ){
				// An empty paramString sends the message without an argument.
				if( string.IsNullOrEmpty( paramString ) ){
					receiver.SendMessage( sendMessage );
				}
				else{
					receiver.SendMessage( sendMessage, paramString );
				}
			}
		}
		
		protected void ResetBeganAmount( Transform resetTra ){
			// Switches on the shared response type, not this button's touchResponse. For OFFSET,
			// resetTra's local position snaps to the stored value, then m_TouchedObject is tweened
			// to that same local position over 1 second.
			switch( m_TouchObjectResponse ){
				case TouchResponse.OFFSET:
					resetTra.localPosition = m_TouchBeganAmount;
					iTween.MoveTo( m_TouchedObject, iTween.Hash( "position", m_TouchBeganAmount, "islocal", true, "time", 1f ) );
					break;
				case TouchResponse.SCALE:
					resetTra.localScale = m_TouchBeganAmount;
					iTween.ScaleTo( m_TouchedObject, m_TouchBeganAmount, 1f);
					break;
				case TouchResponse.NONE:
					//Do nothing;
					break;
			}
		}
		
		public enum TouchResponse{
			OFFSET,
			SCALE,
			NONE
		}
	}
}
