/*
 * Event data holding a message, a one-byte text box id and a show flag, which both constructors
 * leave false.
 */
using UnityEngine;

namespace ViNoToolkit{
	public class MessageEventData : ViNoEventData
	{
		public string message;
		public byte textBoxID;
		public bool show;
		
		public MessageEventData() : base(){
		}
		
		public MessageEventData(string msg, byte id) : base() {
			message = msg;
			textBoxID = id;
		}
	}
}
