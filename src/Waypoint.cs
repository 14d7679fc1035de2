using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// For each different height there should be one object with a waypoint script for at least every corner in the room. Enemies will then have these as patrol waypoints
/// </summary>
[ExecuteInEditMode]
public class Waypoint : MonoBehaviour {
    public float WaitTime;
    public List<Waypoint> WaypointConnections = new List<Waypoint>();
    public List<Waypoint> ReverseWaypointConnections = new List<Waypoint>();
    public int radarLevel;
}
