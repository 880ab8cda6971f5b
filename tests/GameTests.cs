/*
 * Runs xUnit tests that play the game through GameHost.Run and check the returned status lines.
 * Console output is captured, so printed sounds, animations and vibrations can be searched.
 * Components are read or set directly, found by object name. Each test builds a new host, whose
 * level load clears and rebuilds the shared static scene. For that reason the tests must not run
 * in parallel.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tests share the stand-in's scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host and its commands, and reads what a player would see.
/// </summary>
public class GameTests
{
	readonly StringWriter printed = new StringWriter();
	readonly GameHost host;

	public GameTests()
	{
		// Output is redirected before the host is built, so anything printed during Start is
		// captured too.
		Console.SetOut(printed);
		host = new GameHost();
	}

	/// <summary>
	/// The object is looked up on each use, because a restart reloads the level and replaces every
	/// object.
	/// </summary>
	static Rigidbody2D Ball => GameHost.Named("Ball").GetComponent<Rigidbody2D>();
	static Rigidbody2D Defender => GameHost.Named("Defender").GetComponent<Rigidbody2D>();
	static Score Score => GameHost.Named("Scoreboard").GetComponent<Score>();

	// Runs frames until the ball is shot and returns how many it took.
	int FramesToNextShot()
	{
		// A shot is the frame where the ball goes from zero velocity to a non-zero one. After 250
		// frames the test fails.
		for (int frame = 1; frame <= 250; frame++)
		{
			bool still = Ball.velocity == Vector2.zero;
			host.Run("wait 1");
			if (still && Ball.velocity != Vector2.zero)
				return frame;
		}
		throw new Exception("no shot within 250 frames");
	}

	// The spots of the ball's shot pool, by number: position x and force.
	static readonly (float x, float forceX, float forceY)[] spots =
		{ (2.5f, -220, 380), (2.5f, -310, 330), (2.5f, -310, 330), (1.05f, -175, 410), (0.75f, -160, 410), (0.75f, -160, 400), (2.0f, -190, 410) };

	// Whether the ball was just shot from one of the spots numbered first to last.
	static bool ShotFrom(int first, int last)
	{
		for (int spot = first; spot <= last; spot++)
		{
			// Spot numbers start at 1.
			var (x, forceX, forceY) = spots[spot - 1];
			if (GameHost.Named("Ball").transform.position == new Vector3(x, -0.38f, 0)
				&& Near(Ball.velocity.x, forceX * 0.02f) && Near(Ball.velocity.y, forceY * 0.02f))
				return true;
		}
		return false;
	}

	// Each force is scaled by 2% at most, and one step is 0.02 s.
	static bool Near(float velocity, float expected) => Math.Abs(velocity - expected) <= Math.Abs(expected) * 0.0201f;

	[Theory]
	[InlineData("space")]
	[InlineData("click")]
	public void StartByJumping(string command)
	{
		Assert.EndsWith("started False | game ended False | start screen shown", host.Run("wait 1"));
		Assert.EndsWith("started True | game ended False | start screen hidden", host.Run(command));
		Assert.True(Defender.velocity.y > 0);
		Assert.Contains("[animation] Defender doJump", printed.ToString());
		Assert.Contains("plays jumpSound", printed.ToString());
	}

	[Fact]
	public void ShotsFollowEachOther()
	{
		host.Run("space");
		// 150 to 201 frames of 0.02 s is about 3.0 to 4.0 seconds between shots.
		Assert.InRange(FramesToNextShot(), 150, 201);
		Assert.True(ShotFrom(1, 2));
		Assert.InRange(FramesToNextShot(), 150, 201);
	}

	[Fact]
	public void SpotsGetHarderWithTheShotCount()
	{
		host.Run("space");
		for (int shot = 1; shot <= 30; shot++)
		{
			FramesToNextShot();
			// Shots 1–10 are expected from spots 1–2, shots 11–20 from spots 3–5, and later shots
			// from spots 1–6. Spot 7 is never expected.
			Assert.True(shot <= 10 ? ShotFrom(1, 2) : shot <= 20 ? ShotFrom(3, 5) : ShotFrom(1, 6), "shot " + shot);
		}
	}

	[Fact]
	public void TouchesMoveTheDefenderOnlyOnTheFloor()
	{
		host.Run("touch 100");
		// The third argument rounds both values to 3 decimals before comparing.
		Assert.Equal(-1, Defender.velocity.x, 3);
		host.Run("touch 700");
		host.Run("touch 700");
		Assert.Equal(1, Defender.velocity.x, 3);
		host.Run("space");
		Vector2 jumped = Defender.velocity;
		host.Run("touch 100");
		host.Run("space");
		// While the defender is in the air, neither a touch nor a jump changes its velocity.
		Assert.Equal(jumped, Defender.velocity);
		// A contact with the floor lands the defender.
		host.Run("hit Defender Background_Floor");
		host.Run("touch 100");
		Assert.Equal(0, Defender.velocity.x, 3);
	}

	[Fact]
	public void TouchAtTheCentreMovesNeitherWay()
	{
		host.Run("touch 400");
		Assert.Equal(Vector2.zero, Defender.velocity);
	}

	[Fact]
	public void BlockScoresItsPowerAndFillsTheSlider()
	{
		host.Run("space");
		FramesToNextShot();
		string status = host.Run("hit Ball Defender");
		// For example, a velocity of (-6, 3) gives 2·0.8 + 2·0.2 = 2.0 power, which scores 3
		// points.
		float power = Math.Abs(Ball.velocity.x + 4) * 0.8f + Math.Abs(Ball.velocity.y - 1) * 0.2f;
		int points = (int)(1 + power);
		Assert.StartsWith($"SCORE: {points} | +{points} |", status);
		// Waits up to 200 frames for the points animation, then checks that the slider has reached
		// the power value.
		for (int frame = 0; frame < 200 && !printed.ToString().Contains("Canvas doPlayPointsJump"); frame++)
			host.Run("wait 1");
		Assert.InRange(Score.powerSlider.value, power, power + 0.11f);
	}

	[Theory]
	[InlineData(3.0f, 1, 3, false)]
	[InlineData(5.2f, 4, 6, true)]
	[InlineData(6.0f, 7, 9, true)]
	[InlineData(7.0f, 10, 10, true)]
	[InlineData(8.0f, 11, 11, true)]
	public void CommentatorAndBigBlockFollowThePower(float power, int firstClip, int lastClip, bool big)
	{
		host.Run("space");
		FramesToNextShot();
		// The block pushes the ball by (4, 2); the ball then moves at (power / 0.8 - 4, 1).
		Ball.velocity = new Vector2(power / 0.8f - 8, -1);
		host.Run("hit Ball Defender");
		// The first commentatorClip number printed must fall within the expected range.
		Assert.InRange(int.Parse(Regex.Match(printed.ToString(), @"commentatorClip(\d+)").Groups[1].Value), firstClip, lastClip);
		Assert.Equal(big, printed.ToString().Contains("Defender doBlockBig"));
		Assert.Equal(big, printed.ToString().Contains("plays ballBlockSound"));
	}

	[Fact]
	public void MadeBasketTakesALife()
	{
		host.Run("space");
		FramesToNextShot();
		Assert.Contains("Shots In: 1", host.Run("hit Ball Basket"));
		Assert.Contains("[animation] Life1 lose_life1", printed.ToString());
		Assert.Contains("[vibrate]", printed.ToString());
		Assert.Contains("Basket plays swishSound", printed.ToString());
	}

	[Fact]
	public void EachShotCountsOneBlockAndOneBasket()
	{
		host.Run("space");
		FramesToNextShot();
		host.Run("hit Ball Basket");
		host.Run("hit Ball Basket");
		// A second basket on the same shot is not counted, and a block after the basket scores
		// nothing.
		Assert.StartsWith("SCORE: 0 | +0 | Shots In: 1 |", host.Run("hit Ball Defender"));
		FramesToNextShot();
		// The slider part is cut off, since the slider may still be moving between the two calls.
		string scored = host.Run("hit Ball Defender").Split(" | slider")[0];
		Assert.StartsWith(scored, host.Run("hit Ball Defender"));
	}

	[Fact]
	public void ThirdBasketEndsTheGame()
	{
		host.Run("space");
		for (int shot = 1; shot <= 3; shot++)
		{
			FramesToNextShot();
			host.Run("hit Ball Basket");
		}
		Assert.Contains("started False | game ended True", host.Run("wait 1"));
		Assert.Contains("[animation] Canvas FadeInGameOverScreen", printed.ToString());
		Assert.Contains("Canvas plays crowdExitAudioClip", printed.ToString());
		// After the game ends, landing and pressing space must not start play, and no new shot
		// comes within 250 frames.
		host.Run("hit Defender Background_Floor");
		host.Run("space");
		Vector2 lastShot = Ball.velocity;
		Assert.Contains("started False", host.Run("wait 250"));
		Assert.Equal(lastShot, Ball.velocity);
	}

	[Theory]
	[InlineData("Ring", "ballBounceSound")]
	[InlineData("Background_Floor", "ballFloorBounceSound")]
	[InlineData("Backboard", "ballBounceSound")]
	public void BallSounds(string other, string sound)
	{
		// No start is needed; the contact sound plays even before the game begins.
		host.Run("hit Ball " + other);
		Assert.Contains($"[sound] Ball plays {sound} at", printed.ToString());
	}

	[Fact]
	public void RestartGivesAFreshGame()
	{
		host.Run("space");
		FramesToNextShot();
		host.Run("hit Ball Defender");
		host.Run("hit Ball Basket");
		// The restart returns the status of the rebuilt scene: zero score, empty slider, and a
		// still ball at the origin.
		Assert.StartsWith("SCORE: 0 | +0 | Shots In: 0 | slider 0.00 | ball at (0.00, 0.00) moving (0.00, 0.00)", host.Run("restart"));
		Assert.EndsWith("started False | game ended False | start screen shown", host.Run("wait 1"));
	}
}
