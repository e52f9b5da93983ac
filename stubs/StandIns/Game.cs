// Stand-in for the game's own types that the two plug-ins name, in the global namespace and with every member public,
// as in the publicized game assembly they are written against. Not the game: each method does the plain thing its
// name says on the stand-in's own fields. The patched methods keep the parameter names their patches bind.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public static class StringExtensionMethods
{
	/// <summary>A hash that is the same in every run and on every machine (FNV-1a).</summary>
	public static int GetStableHashCode(this string str)
	{
		unchecked
		{
			uint hash = 2166136261;
			foreach (char c in str) hash = (hash ^ c) * 16777619;
			return (int)hash;
		}
	}
}

public static class Utils
{
	public static string GetPrefabName(string name) => name.Replace("(Clone)", "");
	public static string GetPrefabName(GameObject gameObject) => GetPrefabName(gameObject.name);
}

public class Heightmap : MonoBehaviour
{
	[Flags]
	public enum Biome
	{
		Meadows = 1,
		Swamp = 2,
		Mountain = 4,
		BlackForest = 8,
		Plains = 16,
		Ocean = 256
	}

	[Flags]
	public enum BiomeArea
	{
		Edge = 1,
		Everything = 3
	}
}

// ---- items, recipes and building

public class ItemDrop : MonoBehaviour
{
	public ItemData m_itemData = new();

	public class ItemData
	{
		public SharedData m_shared = new();
		public GameObject m_dropPrefab;

		public enum ItemType
		{
			Material,
			Consumable
		}

		public class SharedData
		{
			public string m_name = "";
			public ItemType m_itemType = ItemType.Material;
			public float m_food;
			public StatusEffect m_consumeStatusEffect;
			public PieceTable m_buildPieces;
		}
	}
}

public class Recipe : ScriptableObject
{
	public ItemDrop m_item;
}

public class Piece : MonoBehaviour
{
}

public class PieceTable : MonoBehaviour
{
	public List<GameObject> m_pieces = new();
	public List<Piece> m_availablePieces = new();

	/// <summary>The pieces that can be built: those whose name is known, or all of them without placement cost.</summary>
	public void UpdateAvailable(HashSet<string> knownRecipies, Player player, bool hideUnavailable, bool noPlacementCost)
	{
		m_availablePieces.Clear();
		foreach (GameObject go in m_pieces)
		{
			Piece piece = go.GetComponent<Piece>();
			if (noPlacementCost || knownRecipies.Contains(piece.name)) m_availablePieces.Add(piece);
		}
	}
}

public class Inventory
{
	public List<ItemDrop.ItemData> m_inventory = new();

	/// <summary>Adds the piece table of each item that has one, once.</summary>
	public void GetAllPieceTables(List<PieceTable> tables)
	{
		foreach (ItemDrop.ItemData item in m_inventory)
		{
			if (item.m_shared.m_buildPieces != null && !tables.Contains(item.m_shared.m_buildPieces)) tables.Add(item.m_shared.m_buildPieces);
		}
	}
}

public class ObjectDB : MonoBehaviour
{
	public static ObjectDB instance;
	public List<Recipe> m_recipes = new();

	public void Awake() => instance = this;

	public void CopyOtherDB(ObjectDB other) => m_recipes = new List<Recipe>(other.m_recipes);
}

public class InventoryGui : MonoBehaviour
{
	/// <summary>The names of the recipes the crafting list shows.</summary>
	public List<string> m_recipeNames = new();

	public void UpdateRecipeList(List<Recipe> recipes)
	{
		m_recipeNames.Clear();
		foreach (Recipe recipe in recipes) m_recipeNames.Add(recipe.m_item.m_itemData.m_shared.m_name);
	}
}

// ---- status effects

public class StatusEffect : ScriptableObject
{
	public string m_category = "";
}

public class SEMan
{
	public readonly List<StatusEffect> m_statusEffects = new();

	public void AddStatusEffect(StatusEffect statusEffect)
	{
		if (!HaveStatusEffect(statusEffect.name.GetStableHashCode())) m_statusEffects.Add(statusEffect);
	}

	public bool HaveStatusEffect(int nameHash) => m_statusEffects.Any(s => s.name.GetStableHashCode() == nameHash);

	public bool HaveStatusEffectCategory(string cat) => cat.Length > 0 && m_statusEffects.Any(s => s.m_category == cat);

