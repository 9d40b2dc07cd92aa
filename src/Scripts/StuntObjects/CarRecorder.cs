using UnityEngine;
using Chronos;

/// <summary>
/// Records only health for Chronos rewinding; no other car state is in the snapshot.
/// </summary>
public class CarRecorder : Recorder<CarRecorder.Snapshot> {
	CarPlayer carPlayer;
	//The snapshot version your recorder will capture
	public struct Snapshot
	{
		public float health;
	}

	protected override void Awake ()
	{
		
		// Fetched before base.Awake so carPlayer is ready before the base recorder starts.
		carPlayer = GetComponent<CarPlayer>();
		base.Awake ();
	}

	protected override Snapshot CopySnapshot ()
	{
		//Copy the current snapshot
		return new Snapshot {
			health = carPlayer.health
		};
	}

	protected override void ApplySnapshot (Snapshot snapshot)
	{
		//Apply a snapshot
		carPlayer.health = snapshot.health;

	}

	protected override Snapshot LerpSnapshots (Snapshot from, Snapshot to, float t)
	{
		//Allow Chronos to interpolate between two snapshots to create a smoother effect
		return new Snapshot () {
			health = Mathf.Lerp( from.health, to.health, t)
		};
	}
}
