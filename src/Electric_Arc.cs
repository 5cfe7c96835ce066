/*
 * Periodically zaps the nearest Enemy-tagged object within range: after two seconds it draws
 * numZaps brief jagged arcs of marker pieces, each lasting 0.05 to 0.1 seconds, then waits
 * gapBetweenZaps. An arc is a list of jittered points whose consecutive pairs are traced on an
 * 8-unit grid, each new cell getting a marker whose From and To sprites point at its neighbours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Electric_Arc : BulletTest {
	public GameObject marker;
	private Vector3[] markerList;
	public List<GameObject> arcBits;
	public Sprite[] arc_sprites;
	public GameObject aimTarget;
	public float range = 80;
	public int numZaps = 3;
	public float gapBetweenZaps = 1;

	public override void Start() {
		StartCoroutine(DoElectricArc());
	}

	public void DrawElectricConnection(Vector3 start, Vector3 end) {
		float distance = Vector3.Distance(start, end);
		// One segment per whole 24 units: distance 60 gives 2 segments and 1 jittered midpoint;
		// under 24 the list holds one point and nothing is drawn.
		int segments = (int)(distance / 24);
		int midPoints = segments - 1;
		markerList = new Vector3[2 + midPoints];
		markerList[0] = start;
		markerList[markerList.Length - 1] = end;
		if (midPoints > 0) {
			Vector3[] points = new Vector3[midPoints];
			float step = 1f / segments;
			float progress = step;
			for (int i = 0; i < points.Length; i++) {
				Vector3 point = Vector3.Lerp(start, end, progress);
				// Integer Range, so offsets run from -16 to 15.
				point.x += Random.Range(-16, 16);
				point.y += Random.Range(-16, 16);
				markerList[i + 1] = point;
				progress += step;
			}
		}
		JoinTheDots();
	}

	public void JoinTheDots() {
		int steps = 8;
		GameObject current, previous;
		for (int i = 0; i < markerList.Length - 1; i++) {
			Vector3 from = GriddedPos(markerList[i]);
			Vector3 to = GriddedPos(markerList[i + 1]);
			float stepX = (to.x - from.x) / steps;
			float stepY = (to.y - from.y) / steps;
			current = (GameObject)Instantiate(marker, from, marker.transform.rotation);
			current.transform.parent = GameObject.Find("CameraMoveGroup").transform;
			arcBits.Add(current);
			Vector3 lastPos = from;
			Vector3 nextPos = lastPos;
			// Eight equal sub-steps per segment; a marker is added only when a sub-step crosses
			// into a new grid cell.
			for (int j = 0; j < steps; j++) {
				Vector3 lastGrid = GriddedPos(lastPos);
				nextPos.x += stepX;
				nextPos.y += stepY;
				Vector3 nextGrid = GriddedPos(nextPos);
				if (nextGrid != lastGrid) {
					previous = current;
					current = (GameObject)Instantiate(marker, nextGrid, marker.transform.rotation);
					current.transform.parent = GameObject.Find("CameraMoveGroup").transform;
					arcBits.Add(current);
					int dir = DetermineDirection(nextGrid, lastGrid);
					current.transform.FindChild("From").GetComponent<SpriteRenderer>().sprite = arc_sprites[dir];
					// The previous cell's To sprite faces the opposite way, four steps on and
					// wrapped into 1..8: direction 7 becomes 3.
					dir += 4;
					if (dir > 8) {
						dir -= 8;
					}
					previous.transform.FindChild("To").GetComponent<SpriteRenderer>().sprite = arc_sprites[dir];
				}
				lastPos = nextPos;
			}
		}
	}

	public Vector3 GriddedPos(Vector3 pos) {
		// Casting truncates toward zero, so 15 maps to 8 and -5 maps to 0.
		pos.x = (int)(pos.x / 8) * 8;
		pos.y = (int)(pos.y / 8) * 8;
		return pos;
	}

	public void ClearElectricConnection() {
		foreach (GameObject arcBit in arcBits) {
			Destroy(arcBit);
		}
	}

	IEnumerator DoElectricArc() {
		yield return new WaitForSeconds(2);
		while (true) {
			Vector3 pos1 = transform.position;
			GameObject pos2 = FindClosestEnemy();
			if (pos2 != null && Vector3.Distance(pos1, pos2.transform.position) < range) {
				for (int i = 0; i < numZaps; i++) {
					// A destroyed enemy tests equal to null, which ends the burst early.
					if (pos2 != null) {
						DrawElectricConnection(pos1, pos2.transform.position);
						yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
						ClearElectricConnection();
					} else {
						ClearElectricConnection();
						break;
					}
				}
				yield return new WaitForSeconds(gapBetweenZaps);
			} else {
				yield return new WaitForSeconds(gapBetweenZaps);
			}
		}
	}

	GameObject FindClosestEnemy() {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closest = null;
		float closestDist = Mathf.Infinity;
		Vector3 position = transform.position;
		foreach (GameObject enemy in enemies) {
			Vector3 diff = enemy.transform.position - position;
			// Squared distance is enough for comparison; returns null when no object has the Enemy
			// tag.
			float dist = diff.sqrMagnitude;
			if (dist < closestDist) {
				closest = enemy;
				closestDist = dist;
			}
		}
		return closest;
	}

	int DetermineDirection(Vector3 pos1, Vector3 pos2) {
		// Angle in degrees from pos1 toward pos2; callers pass the new cell first, so it points
		// back at the previous cell.
		float angle = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * 180 / Mathf.PI;
		// Integer division truncates toward zero, so octant 0 covers just under 45 degrees either
		// side, and 100 degrees gives octant 2, direction 1.
		int octant = (int)angle / 45;
		int direction = 0;
		switch (octant) {
		case 2:
			direction = 1;
			break;
		case 1:
			direction = 2;
			break;
		case 0:
			direction = 3;
			break;
		case -1:
			direction = 4;
			break;
		case -2:
			direction = 5;
			break;
		case -3:
			direction = 6;
			break;
		case 4:
			direction = 7;
			break;
		case 3:
			direction = 8;
			break;
		default:
			print("NO ANGLE!");
			break;
		}
		return direction;
	}

	/// <summary>
	/// Empty override, so touching other colliders has no effect on the arc emitter.
	/// </summary>
	public override void OnTriggerEnter2D(Collider2D col) {
	}
}
