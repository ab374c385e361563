/// <summary>
/// How a RaceCamera shows the view: from its own place, or from the drone.
/// </summary>
public enum CameraType { MANAGED, DRONE }
