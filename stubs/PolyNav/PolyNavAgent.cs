// Stand-in for PolyNav 2D's path-finding agent: no navigation mesh, it moves straight toward its
// destination at maxSpeed every frame until it stands on it.
using UnityEngine;

public class PolyNavAgent : MonoBehaviour {
	const float STOPPING_DISTANCE = 0.1f;

	public float maxSpeed = 3.5f;

	Vector2 _destination;
	bool _moving;

	/// <summary>The transform's x and y.</summary>
	public Vector2 position {
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}

	public void SetDestination(Vector2 goal) {
		_destination = goal;
		_moving = true;
	}

	void Update() {
		if (!_moving) return;
		Vector2 toGoal = _destination - position;
		float step = maxSpeed * Time.deltaTime;
		if (toGoal.magnitude < STOPPING_DISTANCE) _moving = false;
		else position = toGoal.magnitude <= step ? _destination : position + toGoal.normalized * step;
	}
}