	public void RemoveStatusEffect(StatusEffect se, bool quiet) => m_statusEffects.RemoveAll(s => s.name == se.name);
}

// ---- characters

public class Character : MonoBehaviour
{
	public float m_health = 100f;
	public SEMan m_seman = new();

	public float GetHealth() => m_health;
	public ZDOID GetZDOID() => GetComponent<ZNetView>()?.m_zdo?.m_uid ?? ZDOID.None;
	public virtual bool IsPlayer() => false;
	public void OnDeath() => Destroy(gameObject);
}

public class Humanoid : Character
{
	public Inventory m_inventory = new();
	public bool m_attacking;
	public bool m_currentAttackIsSecondary;

	public Inventory GetInventory() => m_inventory;

	public bool StartAttack(Character target, bool secondaryAttack)
	{
		m_attacking = true;
		m_currentAttackIsSecondary = secondaryAttack;
		return true;
	}
}

public class Player : Humanoid
{
	public static Player m_localPlayer;
	public IDoodadController m_doodadController;
	public GameObject m_hovering;
	public bool m_attached;
	public HashSet<string> m_knownRecipes = new();
	public List<ItemDrop.ItemData> m_foods = new();

	public override bool IsPlayer() => true;

	/// <summary>Learns the recipes of the object database and the pieces of the piece tables the player carries.</summary>
	public void UpdateKnownRecipesList()
	{
		foreach (Recipe recipe in ObjectDB.instance.m_recipes) m_knownRecipes.Add(recipe.m_item.m_itemData.m_shared.m_name);
		List<PieceTable> tables = new();
		m_inventory.GetAllPieceTables(tables);
		foreach (GameObject piece in tables.SelectMany(t => t.m_pieces)) m_knownRecipes.Add(piece.GetComponent<Piece>().name);
	}

	public void StartDoodadControl(IDoodadController shipControl)
	{
		m_doodadController = shipControl;
		m_attached = true;
	}

	public void StopDoodadControl() => m_doodadController = null;

	public void AttachStop() => m_attached = false;

	/// <summary>The game sends the player's movement to the controlled ship or mount here; the stand-in moves nothing.</summary>
	public void UpdateDoodadControls(float dt)
	{
	}

	/// <summary>Refused while the item's consume effect, or another of its category, is active.</summary>
	public bool CanConsumeItem(ItemDrop.ItemData item)
	{
		StatusEffect effect = item.m_shared?.m_consumeStatusEffect;
		return !effect || !m_seman.HaveStatusEffect(effect.name.GetStableHashCode()) && !m_seman.HaveStatusEffectCategory(effect.m_category);
	}

	/// <summary>Refused when the stomach holds three foods or already holds this one.</summary>
	public bool CanEat(ItemDrop.ItemData item, bool showMessages) =>
		m_foods.Count < 3 && m_foods.All(f => f.m_shared.m_name != item.m_shared.m_name);
}

public class MonsterAI : MonoBehaviour
{
	public void SetTarget(Character attacker)
	{
	}
}

public class OfferingBowl : MonoBehaviour
{
	public GameObject m_bossPrefab;

	public void SpawnBoss() => Instantiate(m_bossPrefab);
}

public class EnvMan : MonoBehaviour
{
	public static EnvMan instance;
	public double m_totalSeconds;

	public void Awake() => instance = this;
}

// ---- riding

public interface IDoodadController
{
	Component GetControlledComponent();
	bool IsValid();
}

/// <summary>The saddle: on a child of a creature, it controls that creature.</summary>
public class Sadle : MonoBehaviour, IDoodadController
{
	public Character m_character;

	public void Awake() => m_character = transform.GetComponentInParent<Character>();
	public Component GetControlledComponent() => m_character;
	public bool IsValid() => this;
}

public static class ZInput
{
	/// <summary>The buttons held down now; the host or a test presses and releases them.</summary>
	public static readonly HashSet<string> m_pressed = new();

	public static bool GetButton(string name) => m_pressed.Contains(name);
	public static bool GetButtonDown(string name) => m_pressed.Contains(name);
}

public class Hud : MonoBehaviour
{
	public static bool m_inRadial;

	public static bool InRadial() => m_inRadial;
}

// ---- network objects

public struct ZDOID
{
	public static readonly ZDOID None = default;
	public long UserID;
	public uint ID;

	public ZDOID(long userID, uint id)
	{
		UserID = userID;
		ID = id;
	}
}

