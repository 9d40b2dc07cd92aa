// A small working replacement for Chronos: a global clock with a local time scale, and recorders that
// record snapshots while the clock runs forward, hold while it stands, and step back through them
// (lerped) while it runs backwards.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public class GlobalClock : MonoBehaviour
    {
        public float localTimeScale { get; set; } = 1;
    }

    public abstract class Recorder<TSnapshot> : MonoBehaviour
    {
        readonly List<KeyValuePair<float, TSnapshot>> snapshots = new List<KeyValuePair<float, TSnapshot>>();
        GlobalClock clock;
        float time;

        protected virtual void Awake() { }

        protected abstract TSnapshot CopySnapshot();
        protected abstract void ApplySnapshot(TSnapshot snapshot);
        protected abstract TSnapshot LerpSnapshots(TSnapshot from, TSnapshot to, float t);

        void Update()
        {
            if (clock == null) clock = FindObjectOfType<GlobalClock>();
            float scale = clock == null ? 1 : clock.localTimeScale;
            if (scale == 0) return;
            time += Time.deltaTime * scale;
            if (scale > 0)
            {
                snapshots.RemoveAll(s => s.Key >= time);
                snapshots.Add(new KeyValuePair<float, TSnapshot>(time, CopySnapshot()));
                return;
            }
            if (snapshots.Count == 0) return;
            if (time <= snapshots[0].Key) { time = snapshots[0].Key; ApplySnapshot(snapshots[0].Value); return; }
            int i = snapshots.FindLastIndex(s => s.Key <= time);
            if (i == snapshots.Count - 1) { ApplySnapshot(snapshots[i].Value); return; }
            var from = snapshots[i];
            var to = snapshots[i + 1];
            ApplySnapshot(LerpSnapshots(from.Value, to.Value, (time - from.Key) / (to.Key - from.Key)));
        }
    }
}
