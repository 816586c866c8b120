/*
 * Pairs a target rotation with the subscription that drives the turn; Dispose stops only that
 * subscription, and target stays readable.
 */
using System;
using UnityEngine;

public class LookAtCommand : IDisposable {

	public readonly IDisposable routine;
	public readonly Quaternion target;

	public LookAtCommand(Quaternion target, IDisposable routine) {
		this.target = target;
		this.routine = routine;
	}

	public void Dispose() {
		routine.Dispose();
	}
}
