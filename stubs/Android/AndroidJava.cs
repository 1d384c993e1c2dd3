// Stand-in for the engine's Java bridge (UnityEngine.AndroidJava*): not the engine. There is no
// Java VM here; calls do nothing and return the default value.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string _ClassName, params object[] _Args)
        {
        }

        public void Call(string _MethodName, params object[] _Args)
        {
        }

        public T Call<T>(string _MethodName, params object[] _Args)
        {
            return default(T);
        }

        public T CallStatic<T>(string _MethodName, params object[] _Args)
        {
            return default(T);
        }

        public T GetStatic<T>(string _FieldName)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _ClassName) : base(_ClassName)
        {
        }
    }
}
