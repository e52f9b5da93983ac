/*
 * Checks the riding patches. Sitting on a Sadle that belongs to one of four Monstrum creatures
 * marks the ride in StartRidingMountPatch_Monstrum's static fields. While riding, the game's own
 * stop calls are ignored and the rider cannot attack. Jump, Use away from the saddle and the
 * mount's death end the ride, and the attack buttons make the mount attack. Dispose resets the
 * static input, HUD and ride state so each test starts unmounted.
 */
using System;
using Monstrum;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests;

[Collection("game")]
public class RidingTests : IDisposable
{
	private readonly Player player = new GameObject("player").AddComponent<Player>();
	private Humanoid mount;

	/// <summary>
	/// The patches act on the local player, so each test's player is made the local player.
	/// </summary>
	public RidingTests(Game game) => Player.m_localPlayer = player;

	public void Dispose()
	{
		ZInput.m_pressed.Clear();
		Hud.m_inRadial = false;
		StartRidingMountPatch_Monstrum.RidingMountMonstrum = false;
		StartRidingMountPatch_Monstrum.RidingHumanoid = null;
		Player.m_localPlayer = null;
		Object.Destroy(player.gameObject);
		if (mount != null) Object.Destroy(mount.gameObject);
	}

	/// <summary>A creature instance with its saddle on a child.</summary>
	private Sadle Saddle(string creature)
	{
		// The "(Clone)" name matches a spawned creature's name, and a ZNetView is added before the
		// Humanoid. The saddle sits on a child of the creature.
		mount = new GameObject(creature + "(Clone)").With(go => go.AddComponent<ZNetView>()).AddComponent<Humanoid>();
		GameObject saddle = new("saddle");
		saddle.transform.parent = mount.transform;
		return saddle.AddComponent<Sadle>();
	}

	private Sadle Ride()
	{
		Sadle saddle = Saddle("Razorback_TW");
		player.StartDoodadControl(saddle);
		return saddle;
	}

	private void AssertDismounted()
	{
		Assert.False(player.m_attached);
		Assert.Null(player.m_doodadController);
		Assert.False(StartRidingMountPatch_Monstrum.RidingMountMonstrum);
		Assert.Null(StartRidingMountPatch_Monstrum.RidingHumanoid);
	}

	[Fact]
	public void MountingOnlyMonstrumsMountsMarksTheRide()
	{
		// The flag is cleared before each mount, so a true result comes from that mount. The ride
		// must also record a real ZDOID.
		foreach (string creature in new[] { "Razorback_TW", "BlackBear_TW", "GrizzlyBear_TW", "Prowler_TW" })
		{
			StartRidingMountPatch_Monstrum.RidingMountMonstrum = false;
			player.StartDoodadControl(Saddle(creature));
			Assert.True(StartRidingMountPatch_Monstrum.RidingMountMonstrum);
			Assert.Same(mount, StartRidingMountPatch_Monstrum.RidingHumanoid);
			Assert.Equal(mount.GetZDOID(), StartRidingMountPatch_Monstrum.LastHumanoidZDOID);
			Assert.NotEqual(ZDOID.None, mount.GetZDOID());
			Object.Destroy(mount.gameObject);
		}

		StartRidingMountPatch_Monstrum.RidingMountMonstrum = false;
		StartRidingMountPatch_Monstrum.RidingHumanoid = null;
		// A creature that is not one of these four is not marked.
		player.StartDoodadControl(Saddle("Boar"));
		Assert.False(StartRidingMountPatch_Monstrum.RidingMountMonstrum);
		Assert.Null(StartRidingMountPatch_Monstrum.RidingHumanoid);
	}

	[Fact]
	public void WhileRidingTheGameCannotStopTheRideAndTheRiderCannotAttack()
	{
		Sadle saddle = Ride();

		// Both stop calls are ignored while riding, so the saddle stays the controller and the
		// player stays attached.
		player.StopDoodadControl();
		player.AttachStop();
		Assert.Same(saddle, player.m_doodadController);
		Assert.True(player.m_attached);
		// The rider's attack is refused, while the mount may still attack.
		Assert.False(player.StartAttack(null, false));
		Assert.False(player.m_attacking);
		Assert.True(mount.StartAttack(player, false));
	}

	[Fact]
	public void JumpOrUseAwayFromASaddleDismounts()
	{
		Ride();
		ZInput.m_pressed.Add("Jump");
		player.UpdateDoodadControls(0.02f);
		AssertDismounted();

		ZInput.m_pressed.Clear();
		// m_pressed keeps "Use" held through every update below.
		ZInput.m_pressed.Add("Use");
		Sadle saddle = Ride();
		player.m_hovering = saddle.gameObject;
		player.UpdateDoodadControls(0.02f);
		Hud.m_inRadial = true;
		player.m_hovering = null;
		player.UpdateDoodadControls(0.02f);
		// Use while hovering the saddle, and then with the radial menu open, has not ended the
		// ride.
		Assert.True(StartRidingMountPatch_Monstrum.RidingMountMonstrum);

		// Once the radial menu is closed and nothing is hovered, Use dismounts.
		Hud.m_inRadial = false;
		player.UpdateDoodadControls(0.02f);
		AssertDismounted();
	}

	[Fact]
	public void TheMountsDeathDismounts()
	{
		Ride();
		// Zero health counts as the mount's death, and the next update dismounts.
		mount.m_health = 0f;
		player.UpdateDoodadControls(0.02f);
		AssertDismounted();
	}

	[Fact]
	public void TheAttackButtonsMakeTheMountAttack()
	{
		Ride();
		// With no button pressed, the mount does not attack.
		player.UpdateDoodadControls(0.02f);
		Assert.False(mount.m_attacking);

		ZInput.m_pressed.Add("JoySecondaryAttack");
		player.UpdateDoodadControls(0.02f);
		Assert.True(mount.m_attacking && mount.m_currentAttackIsSecondary);

		// The secondary button stays pressed, yet with Attack also held the mount's attack is
		// primary, and the rider stays mounted without attacking.
		ZInput.m_pressed.Add("Attack");
		player.UpdateDoodadControls(0.02f);
		Assert.False(mount.m_currentAttackIsSecondary);
		Assert.True(StartRidingMountPatch_Monstrum.RidingMountMonstrum);
		Assert.False(player.m_attacking);
	}

	[Fact]
	public void StoppingWithAGoneControllerClearsTheRide()
	{
		Sadle saddle = Ride();
		// Once the saddle is gone, StopDoodadControl is no longer ignored and clears both the
		// controller and the ride.
		Object.Destroy(saddle.gameObject);

		player.StopDoodadControl();
		Assert.Null(player.m_doodadController);
		Assert.False(StartRidingMountPatch_Monstrum.RidingMountMonstrum);
		Assert.Null(StartRidingMountPatch_Monstrum.RidingHumanoid);
	}
}
