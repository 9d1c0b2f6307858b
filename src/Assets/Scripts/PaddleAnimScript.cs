/*
 * Holds one velocity set through setVelToApply; nothing here reads it.
 */
using UnityEngine;

public class PaddleAnimScript {
	Vector3 velToApply = Vector3.zero;

	public void setVelToApply(Vector3 vel){
		velToApply = vel;
	}
}
