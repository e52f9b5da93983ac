namespace Monstrum;

/// <summary>
/// The rider's own dismount and input while on one of Monstrum's mounts, called from the UpdateDoodadControls patch.
/// </summary>
internal static class RidingExtensions
{
	/// <summary>
	/// The dismount that the patches keep for themselves. The ride flag is cleared first, so that the StopDoodadControl
	/// and AttachStop prefixes let the game's methods run.
	/// </summary>
	public static void CustomAttachStop(this Player player)
	{
		StartRidingMountPatch_Monstrum.RidingMountMonstrum = false;
		player.AttachStop();
		player.StopDoodadControl();
		StartRidingMountPatch_Monstrum.RidingHumanoid = null;
	}

	/// <summary>
	/// The rider's own attacks are refused while riding, so the attack buttons make the mount attack instead.
	/// </summary>
	public static void HandleInput(this Player player)
	{
		Humanoid mount = StartRidingMountPatch_Monstrum.RidingHumanoid;
		if (mount == null) return;
		if (ZInput.GetButton("Attack") || ZInput.GetButton("JoyAttack"))
			mount.StartAttack(null, false);
		else if (ZInput.GetButton("SecondaryAttack") || ZInput.GetButton("JoySecondaryAttack"))
			mount.StartAttack(null, true);
	}
}
