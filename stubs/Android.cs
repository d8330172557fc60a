// Stand-in for Unity's Java bridge and the app's Android activity. The activity's DisplayAD stands in
// for the ad network: it shows ad id at once and, as the app's Java side does when an ad ends, sends
// UnitySendMessage("UICommunicator", "ADAward", id) back.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("ad " + args[0] + " shown");
            GameObject.Find("UICommunicator").SendMessage("ADAward", args[0]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}
