/*
 * Drives players in live levels through simulated touches and reads private fields by reflection
 * to check the rope, climbing, the triple-tap suicide, dismemberment, weapon damage, the
 * split-screen camera, sticky arms and hit sounds. Most tests start from level(), so the player
 * already hangs from the ceiling before any input. Host.sounds records the sounds played and is
 * cleared wherever a test looks at only the sounds that follow.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Looks up the player with this id through PlayerDesignator; in the camera test, ids 0 and 2
	/// pick the upper and lower views.
	/// </summary>
	static PlayerController player(int id = 0) { return PlayerDesignator.getPlayerByID(id).playerController; }
	/// <summary>
	/// Reads a non-public instance field by name. A wrong name makes GetField return null, and the
	/// call then throws NullReferenceException.
	/// </summary>
	static T field<T>(object target, string name) { return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target); }

	/// <summary>A finger down and up again, a frame each.</summary>
	static void tap(int finger, float x, float y)
	{
		// The press and the release each get their own frame, so they are seen as separate events.
		Host.Touch(finger, x, y);
		Host.Frame();
		Host.Release(finger);
		Host.Frame();
	}

	/// <summary>Level 1 after its countdown, the player hanging from the ceiling.</summary>
	static PlayerController level()
	{
		Levels.Start("Level1");
		Host.Run(3);
		return player();
	}

	[Fact]
	public void ATouchShootsTheRopeWithinTheConeAndHooksTheCeiling()
	{
		PlayerController pc = level();
		Host.sounds.Clear();
		Host.Touch(1, 700, 300);
		Host.Frame();
		SpringJoint joint = field<SpringJoint>(pc, "ropeJoint");
		// The rope's joint must already be at (14, 14, 0) in the frame the touch lands.
		Assert.Equal(new Vector3(14, 14, 0), joint.transform.position);
		Assert.True(joint.connectedBody == pc.rigidbody);
		Assert.True(field<LineRenderer>(pc, "lineRenderer").enabled);
		// ropeMiss is expected as soon as the rope fires, and ropeAttach only once it hooks within
		// the next half second.
		Assert.Equal(new[] { "ropeMiss" }, Host.sounds);
		Host.Run(0.5f);
		Assert.Equal(new[] { "ropeMiss", "ropeAttach" }, Host.sounds);
		Assert.True(field<float>(pc.playerCamera, "rumbleMagnitude") > 0);
	}

	[Fact]
	public void ATouchWithNothingHookableInReachMisses()
	{
		PlayerController pc = level();
		// Destroys the collider the player is hooked to, so the upward touch finds nothing it can
		// hook.
		UnityEngine.Object.Destroy(field<HookableCollider>(pc, "currentlyConnectedHookableCollider"));
		Host.Frame();
		Host.Touch(1, 360, 100);
		Host.Run(0.5f);
		Assert.False(pc.hasRope);
		// Only sounds from the last ropeMiss onward are searched, so an attach from the level's
		// start does not count.
		Assert.DoesNotContain("ropeAttach", Host.sounds.GetRange(Host.sounds.LastIndexOf("ropeMiss"), Host.sounds.Count - Host.sounds.LastIndexOf("ropeMiss")));
	}

	[Fact]
	public void HoldingClimbsTowardTheAnchorSwingsToTheSideAndLiftingLetsGo()
	{
		PlayerController pc = level();
		Host.Touch(1, 360, 20);
		// Holding near the top for four seconds must shorten the rope to 1–5 units. Holding near
		// the bottom for a second then lengthens it to 10–16.
		Host.Run(4);
		SpringJoint joint = field<SpringJoint>(pc, "ropeJoint");
		Assert.InRange(joint.maxDistance, 1, 5);
		Host.Touch(1, 360, 460);
		Host.Run(1);
		Assert.InRange(joint.maxDistance, 10, 16);
		Host.Touch(1, 100, 240);
		Host.Run(1);
		Assert.True(pc.transform.position.x < -1);
		Host.Release(1);
		Host.Frame();
		Assert.False(pc.hasRope);
	}

	[Fact]
	public void ATripleTapAfterFiveSecondsBlowsThePlayerUpAndRespawnsIt()
	{
		PlayerController pc = level();
		// level() has already run 3 seconds, so these taps come before the five-second mark and
		// must not kill. After Host.Run(3) the time is past 6 seconds, and the same triple tap
		// explodes the player.
		for (int finger = 1; finger <= 3; finger++) tap(finger, 360 + finger * 5, 300);
		Assert.False(field<bool>(pc, "isDead"));
		Host.Run(3);
		for (int finger = 1; finger <= 3; finger++) tap(finger, 360 + finger * 5, 300);
		Assert.Contains("explode", Host.sounds);
		Assert.True(field<bool>(pc, "isDead"));
		Host.Run(1.2f);
		// The old controller is destroyed 1.2 seconds later, and player() then returns the
		// respawned one.
		Assert.True(pc == null);
		PlayerController respawned = player();
		Assert.True(respawned.gameObject.activeSelf);
		Assert.True(Play.WaitFor("Suicide!", 1));
	}

	[Fact]
	public void AHardHitBreaksALimbAndLosingTheHeadKillsThePlayer()
	{
		PlayerController pc = level();
		tap(1, 360, 100);
		Host.sounds.Clear();
		// Placing the player at x 10 with an upward speed of 90 forces a hard impact within 0.3
		// seconds.
		pc.transform.position = new Vector3(10, 0, 0);
		pc.rigidbody.velocity = new Vector3(0, 90, 0);
		Host.Run(0.3f);
		Assert.Contains("dismember", Host.sounds);
		Assert.Contains("playerHit", Host.sounds);
		Assert.True(Play.WaitFor("Destroyed", 2));
		Assert.True(player() != pc);
	}

	/// <summary>
	/// Picks the original child whose name ends with the given text and returns its component of
	/// type T.
	/// </summary>
	static T limb<T>(PlayerController pc, string name) where T : Component
	{
		return field<System.Collections.Generic.List<Transform>>(pc, "originalChildren").Find(t => t.name.EndsWith(name)).GetComponent<T>();
	}

	[Fact]
	public void AnotherPlayersWeaponWeakensALimbWhileTouchingAndBriefly()
	{
		Levels.Start("Arena1");
		Host.Run(4);
		PlayerController victim = player(0), attacker = player(1);
		Joint neck = limb<Joint>(victim, "Head");
		attacker.rigidbody.isKinematic = true;
		tap(1, 600, 100);
		// Puts the kinematic attacker 1.6 units left of the victim's head so that it touches the
		// head.
		Vector3 onHead = limb<Transform>(victim, "Head").position - new Vector3(1.6f, 0, 0);
		attacker.transform.position = onHead;
		Host.Run(0.05f);
		// The neck's break force must be 250 on first contact and 125 after the next contacts in
		// the loop. Half a second after the attacker moves away, it must be 500.
		Assert.Equal(250, neck.breakForce);
		foreach (Vector3 place in new[] { onHead, onHead + Vector3.up * 10, onHead })
		{
			attacker.transform.position = place;
			Host.Run(0.05f);
		}
		Assert.Equal(125, neck.breakForce);
		attacker.transform.position = onHead + Vector3.up * 10;
		Host.Run(0.5f);
		Assert.Equal(500, neck.breakForce);
	}

	[Fact]
	public void TheCameraSplitsTheScreenTurnsUpperPlacesAndPointsAtTheBall()
	{
		Play.Start();
		Host.LoadScene("4Basic");
		Host.Run(4);
		PlayerCamera upper = player(0).playerCamera, lower = player(2).playerCamera;
		// Player 0's camera must fill the top-left quarter of the viewport and player 2's the
		// bottom-left. The upper camera is turned 180 degrees about z and the lower one not at
		// all.
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f).ToString(), upper.camera.rect.ToString());
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f).ToString(), lower.camera.rect.ToString());
		Assert.Equal(180, upper.transform.localEulerAngles.z, 1);
		Assert.Equal(0, lower.transform.localEulerAngles.z, 1);
		// A score of "0" must be drawn near screen point (665, 240).
		Assert.Contains(Host.ScreenRecord, d => d.text == "0" && d.rect.x > 660 && d.rect.x < 670 && d.rect.y > 235 && d.rect.y < 245);
		Assert.InRange(upper.transform.position.x - player(0).transform.position.x, -1, 1);
		Assert.InRange(upper.camera.orthographicSize, 16, 18);

		GameObject arrow = field<GameObject>(upper, "arrowInstance");
		Assert.False(arrow.activeSelf);
		// Moving the ball 200 units away and freezing it must turn on the upper camera's arrow in
		// the next frame.
		BallObject.instance.transform.position = new Vector3(200, 0, 0);
		BallObject.instance.rigidbody.isKinematic = true;
		Host.Frame();
		Assert.True(arrow.activeSelf);
	}

	[Fact]
	public void ArmsStickToTheCeilingUntilARopeIsFired()
	{
		PlayerController pc = level();
		tap(1, 360, 100);
		// Holds the player still just under the ceiling at y 13.7 so the arms touch it; firing a
		// rope must then free them.
		pc.transform.position = new Vector3(0, 13.7f, 0);
		pc.rigidbody.velocity = Vector3.zero;
		Host.Run(0.05f);
		StickySurface arm = limb<StickySurface>(pc, "LeftArm");
		Assert.NotEmpty(field<System.Collections.IList>(arm, "connectedRigidbodies"));
		Host.Touch(1, 360, 100);
		Host.Frame();
		Assert.Empty(field<System.Collections.IList>(arm, "connectedRigidbodies"));
	}

	[Fact]
	public void HardHitsSplashBloodAtMostOnceASecond()
	{
		PlayerController pc = level();
		tap(1, 360, 100);
		Host.sounds.Clear();
		// Two hard hits 0.3 seconds apart must give one playerHit. A third hit after another
		// second gives the second.
		for (int hit = 0; hit < 2; hit++)
		{
			pc.transform.position = new Vector3(0, -8, 0);
			pc.rigidbody.velocity = new Vector3(0, -20, 0);
			Host.Run(0.3f);
		}
		Assert.Single(Host.sounds.FindAll(s => s == "playerHit"));
		Host.Run(1);
		pc.transform.position = new Vector3(0, -8, 0);
		pc.rigidbody.velocity = new Vector3(0, -20, 0);
		Host.Run(0.3f);
		Assert.Equal(2, Host.sounds.FindAll(s => s == "playerHit").Count);
	}
}
