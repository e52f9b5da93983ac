// Stand-in for the PieceManager library that Monstrum compiles in. Not the library: it loads each piece from the
// plug-in's embedded placeholder bundle and records what it is given, a list of each kind.
using System.Collections.Generic;
using UnityEngine;

namespace PieceManager
{
	public enum CraftingTable
	{
		Workbench
	}

	public class BuildPiece
	{
		public static readonly List<BuildPiece> registeredPieces = new();

		public readonly GameObject Prefab;
		public readonly List<string> Category = new();
		public readonly List<CraftingTable> Crafting = new();
		public readonly Dictionary<string, string> Name = new();
		public readonly Dictionary<string, string> Description = new();
		public readonly List<(string Item, int Amount, bool Recover)> RequiredItems = new();

		public BuildPiece(string assetBundleFileName, string prefabName)
		{
			Prefab = ItemManager.PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset<GameObject>(prefabName);
			registeredPieces.Add(this);
		}
	}

	public static class MaterialReplacer
	{
		public enum ShaderType
		{
			CustomCreature
		}

		public static readonly List<(GameObject Prefab, ShaderType Shader)> registeredSwaps = new();

		public static void RegisterGameObjectForShaderSwap(GameObject go, ShaderType shaderType) => registeredSwaps.Add((go, shaderType));
	}
}
