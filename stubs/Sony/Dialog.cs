// Stand-in for the console's dialog plugin (Sony.PS4.Dialog): its log message and IME dialog parameters.
namespace Sony.PS4.Dialog.Messages
{
	public class PluginMessage
	{
		public string Text;
	}
}

namespace Sony.PS4.Dialog.Ime
{
	[System.Serializable]
	public class SceImeDialogParam
	{
	}
}