public class ZDO
{
	/// <summary>This peer's session id.</summary>
	public static long m_sessionID = 1;
	public static uint m_nextID;

	public ZDOID m_uid = new(m_sessionID, ++m_nextID);
	public long m_owner = m_sessionID;
	public readonly Dictionary<string, object> m_values = new();

	public bool IsOwner() => m_owner == m_sessionID;
	public bool GetBool(string name, bool defaultValue = false) => m_values.TryGetValue(name, out object v) ? (bool)v : defaultValue;
	public int GetInt(string name, int defaultValue = 0) => m_values.TryGetValue(name, out object v) ? (int)v : defaultValue;
	public void Set(string name, bool value) => m_values[name] = value;
	public void Set(string name, int value) => m_values[name] = value;
}

public class ZNetView : MonoBehaviour
{
	public const long Everybody = 0L;

	/// <summary>The ZDO that the next Awake takes, as when a peer loads an object that another peer owns.</summary>
	public static ZDO m_initZDO;

	public ZDO m_zdo;
	public readonly Dictionary<string, Action<long>> m_functions = new();

	/// <summary>Takes the ZDO handed to it, else a new one owned here.</summary>
	public void Awake()
	{
		m_zdo = m_initZDO ?? new ZDO();
		m_initZDO = null;
	}

	public bool IsValid() => m_zdo != null;
	public bool IsOwner() => IsValid() && m_zdo.IsOwner();
	public void Register(string name, Action<long> f) => m_functions[name] = f;

	/// <summary>Everybody, or this peer, reaches the handler registered here; other peers are not in this process.</summary>
	public void InvokeRPC(long targetID, string method, params object[] parameters)
	{
		if ((targetID == Everybody || targetID == ZDO.m_sessionID) && m_functions.TryGetValue(method, out Action<long> f)) f(ZDO.m_sessionID);
	}
}

// ---- connections

public interface ISocket
{
	string GetHostName();
}

public class ZPackage
{
	public readonly List<object> m_values = new();
	public int m_read;

	public void Write(string data) => m_values.Add(data);
	public string ReadString() => (string)m_values[m_read++];
}

/// <summary>One end of a connection. Both ends live in one process: Invoke calls the handler registered on m_remote.</summary>
public class ZRpc
{
	public ISocket m_socket;
	public ZRpc m_remote;
	public readonly Dictionary<string, Action<ZRpc, object[]>> m_functions = new();

	public ZRpc(ISocket socket) => m_socket = socket;

	public void Register<T>(string name, Action<ZRpc, T> f) => m_functions[name] = (rpc, args) => f(rpc, (T)args[0]);

	public void Invoke(string method, params object[] parameters)
	{
		if (m_remote != null && m_remote.m_functions.TryGetValue(method, out Action<ZRpc, object[]> f)) f(m_remote, parameters);
	}
}

public class ZNetPeer
{
	public ZRpc m_rpc;

	public ZNetPeer(ISocket socket) => m_rpc = new ZRpc(socket);
}

public class ZNet : MonoBehaviour
{
	public enum ConnectionStatus
	{
		None,
		ErrorVersion
	}

	public static ZNet instance;
	public static ConnectionStatus m_connectionStatus;
	public bool m_isServer;

	public void Awake() => instance = this;

	public bool IsServer() => m_isServer;
	public static ConnectionStatus GetConnectionStatus() => m_connectionStatus;

	public void OnNewConnection(ZNetPeer peer) => peer.m_rpc.Register<int>("Error", RPC_Error);

	public void RPC_Error(ZRpc rpc, int error) => m_connectionStatus = (ConnectionStatus)error;

	public void Disconnect(ZNetPeer peer)
	{
	}
}

public class FejdStartup : MonoBehaviour
{
	public GameObject m_connectionFailedPanel;
	public TMP_Text m_connectionFailedError;

	/// <summary>Shows the panel with the game's error text when the connection failed; leaves it hidden otherwise.</summary>
	public void ShowConnectError()
	{
		ZNet.ConnectionStatus status = ZNet.GetConnectionStatus();
		if (status == ZNet.ConnectionStatus.None) return;
		m_connectionFailedPanel.SetActive(true);
		m_connectionFailedError.text = "$error_" + status.ToString().ToLowerInvariant();
	}
}

namespace SoftReferenceableAssets
{
	public struct AssetID
	{
	}
}
