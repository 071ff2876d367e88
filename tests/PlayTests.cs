/*
 * Plays the example through Program.Play with typed lines, as a player would. It checks the
 * captured console output, the active objects and the score text. The constructor redirects
 * Console and runs a frame with the button up so a held button from the previous test ends. It
 * then calls Program.Start, which reseeds randomness and loads the menu. Tests that need the level
 * load it with Engine.Load(1). The helpers look objects up by name on each call, because every
 * level load replaces them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The example's menu and level, played through Program.Play as typed input, as a player would.
public class PlayTests
{
	/// <summary>
	/// Expected points for each tag. Grenade has none because it ends the game.
	/// </summary>
	static readonly Dictionary<string, int> Points = new Dictionary<string, int> { { "Football", 10 }, { "Basketball", 10 }, { "Rugbyball", 15 }, { "Tennisball", 20 }, { "Beachball", 5 } };
	readonly StringWriter output = new StringWriter();

	public PlayTests ()
	{
		Console.SetOut(output);
		Input.mouseHeld = false;
		Engine.Frame(1 / 60f); //the last game's button let go of
		Program.Start();
	}

	static void Play (params string[] lines)
	{
		foreach (string line in lines)
			Program.Play(line);
	}

	// The screen point of a point of the level (orthographic size 5 on 480x320).
	static string At (float x, float y)
	{
		// 32 px per unit, from 320 / (2 * 5), centred on (240, 160). At(-2.5f, -1) gives "160
		// 128".
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", 240 + x * 32, 160 + y * 32);
	}

	static string At (Vector3 p) { return At(p.x, p.y); }

	static BallInstantiator Instantiator () { return GameObject.Find("Ball Instantiator").GetComponent<BallInstantiator>(); }
	static LeadDestroyer Lead () { return GameObject.Find("Lead Destroyer").GetComponent<LeadDestroyer>(); }
	static string Score () { return GameObject.Find("ScoreText").GetComponent<GUIText>().text; }
	/// <summary>
	/// Particle copies carry only a Transform, so they have no collider and no Behaviour.
	/// </summary>
	static int Particles () { return Engine.objects.Count(g => g.activeSelf && g.GetComponent<Collider>() == null && g.GetComponent<Behaviour>() == null); }

	static List<GameObject> Balls ()
	{
		// Gravity is what sets balls apart from the menu and game-over items, whose gravity is
		// off.
		return Engine.objects.Where(g => g.activeSelf && g.GetComponent<Rigidbody>() != null && g.GetComponent<Rigidbody>().useGravity).ToList();
	}

	// Frames until a ball is shot up from the spawn strip, of the tag if one is given.
	static GameObject Next (string tag = null)
	{
		// Each "wait 0.01" is one frame, so this waits up to 600 frames. A ball counts while it is
		// still at the strip's y of -6.
		for (int f = 0; f < 600; f++)
		{
			Play("wait 0.01");
			GameObject ball = Balls().FirstOrDefault(g => g.transform.position.y == -6 && (tag == null || g.tag == tag));
			if (ball != null)
				return ball;
		}
		throw new Exception("no ball came");
	}

	[Fact]
	public void BallsComeFromTheStripAndTheDragMovesTheDestroyerAndItsTrail ()
	{
		Engine.Load(1);
		GameObject ball = Next();
		Bounds strip = GameObject.Find("Ball Instantiator").GetComponent<Collider>().bounds;
		Rigidbody body = ball.GetComponent<Rigidbody>();
		Assert.InRange(ball.transform.position.x, strip.min.x, strip.max.x);
		Assert.InRange(body.velocity.y, 9, 11);
		Assert.Equal(10, Math.Abs(body.angularVelocity.z));
		Play("wait 0.5");
		Assert.True(ball.transform.position.y > -3);
		Play("wait 0.55");
		Assert.Equal(2, Balls().Count);

		// Drags from (-5, 3) to (-1, 3), then holds for 18 frames.
		Play("down " + At(-5, 3), "move " + At(-1, 3), "wait 0.3");
		Assert.True(Lead().isActive && Lead().GetComponent<TrailRenderer>().enabled);
		Assert.Equal(-1, Lead().transform.position.x, 3);
		Assert.Equal(-1, GameObject.Find("Sphere").transform.position.x, 1);
		Assert.Contains("sound: swipe", output.ToString());
		Play("up");
		Assert.False(Lead().isActive || Lead().GetComponent<TrailRenderer>().enabled);
	}

	[Fact]
	public void SlicingABallScoresItsPointsOnceAndAnInactiveDestroyerScoresNothing ()
	{
		Engine.Load(1);
		GameObject ball = Next();
		Play("down " + At(ball.transform.position), "wait 0.1");
		string score = "SCORE: " + Points[ball.tag];
		Assert.Equal(score, Score());
		// The trailing newline shows that Program printed the changed score.
		Assert.Contains(score + "\n", output.ToString());
		Assert.Contains("sound: blast", output.ToString());
		Assert.False(ball.activeSelf);
		Assert.Equal(1, Particles());
		Play("up", "wait 0.5");
		Assert.Equal(0, Particles());

		GameObject next = Next();
		// Aims 0.2 s ahead of a ball, then lets go on the next frame. No hit and no points are
		// expected.
		Play("down " + At(next.transform.position + next.GetComponent<Rigidbody>().velocity * 0.2f), "up", "wait 0.5");
		Assert.True(next.activeSelf);
		Assert.Equal(score, Score());
	}

	[Fact]
	public void AGrenadeEndsTheGameWithAnAdAndThenNothingScoresOrComes ()
	{
		Engine.Load(1);
		GameObject grenade = Next("Grenade");
		GameObject ball = Balls().First(g => g != grenade);
		Play("down " + At(grenade.transform.position), "wait 0.1", "up");
		// The ad line is expected directly after the explosion sound.
		Assert.Contains("sound: explosion\nad: interstitial", output.ToString());
		Assert.Contains("game over\n", output.ToString());
		Assert.Contains("sound: gameover", output.ToString());
		Assert.True(GameObject.Find("Retry").activeSelf && GameObject.Find("Quit").activeSelf);

		Play("down " + At(ball.transform.position), "wait 0.1", "up");
		Assert.True(ball.activeSelf);
		Assert.Equal("SCORE: 0", Score());
		// 180 frames after game over, no ball is expected to be in flight.
		Play("wait 3");
		Assert.Empty(Balls());
	}

	[Fact]
	public void ThreeFallenBallsEndTheGameAndFallenGrenadesDoNotCount ()
	{
		Engine.Load(1);
		List<string> fallen = new List<string>();
		List<GameObject> flying = new List<GameObject>();
		for (int f = 0; f < 1200 && !Instantiator().gameOver; f++)
		{
			Play("wait 0.01");
			// flying is the previous frame's list, so a ball that was active then and is inactive
			// now is counted as fallen, by tag.
			fallen.AddRange(flying.Where(g => !g.activeSelf).Select(g => g.tag));
			flying = Balls();
		}
		Assert.True(Instantiator().gameOver);
		Assert.Equal(3, fallen.Count(t => t != "Grenade"));
		Assert.Contains("Grenade", fallen);
		Assert.Contains("ad: interstitial", output.ToString());
	}

	[Fact]
	public void PlayRetryAndQuitLoadTheLevelsOrQuit ()
	{
		Play("down " + At(-2.5f, -1), "wait 0.6", "up");
		Assert.Equal(1, Application.loadedLevel);
		// 540 frames later Retry at (-2.5, 2) reloads level 1, so "level 1" appears twice.
		Play("wait 9", "down " + At(-2.5f, 2), "wait 0.6", "up");
		Assert.Equal(2, output.ToString().Split("level 1\n").Length - 1);
		Play("wait 9", "down " + At(2.5f, 2), "wait 0.6", "up");
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(Engine.quit);
		// "down" runs one frame without quitting. The quit is expected within the next 36 frames.
		Assert.False(Program.Play("down " + At(2.5f, -1)));
		Assert.True(Program.Play("wait 0.6"));
		Assert.EndsWith("quit\n", output.ToString());
	}

	[Fact]
	public void EachFingerDrivesItsDestroyer ()
	{
		// Starts again with touch on, which reloads the menu.
		Program.Start("--touch");
		LeadDestroyer lead = Lead();
		Play("touch 0 Began " + At(-3, -3));
		Assert.Equal(0, lead.lastFingerID);
		Assert.True(lead.GetComponent<TrailRenderer>().enabled);
		Assert.Equal(-3, lead.transform.position.x, 3);
		Play("touch 0 Moved " + At(0, -3));
		Assert.True(lead.isActive);
		Assert.Equal(0, lead.transform.position.x, 3);
		Assert.Contains("sound: swipe", output.ToString());
		Play("touch 0 Stationary " + At(0, -3));
		Assert.False(lead.isActive);

		// Two fingers in one line: finger 1 holds still while finger 0 ends.
		Play("touch 1 Stationary " + At(3, -3) + " 0 Ended " + At(0, -3));
		Assert.Equal(1, lead.lastFingerID);
		Play("touch 1 Ended " + At(3, -3));
		Assert.Equal(-1, lead.lastFingerID);
		Assert.False(lead.isActive || lead.GetComponent<TrailRenderer>().enabled);
	}

	[Fact]
	public void TheConnectButtonReachesThePlayService ()
	{
		// GUI.Button flips y, so (50, 200) lies 120 px from the top of the screen.
		Play("down 50 200", "up");
		Assert.Contains("Player Connected Event received", output.ToString());
	}
}
