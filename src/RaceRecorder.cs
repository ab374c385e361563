using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// The ghost's record (loaded from UI_Online.TrackData) and its playback on the replay's car.
/// </summary>
public class RaceRecorder : MonoBehaviour
{
    [Serializable] public class Frame { public float Time; public Vector3 Position; public Quaternion Rotation; public bool Smoke; }
    [Serializable] public class Record { public string Name; public int CarId; public int Scores; public Frame[] Frames; }

    internal static RaceRecorder Instance;
    public GameObject RePlayPref;
    internal GameObject PlayRacer;
    public string Name = "";
    public int CarId, Scores;
    internal Frame[] Frames = new Frame[0];
    float playTime;
    int idx;

    void Awake()
    {
        // The one kept from the last visit gives way to the menu's own.
        if (Instance && Instance != this) Destroy(Instance.gameObject);
        Instance = this;
    }

    // The record is UTF-8 JSON: {"Name":..,"CarId":..,"Scores":..,"Frames":[{"Time":..,"Position":{..},"Rotation":{..},"Smoke":..}, ..]}
    public IEnumerator LoadRecord()
    {
        byte[] data = UI_Online.TrackData;
        Record r = data == null ? new Record() : JsonUtility.FromJson<Record>(Encoding.UTF8.GetString(data));
        Name = r.Name ?? "";
        CarId = r.CarId;
        Scores = r.Scores;
        Frames = r.Frames ?? new Frame[0];
        PlayRacer = null;
        yield break;
    }

    void Update()
    {
        if (Frames.Length == 0) return;
        if (!PlayRacer)
        {
            // The replay prefab's car carries a GhostRacer; playing starts once it exists.
            GhostRacer g = FindObjectOfType<GhostRacer>();
            if (!g) return;
            PlayRacer = g.gameObject;
            g.ClearSmoke();
            playTime = 0;
            idx = 0;
            // In a race the ghost drives beside the player's car, which keeps the cameras.
            if (!CarManager.Instance) CameraManager.Target = PlayRacer.transform;
        }
        else playTime += Time.deltaTime;
        while (idx < Frames.Length - 2 && Frames[idx + 1].Time <= playTime) idx++;
        Frame a = Frames[idx], b = Frames[Mathf.Min(idx + 1, Frames.Length - 1)];
        float k = b.Time > a.Time ? Mathf.Clamp01((playTime - a.Time) / (b.Time - a.Time)) : 1;
        PlayRacer.transform.position = Vector3.Lerp(a.Position, b.Position, k);
        PlayRacer.transform.rotation = Quaternion.Slerp(a.Rotation, b.Rotation, k);
        PlayRacer.GetComponent<GhostRacer>().Smoke(a.Smoke);
    }
}
