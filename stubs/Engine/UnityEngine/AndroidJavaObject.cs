// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: there is no Java VM here, so every
// call reaches an empty Java object (a method returning an object gives another empty one, a
// number gives 0), as on a device with nothing installed.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Empty<T>();
        }

        public T Get<T>(string fieldName)
        {
            return Empty<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Empty<T>();
        }

        private static T Empty<T>()
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(string.Empty);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
