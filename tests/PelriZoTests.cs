/*
 * Checks the MelteNoFixes plugin: its start messages, the Harmony patches it owns, and the patched
 * methods that remove broken recipes and broken pieces before the game uses them. Broken recipes
 * are null, have no item, no item data or no shared data. Broken pieces are null, destroyed or
 * have no Piece. In every case the good entries keep their order. The helpers build good and
 * broken objects, and With lets them be set up inside expressions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

[Collection("game")]
public class PelriZoTests
{
	private readonly Game game;

	public PelriZoTests(Game game) => this.game = game;

	/// <summary>
	/// Gives the item a shared name, which is the name the known-recipe and recipe-list checks
	/// expect.
	/// </summary>
	private static Recipe GoodRecipe(string name) =>
		new Recipe { m_item = new GameObject(name).AddComponent<ItemDrop>() }.With(r => r.m_item.m_itemData.m_shared.m_name = name);

	/// <summary>Null, no item, no item data, no shared data.</summary>
	private static List<Recipe> BrokenRecipes()
	{
		Recipe noItemData = GoodRecipe("noData");
		noItemData.m_item.m_itemData = null;
		Recipe noShared = GoodRecipe("noShared");
		noShared.m_item.m_itemData.m_shared = null;
		// The recipe made with new() has no item.
		return new List<Recipe> { null, new(), noItemData, noShared };
	}

	private static GameObject GoodPiece(string name) => new GameObject(name).With(go => go.AddComponent<Piece>());

	/// <summary>Null, destroyed, without a Piece.</summary>
	private static List<GameObject> BrokenPieces()
	{
		GameObject destroyed = GoodPiece("destroyed");
		Object.Destroy(destroyed);
		return new List<GameObject> { null, destroyed, new("noPiece") };
	}

	private static PieceTable Table(params GameObject[] good)
	{
		PieceTable table = new GameObject("table").AddComponent<PieceTable>();
		// Good pieces first, then broken ones, then reversed: Table(wall, floor) gives [noPiece,
		// destroyed, null, floor, wall], so once pruned the table holds the good pieces in
		// reverse.
		table.m_pieces = good.Concat(BrokenPieces()).Reverse().ToList();
		return table;
	}

	/// <summary>
	/// The nested initializer fills in the item's existing shared data, so the tool carries the
	/// table.
	/// </summary>
	private static ItemDrop.ItemData Tool(PieceTable table) => new() { m_shared = { m_buildPieces = table } };

	[Fact]
	public void StartLogsAndAppliesEveryPatch()
	{
		// These lines come from the console output that the fixture captures.
		Assert.Contains("[MelteNoFixes] Plugin loaded, applying QoL and UI stability patches...", game.Log.ToString());
		Assert.Contains("[MelteNoFixes] Successfully applied all stability patches!", game.Log.ToString());
		(System.Type, string)[] patched =
		{
			(typeof(Player), "UpdateKnownRecipesList"), (typeof(PieceTable), "UpdateAvailable"),
			(typeof(Inventory), "GetAllPieceTables"), (typeof(ObjectDB), "Awake"), (typeof(ObjectDB), "CopyOtherDB"),
			(typeof(InventoryGui), "UpdateRecipeList")
		};
		foreach ((System.Type type, string method) in patched) Assert.Contains("com.melteno.qolfixes", Game.PatchOwners(type, method));
	}

	[Fact]
	public void UpdateKnownRecipesListPrunesTheDatabaseAndThePlayersPieceTables()
	{
		ObjectDB db = new GameObject("db").AddComponent<ObjectDB>();
		Recipe[] good = { GoodRecipe("Bread"), GoodRecipe("Stew") };
		db.m_recipes = BrokenRecipes().Concat(good).ToList();
		Player player = new GameObject("player").AddComponent<Player>();
		GameObject[] pieces = { GoodPiece("wall"), GoodPiece("floor") };
		PieceTable table = Table(pieces);
		player.m_inventory.m_inventory.Add(Tool(table));

		player.UpdateKnownRecipesList();

		// The four broken recipes are gone and the good ones keep their order; the tool's table is
		// pruned the same way.
		Assert.Equal(good, ObjectDB.instance.m_recipes);
		Assert.Equal(pieces.Reverse(), table.m_pieces);
		// Known recipes hold both recipe names and piece names. They are sorted before comparing
		// because their order is not checked.
		Assert.Equal(new[] { "Bread", "Stew", "floor", "wall" }, player.m_knownRecipes.OrderBy(n => n, System.StringComparer.Ordinal));
	}

	[Fact]
	public void UpdateAvailableDropsBrokenPiecesFirst()
	{
		GameObject[] pieces = { GoodPiece("wall"), GoodPiece("roof") };
		PieceTable table = Table(pieces);

		// Only "wall" is known. The broken pieces are removed first, so the available list is
		// wall's Piece alone.
		table.UpdateAvailable(new HashSet<string> { "wall" }, null, false, false);

		Assert.Equal(pieces.Reverse(), table.m_pieces);
		Assert.Equal(new[] { pieces[0].GetComponent<Piece>() }, table.m_availablePieces);
	}

	[Fact]
	public void GetAllPieceTablesReturnsPrunedTables()
	{
		GameObject hammer = GoodPiece("bench"), hoe = GoodPiece("path");
		Inventory inventory = new();
		// The middle item has no piece table, so two tables come back, each pruned to its one good
		// piece.
		inventory.m_inventory.AddRange(new[] { Tool(Table(hammer)), new ItemDrop.ItemData(), Tool(Table(hoe)) });
		List<PieceTable> tables = new();

		inventory.GetAllPieceTables(tables);

		Assert.Equal(new[] { new[] { hammer }, new[] { hoe } }, tables.Select(t => t.m_pieces.ToArray()));
	}

	[Fact]
	public void ObjectDBLosesBrokenRecipesAfterAwakeAndAfterACopy()
	{
		ObjectDB db = new GameObject("db").AddComponent<ObjectDB>();
		Recipe[] good = { GoodRecipe("Bread") };
		db.m_recipes = good.Concat(BrokenRecipes()).ToList();
		db.Awake();
		Assert.Equal(good, db.m_recipes);

		ObjectDB other = new GameObject("other").AddComponent<ObjectDB>();
		Recipe[] copied = { GoodRecipe("Stew"), GoodRecipe("Jam") };
		other.m_recipes = BrokenRecipes().Concat(copied).ToList();
		// The copy replaces the list instead of adding to it: Bread is gone, and only the other
		// database's good recipes remain.
		db.CopyOtherDB(other);
		Assert.Equal(copied, db.m_recipes);
	}

	[Fact]
	public void UpdateRecipeListShowsAndKeepsOnlyGoodRecipes()
	{
		InventoryGui gui = new GameObject("gui").AddComponent<InventoryGui>();
		Recipe[] good = { GoodRecipe("Bread"), GoodRecipe("Stew") };
		// The broken entries sit on both sides of the good ones: [null, no item, Bread, Stew, no
		// data, no shared].
		List<Recipe> recipes = BrokenRecipes().Take(2).Concat(good).Concat(BrokenRecipes().Skip(2)).ToList();

		gui.UpdateRecipeList(recipes);

		// The list passed in is pruned in place, and names are shown only for the good recipes.
		Assert.Equal(good, recipes);
		Assert.Equal(new[] { "Bread", "Stew" }, gui.m_recipeNames);
	}
}

internal static class Building
{
	/// <summary>
	/// Runs the setter on the value and returns that same value, so it can be set up inside one
	/// expression or field initializer.
	/// </summary>
	public static T With<T>(this T value, System.Action<T> set)
	{
		set(value);
		return value;
	}
}
