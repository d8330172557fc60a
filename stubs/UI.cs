// Stand-in for Unity's UI (UnityEngine.UI): the members that the scripts read and set, and a button's
// onClick, which the host calls when the player taps a shown, interactable button.
namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; public float fillAmount = 1; }
    public class Button : Component { public bool interactable = true; public System.Action onClick; }
    public class Slider : Component { public float value; }
}

// Stand-ins for UnityEngine.EventSystems and Standard Assets' CrossPlatformInput: the scripts only
// name these namespaces in their using lines.
namespace UnityEngine.EventSystems { public class EventSystem { } }
namespace UnityStandardAssets.CrossPlatformInput { public static class CrossPlatformInputManager { } }
