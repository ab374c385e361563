// Stands in for the Firebase SDK (Firebase, Firebase.Analytics): a finished dependency check, and analytics events logged through Debug.Log.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // This stub always reports Available at once, while the SDK first checks, and on
            // Android may try to fix, Google Play services.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string Name;
        internal object Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelEnd = "level_end";
        static bool collect = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collect = enabled;
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (collect) Debug.Log("Firebase event " + name + ": " + string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)));
        }
    }
}
