// Stand-in for Unity's Android bridge: the game's activity, which answers billing (unpaid unless a test
// sets Host.Paid), the music check and the more-games and back actions.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { Activity(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Activity(methodName, args) is ReturnType r ? r : default(ReturnType);
        }

        static object Activity(string method, object[] args)
        {
            switch (method)
            {
                case "PayGoods":
                    string answer = Host.Paid ? "PayResultSuccessMethod" : "PayResultFailMethod";
                    Debug.Log("Android activity: PayGoods(" + args[0] + ") answers " + answer);
                    // The activity's UnitySendMessage to the object holding RechargeInstanse.
                    GameObject go = GameObject.Live.FirstOrDefault(g => !g.destroyed && g.components.Any(c => c is MonoBehaviour && c.GetType().Name == "RechargeInstanse"));
                    if (go != null) go.SendMessage(answer, args[0].ToString());
                    else Debug.LogError("UnitySendMessage: no object holds RechargeInstanse");
                    return null;
                case "GetMusicState":
                    return true;
                case "MoreGameAction":
                case "BackGame":
                    Debug.Log("Android activity: " + method + " asked");
                    return null;
            }
            Debug.Log("Android activity: " + method + "(" + string.Join(", ", args) + ")");
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, whereas Unity looks the Java class up and throws if it is
        /// missing.
        /// </summary>
        public AndroidJavaClass(string className) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return fieldName == "currentActivity" && new AndroidJavaObject() is FieldType f ? f : default(FieldType);
        }
    }
}
