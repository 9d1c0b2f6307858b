/*
 * Static helpers for motion scaled by Time.deltaTime, random values and mapping between canvas,
 * screen and world sizes.
 */
using UnityEngine;

public static class MyGameScripts {

	/// <summary>
	/// Adds accel for this frame, then clamps the speed without changing direction. For example,
	/// limit 5 turns (6,8), length 10, into (3,4).
	/// </summary>
	public static void accelerateVec(ref Vector3 vel, Vector3 accel, float limit){
		vel += accel * Time.deltaTime;
		if (vel.magnitude > limit) {
			vel = vel.normalized * limit;
		}
	}

	public static void dampVector(ref Vector3 v, float damp){
		// Shortens the vector by damp per second, never below zero, keeping its direction; a zero
		// vector stays zero.
		float mag = Mathf.Max (v.magnitude - damp * Time.deltaTime, 0);
		v = v.normalized * mag;
	}

	public static void accelerateValue(ref float value, float by, float limit){
		value = Mathf.Min (value + by * Time.deltaTime, limit);
	}

	/// <summary>
	/// Steps toward to without overshoot. For example, cur 0, to 1, step 0.4 gives 0.4, while cur
	/// 0.8 gives exactly 1.
	/// </summary>
	public static float incrementValue(float cur, float to, float step){
		step = Mathf.Abs (step);
		if (Mathf.Abs (to - cur) <= step) {
			return to;
		}
		return cur + step * Mathf.Sign (to - cur);
	}

	/// <summary>
	/// A negative dir draws below val, a positive dir draws above it, and zero draws on both sides.
	/// </summary>
	public static float random(float val, float width, int dir){
		if (dir < 0) {
			return Random.Range (val - width, val);
		} else if (dir > 0) {
			return Random.Range (val, val + width);
		}
		return Random.Range (val - width, val + width);
	}

	public static int randomSign(){
		return Random.Range (0, 2) == 0 ? -1 : 1;
	}

	public static bool isInsideBounds(float xMin, float xMax, float yMin, float yMax, float x, float y){
		return x >= xMin && x <= xMax && y >= yMin && y <= yMax;
	}

	public static float getObjRotationZ(Transform transform){
		return transform.rotation.eulerAngles.z;
	}

	public static float addWorldX_CanvasX2Screen(Vector3 worldPos, float canvasX, Camera cam, RectTransform canvasRect){
		// Canvas units become pixels through Screen.width over the canvas width, so canvas height
		// plays no part in the scale.
		return cam.WorldToScreenPoint (worldPos).x + canvasX * Screen.width / canvasRect.rect.width;
	}

	public static Vector3 getUIRectSizeInWorld(Vector3 worldPos, float height, float width, RectTransform canvasRect, Camera cam){
		float canvasToScreen = Screen.width / canvasRect.rect.width;
		Vector3 screenPos = cam.WorldToScreenPoint (worldPos);
		// The corner is taken at the same screen depth as worldPos, so the returned size is
		// measured in that plane.
		Vector3 corner = cam.ScreenToWorldPoint (new Vector3 (screenPos.x + width * canvasToScreen, screenPos.y + height * canvasToScreen, screenPos.z));
		Vector3 size = corner - worldPos;
		return new Vector3 (Mathf.Abs (size.x), Mathf.Abs (size.y), Mathf.Abs (size.z));
	}
}
