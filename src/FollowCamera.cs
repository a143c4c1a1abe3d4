/*
 * Keeps an orthographic camera trailing the ragdoll's telo3_2 piece and zooms out as that piece
 * moves faster. Each frame, the distance the target moved since the last frame sets a desired size
 * of camSize + 4·d, capped at 20. The actual size moves toward that value by at most 0.3 units per
 * second. The horizontal offset is rebuilt from the current view width so the target sits 6 world
 * units right of the screen's left edge, with the camera's y matching the target's.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	Transform target;
	Ragdoll ragdoll;
	Vector3 offset;
	float needCameraY;
	float currentCameraY;
	float camSize;
	Camera camera;

	Vector2 prevPosition;

	float needCameraOrthographicSize;
	float stepChangeCameraOrthographicSize = 0.3f;

	// Use this for initialization
	void Start () {
		ragdoll = FindObjectOfType<Ragdoll>();
		camera = GetComponent<Camera>();

		if (ragdoll) {
			target = ragdoll.FindTransformOfName("telo3_2");

			needCameraY = target.transform.position.y;
			currentCameraY = needCameraY;
		}

		camSize = camera.orthographicSize;

		var right_top = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
		right_top -= transform.position;
		offset = new Vector3(right_top.x - 6, 0, 0);

		prevPosition = target.transform.position;

		needCameraOrthographicSize = camera.orthographicSize;
	}

	void Update() {
		float d = Vector2.Distance(prevPosition, target.transform.position);
		prevPosition = target.transform.position;

		// For example, with camSize 5 and the target moving 0.5 units in one frame, the desired
		// size is 5 + 0.5·4 = 7.
		needCameraOrthographicSize = Mathf.Min(camSize + d * 4, 20);

		// Steps of 0.3·deltaTime keep the zoom gradual. Once the size is within one step of the
		// desired value, it snaps to it.
		if (needCameraOrthographicSize - camera.orthographicSize > stepChangeCameraOrthographicSize * Time.deltaTime) {
			camera.orthographicSize += stepChangeCameraOrthographicSize * Time.deltaTime;
		} else if (camera.orthographicSize - needCameraOrthographicSize > stepChangeCameraOrthographicSize * Time.deltaTime) {
			camera.orthographicSize -= stepChangeCameraOrthographicSize * Time.deltaTime;
		} else {
			camera.orthographicSize = needCameraOrthographicSize;
		}

		var right_top = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
		right_top -= transform.position;
		offset = new Vector3(right_top.x - 6, 0, 0);

		if (ragdoll && target) {
			needCameraY = target.transform.position.y;
			currentCameraY = currentCameraY + (needCameraY - currentCameraY) * 7.5f * Time.deltaTime * 50f;

			transform.position = new Vector3(offset.x + target.transform.position.x,
					offset.y + target.transform.position.y,
					transform.position.z);
		}
	}
}
