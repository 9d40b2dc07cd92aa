/*
 * Saves the time of the TimerUI on the same object as Chronos recorder snapshots, sets it back
 * from them, and blends two snapshots for in-between moments.
 */
using Chronos;
using UnityEngine;

public class TimerRecorder : Recorder<TimerRecorder.Snapshot> {
    private TimerUI timer;
    protected override void Awake() {
        // Fetched before base.Awake so the timer reference is already set when the base setup
        // runs.
        timer = GetComponent<TimerUI>();
        base.Awake();
    }
    protected override Snapshot CopySnapshot() {
        return new Snapshot() { time = timer.time};
    }
    protected override void ApplySnapshot(Snapshot snapshot) {
        timer.time = snapshot.time;
    }
    protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t) {
        // Linear blend, for example from 10 to 4 at t 0.5 gives 7.
        return new Snapshot() { time = Mathf.Lerp(from.time, to.time, t) };
    }
    public struct Snapshot {
        public float time;
    }
}
