/*
 * Turns toRotate a fixed step each update until it faces a target's tile, changing only the yaw.
 * LookAt disposes any running turn before it starts a new LookAtCommand, and the turn ends on
 * arrival or in OnDisable.
 */
using Rendania;
using UniRx;
using UnityEngine;

public abstract class EGCharacterController : GameMB {

	[SerializeField] Transform toRotate;
	private LookAtCommand lookAtCommand;
	private float rotationSpeed = 2f;

	public void LookAt(Transform target) {
		lookAtCommand?.Dispose();
		lookAtCommand = new LookAtCommand(
			target: GetTargetRot(target),
			routine: RXService.EveryUpdate().Subscribe(RotateTowards)
		);
	}

	private Quaternion GetTargetRot(Transform target) {
		// Both positions snap to whole x and z first, so a target tile at (3,0) seen from (0,0)
		// gives direction (3,0,0) and a yaw of 90 degrees; any pitch is dropped below.
		var targetRotation = RoundPosToTile(target.position) - RoundPosToTile(transform.position);
		var rot = Quaternion.LookRotation(targetRotation, Vector3.up);

		return Quaternion.Euler(0f, rot.eulerAngles.y, 0);
	}

	private Vector3 RoundPosToTile(Vector3 position) {
		float x = Mathf.RoundToInt(position.x);
		float z = Mathf.RoundToInt(position.z);
		return new Vector3(x, position.y, z);
	}

	private void RotateTowards(long delta) {
		toRotate.localRotation = Quaternion.RotateTowards(toRotate.localRotation, lookAtCommand.target, rotationSpeed);

		if (Quaternion.Angle(toRotate.localRotation, lookAtCommand.target) < Mathf.Epsilon) {
			lookAtCommand.Dispose();
		}
	}

	private void OnDisable() {
		lookAtCommand?.Dispose();
	}
}
