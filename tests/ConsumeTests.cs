/*
 * Checks the patched Player.CanConsumeItem. The two shark foods from the "monsters" bundle may be
 * eaten while their consume effect is still active, even when the active effect is a different one
 * of the same category. Other foods, items without a drop prefab and non-consumables get the
 * results asserted below. Each test gets its own player, and Dispose destroys it.
 */
using System;
using ItemManager;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests;

[Collection("game")]
public class ConsumeTests : IDisposable
{
	private readonly Player player = new GameObject("player").AddComponent<Player>();

	public ConsumeTests(Game game)
	{
	}

	public void Dispose() => Object.Destroy(player.gameObject);

	/// <summary>A food of the bundle whose effect is active on the player.</summary>
	private ItemDrop.ItemData ActiveFood(string prefab, string category = "")
	{
		// The effect is added to the player before the food is returned, so every food built here
		// starts out with its effect already active.
		StatusEffect effect = new() { name = "SE_" + prefab, m_category = category };
		player.m_seman.AddStatusEffect(effect);
		return new ItemDrop.ItemData
		{
			m_dropPrefab = PrefabManager.RegisterAssetBundle("monsters").LoadAsset<GameObject>(prefab),
			m_shared = { m_name = prefab, m_itemType = ItemDrop.ItemData.ItemType.Consumable, m_food = 20f, m_consumeStatusEffect = effect }
		};
	}

	[Fact]
	public void TheSharkFoodsCanBeEatenAgainWhileTheirEffectLasts()
	{
		foreach (string prefab in new[] { "CookedSharkMeat_TW", "SharkFinSoup_TW" })
		{
			ItemDrop.ItemData food = ActiveFood(prefab);
			// A true answer for these foods also takes their active effect off the player, which
			// the next line checks before adding the effect back.
			Assert.True(player.CanConsumeItem(food));
			Assert.DoesNotContain(food.m_shared.m_consumeStatusEffect, player.m_seman.m_statusEffects);
			player.m_seman.AddStatusEffect(food.m_shared.m_consumeStatusEffect);
			Assert.Contains(food.m_shared.m_consumeStatusEffect, player.m_seman.m_statusEffects);
		}

		// Here the cleared list holds only an unrelated effect of the soup's category, and the
		// soup may still be eaten.
		ItemDrop.ItemData soup = ActiveFood("SharkFinSoup_TW", "seafood");
		player.m_seman.m_statusEffects.Clear();
		player.m_seman.AddStatusEffect(new StatusEffect { name = "SE_Other", m_category = "seafood" });
		Assert.True(player.CanConsumeItem(soup));
	}

	[Fact]
	public void OtherFoodsAndItemsKeepTheGamesAnswer()
	{
		// A fox food with an active effect is refused.
		Assert.False(player.CanConsumeItem(ActiveFood("CookedFoxMeat_TW")));

		ItemDrop.ItemData noPrefab = ActiveFood("CookedSharkMeat_TW");
		noPrefab.m_dropPrefab = null;
		Assert.False(player.CanConsumeItem(noPrefab));

		ItemDrop.ItemData noShared = ActiveFood("CookedSharkMeat_TW");
		noShared.m_shared = null;
		// With no shared data the answer is true.
		Assert.True(player.CanConsumeItem(noShared));

		ItemDrop.ItemData material = ActiveFood("SharkFinSoup_TW");
		material.m_shared.m_itemType = ItemDrop.ItemData.ItemType.Material;
		Assert.False(player.CanConsumeItem(material));

		// With three foods already in m_foods, the shark meat is refused, and its active effect is
		// left in place rather than removed as in the case above.
		player.m_foods.AddRange(new[] { ActiveFood("FoxJerky_TW"), ActiveFood("BearJerky_TW"), ActiveFood("MixedGrill_TW") });
		Assert.False(player.CanConsumeItem(ActiveFood("CookedSharkMeat_TW")));
		Assert.Contains(player.m_seman.m_statusEffects, e => e.name == "SE_CookedSharkMeat_TW");
	}
}
