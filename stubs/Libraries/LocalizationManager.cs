// Stand-in for the LocalizationManager library that Monstrum compiles in. Not the library: the plug-in ships no
// translation files, so Load finds nothing to load.
namespace LocalizationManager
{
	public static class Localizer
	{
		public static void Load()
		{
		}
	}
}
