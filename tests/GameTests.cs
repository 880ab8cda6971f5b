using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the stand-in's scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	readonly StringWriter printed = new StringWriter();
	readonly GameHost host;

	public GameTests()
	{
		Console.SetOut(printed);
		host = new GameHost();
	}

	static Rigidbody2D Ball => GameHost.Named("Ball").GetComponent<Rigidbody2D>();

	// Runs frames until the ball is shot and returns how many it took.
	int FramesToNextShot()
	{
		for (int frame = 1; frame <= 250; frame++)
		{
			bool still = Ball.velocity == Vector2.zero;
			host.Run("wait 1");
			if (still && Ball.velocity != Vector2.zero)
				return frame;
		}
		throw new Exception("no shot within 250 frames");
	}

	[Fact]
	public void SpaceStartsTheGameAndTheBallIsShot()
	{
		Assert.EndsWith("started False | game ended False | start screen shown", host.Run("wait 1"));
		Assert.EndsWith("started True | game ended False | start screen hidden", host.Run("space"));
		Assert.InRange(FramesToNextShot(), 150, 201);
		Assert.Equal(new Vector3(2.5f, -0.38f, 0), GameHost.Named("Ball").transform.position);
		Assert.InRange(Ball.velocity.x, -310 * 1.02f * 0.02f, -220 * 0.98f * 0.02f);
	}
}
