// Stand-in for the UpgradeWorld command registry that Monstrum compiles in. Not the library: it records the commands
// it is given.
using System.Collections.Generic;

namespace UpgradeWorld
{
	public static class Upgrade
	{
		public static readonly List<(string Name, string Description, string[] Commands)> registeredCommands = new();

		public static void Register(string name, string description, string[] commands) => registeredCommands.Add((name, description, commands));
	}
}
