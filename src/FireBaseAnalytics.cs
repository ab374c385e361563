/*
 * Outside the editor, a coroutine enables analytics collection, starts Firebase's dependency check
 * and passes the resulting status to init, which logs an error unless dependencies are available.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using System.Threading.Tasks;
using System.Collections;

public class FireBaseAnalytics : MonoBehaviour
{
    public void Start ()
    {
        Debug.Log ("FireBaseAnalytics Start");
        // Editor play skips Firebase entirely.
        if (Application.isEditor) {
            return;
        }
        StartCoroutine (FireBaseInit ());
    }

    IEnumerator FireBaseInit ()
    {
        Debug.Log ("Firebase: Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled (true);

        yield return null;
        Debug.Log ("FirebaseApp.CheckAndFixDependenciesAsync");

        Task<DependencyStatus> task = FirebaseApp.CheckAndFixDependenciesAsync ();

        yield return null;
        // Reading task.Result blocks until the dependency check finishes if one frame wasn't
        // enough.
        Debug.LogFormat ("Task.Result={0}, IsFaulted={1}, IsCompleted={2}", task.Result, task.IsFaulted, task.IsCompleted);

        // init runs as a continuation of the finished task.
        task.ContinueWith (init);
    }

    void init (Task<DependencyStatus> task)
    {
        if (task.Result == DependencyStatus.Available) {
            InitializeFirebase ();
        } else {
            Debug.LogError (
                "Could not resolve all Firebase dependencies: " + task.Result);
        }
    }

    void InitializeFirebase ()
    {
    }
}
