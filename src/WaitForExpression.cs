using System;
using UnityEngine;

/// <summary>
/// Suspends a coroutine until the delegate returns true; Unity polls keepWaiting once per frame.
/// </summary>
public class WaitForExpression : CustomYieldInstruction
{
	private readonly Func<bool> expression;

	public WaitForExpression(Func<bool> expression)
	{
		this.expression = expression;
	}

	public override bool keepWaiting
	{
		// A null delegate throws here on the first poll, not in the constructor.
		get { return !expression(); }
	}
}
