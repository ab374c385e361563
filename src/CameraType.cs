// How a RaceCamera shows the view: from its own place, or from the drone.
public enum CameraType { MANAGED, DRONE }
