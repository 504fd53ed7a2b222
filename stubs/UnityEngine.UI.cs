// Stand-in for Unity's UI (UnityEngine.UI): the components that the scripts read and write.
// What a Button's click calls is wired by the scene; the host sends it with GameObject.SendMessage.
namespace UnityEngine.UI
{
	public class Button : Component { }

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text = string.Empty;
	}
}
