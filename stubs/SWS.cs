// Stand-in for the waypoint mover of Simple Waypoint System (SWS.splineMove): while moving, its
// object goes from waypoint to waypoint at its speed; it can pause, for a time or until resumed.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public float speed = 5f;
        int next;
        bool moving, paused;
        float pausedUntil;

        public void StartMove()
        {
            next = 0;
            moving = true;
            paused = false;
        }

        public void Stop() => moving = false;

        // 0 seconds pauses until Resume.
        public void Pause(float seconds = 0f)
        {
            paused = true;
            pausedUntil = seconds > 0 ? Time.time + seconds : float.PositiveInfinity;
        }

        public void Resume() => paused = false;

        void Update()
        {
            if (paused && Time.time >= pausedUntil) paused = false;
            if (!moving || paused || next >= waypoints.Length) return;
            Vector3 toNext = waypoints[next].position - transform.position;
            float step = speed * Time.deltaTime;
            if (toNext.magnitude > step) transform.position += toNext.normalized * step;
            else transform.position = waypoints[next++].position;
        }
    }
}
