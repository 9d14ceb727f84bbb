/*
 * Tracks every NPC it has accepted, spawns new ones and relays day, night and pause events to
 * them. A random spawn picks a category by game mode. The configured types for the biome are then
 * filtered to those unlocked by the day count and drawn by weight. GenerateNPC checks the NPC
 * limit, the distance to the player and the bed, and the supporting block, then takes an NPC from
 * the pool and spawns it. Visible NPCs pass an overlap test at once. Walkers in unloaded or
 * invisible chunks wait in npcToActivate until OnChunkLoaded. Save writes active NPCs, and Load
 * rebuilds them through GenerateNPC with placement checks off.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using SolvoTix;
using CraftingDead.Proto;

namespace CraftingDead
{
	public class CNpcManager : CMonoBehaviour
	{
		/// <summary>
		/// Seconds between spawn attempts; zero or less stops SpawningLoop before its first wait.
		/// </summary>
		[Tooltip("Generovat nove NPC po nejakom case")]
		[SerializeField]
		private float spawningTimer;
		/// <summary>
		/// When down-block checks are on, the block under the spawn position must be one of these
		/// types.
		/// </summary>
		[Tooltip("Bloky, na ktorych sa NPC budu generovat")]
		[SerializeField]
		private EBlockType[] spawningBlocks;
		[SerializeField]
		private CPoolControllerBase poolManager;

		/// <summary>
		/// Includes disabled NPCs waiting for their chunk; its count is tested against maxNpcCount.
		/// </summary>
		private List<CNpcBase> npcList;
		private Dictionary<ENpcType, SNpcGeneratorData> npcGeneratorData;
		/// <summary>
		/// Keyed by chunk x,z, matching the key OnChunkLoaded builds.
		/// </summary>
		private MultiValueDictionary<CPosition2, CNpcBase> npcToActivate;
		/// <summary>
		/// Scratch buffer refilled on every GetRandomNPC call.
		/// </summary>
		private List<KeyValuePair<ENpcType, float>> probabilityTable;
		private CWorld world;
		/// <summary>
		/// Reused by Save, so each call clears and refills the same object.
		/// </summary>
		private SerializedNPCs serializedNpCs;
		private CDayController dayController;
		private CEnemyWaveManager waveManager;

		/// <summary>
		/// Builds a new list each read, holding the entries whose minDaysCount has been reached.
		/// </summary>
		private List<KeyValuePair<ENpcType, SNpcGeneratorData>> possibleNpcsToGenerate
		{
			get
			{
				int dayCount = CGameController.Instance.dayController.dayCount;
				List<KeyValuePair<ENpcType, SNpcGeneratorData>> possibleNpcs = new List<KeyValuePair<ENpcType, SNpcGeneratorData>>();
				foreach (KeyValuePair<ENpcType, SNpcGeneratorData> npcData in npcGeneratorData)
				{
					if (npcData.Value.minDaysCount <= dayCount)
					{
						possibleNpcs.Add(npcData);
					}
				}
				return possibleNpcs;
			}
		}
		private Quaternion randomHorizontalRotation
		{
			// Integer Range excludes the max, so angles are whole degrees 0 to 359.
			get { return Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), CVector3.up); }
		}
		private ENpcCategory randomCategory
		{
			get
			{
				switch (world.GameMode)
				{
					case CCraftingDead.EGameMode.SurvivalMode:
						// A roll in [0,0.3) below 0.2 makes about two thirds of survival spawns
						// friendly.
						return UnityEngine.Random.Range(0f, 0.3f) < 0.2f ? ENpcCategory.Friendly : ENpcCategory.Enemy;
					case CCraftingDead.EGameMode.CreativeMode:
						return ENpcCategory.Friendly;
					default:
						return ENpcCategory.None;
				}
			}
		}
		private int maxNpcCount
		{
			// Seventy percent of the chunk count, rounded: 100 chunks allow 70 NPCs.
			get { return (int) Math.Min(Math.Round(0.7f * CGameController.Instance.levelGenerator.totalChunksCount), int.MaxValue); }
		}

		private void Awake()
		{
			CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
			world = CGameController.Instance.world;
			npcList = new List<CNpcBase>();
			npcGeneratorData = new Dictionary<ENpcType, SNpcGeneratorData>(CConfigNPC.npcGeneratorData, new ENpcTypeComparer());
			npcToActivate = new MultiValueDictionary<CPosition2, CNpcBase>(new CPosition2Comparer());
			probabilityTable = new List<KeyValuePair<ENpcType, float>>();
			serializedNpCs = new SerializedNPCs().Init();
			dayController = CGameController.Instance.dayController;

			// The pool must be ready before any GenerateNPC call.
			poolManager.Init();

			waveManager = CConfigNPC.enemyWaveManager;
		}

		public void OnWorldGenerated()
		{
			if (CConfigDebug.Instance.noGenerateEnemies)
			{
				return;
			}
			// just random generation
			StartCoroutine(SpawningLoop());
		}

		private bool PositionTooCloseToPlayer(CPosition3 pos)
		{
			return CVector3.Distance3D(CGameController.Instance.playerTransform.position, pos.ToVector3()) < 8;
		}

		public void IgnorePlayerFor(float pDuration)
		{
			if (npcList.Count == 0)
			{ // this can be called before npcList is being initialized
				return;
			}
			SetCanAttackAtPlayerToAllZombies(false);
			this.Timer(StopIgnoringPlayer, pDuration);
		}

		public void StopIgnoringPlayer()
		{
			SetCanAttackAtPlayerToAllZombies(true);
		}

		private void SetCanAttackAtPlayerToAllZombies(bool pValue)
		{
			// Only active enemies are changed; inactive ones keep their previous flag.
			foreach (CEnemyNpc zombie in GetNpcsByType<CEnemyNpc>(true))
			{
				zombie.canAttackAtPlayer = pValue;
			}
		}

		private IEnumerator SpawningLoop()
		{
			if (spawningTimer <= 0)
			{
				yield break;
			}
			while (true)
			{
				yield return new WaitForSeconds(spawningTimer);
				// Waits frame by frame so no spawn happens while paused.
				while (CGameController.Instance.paused)
				{
					yield return null;
				}
				CPosition3 pos = world.randomExistingPositionOnTop;
				// Resamples once per frame until the spot is at least 8 units from the player in
				// 3D.
				while (PositionTooCloseToPlayer(pos))
				{
					pos = world.randomExistingPositionOnTop;
					yield return null;
				}

				// Uses the default checks, so this attempt can still fail; the loop simply waits
				// for the next one.
				GenerateRandomNPC(pos.ToVector3());
			}
		}

		// generate NPC to specified World position
		public CNpcBase GenerateRandomNpcOnBlock(int x, int y, int z)
		{
			// Offset 0.6 lifts the spawn above the block's top.
			return GenerateRandomNPC(randomCategory, new Vector3(x, y + 0.6f, z));
		}

		public CNpcBase GenerateRandomNPC(Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false)
		{
			return GenerateRandomNPC(randomCategory, pPosition, pCheckDistances, pCheckDownBlocks, pFixHeight);
		}

		public CNpcBase GenerateRandomNPC(ENpcCategory pCategory, Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false)
		{
			CChunk chunk = world.GetChunkByWorldPosition((CPosition3)pPosition);
			EBiomeType biome = chunk == null ? (EBiomeType)int.MaxValue : chunk.biomeType;
			ENpcType[] possibleNPC;
			if (!CConfigNPC.GetPossibleNPC(pCategory, biome, out possibleNPC))
			{
				CDebug.LogWarning("Nejsou specifikovane NPC pro biom" + biome);
				return null;
			}
			List<KeyValuePair<ENpcType, SNpcGeneratorData>> npcsToGenerate = new List<KeyValuePair<ENpcType, SNpcGeneratorData>>();
			List<KeyValuePair<ENpcType, SNpcGeneratorData>> possibleNpcs = possibleNpcsToGenerate;
			KeyValuePair<ENpcType, SNpcGeneratorData> npcData;
			// Keeps only unlocked types that the biome also allows, in unlocked-list order.
			for (int i = possibleNpcs.Count, index = 0; index < i; index++)
			{
				npcData = possibleNpcs[index];
				foreach (ENpcType type in possibleNPC)
				{
					if (npcData.Key == type)
					{
						npcsToGenerate.Add(npcData);
						break;
					}
				}
			}
			// An empty list yields None, which GenerateNPC rejects with an error.
			ENpcType randomNpc = GetRandomNPC(npcsToGenerate);
			return GenerateNPC(randomNpc, pPosition, randomHorizontalRotation, CVector3.zero, pCheckDistances, pCheckDownBlocks, pFixHeight, false, EMovingState.Standing);
		}

		public CNpcBase GenerateNPC(ENpcType pNpcType, Vector3 pPosition, bool pCheckDistances = true, bool pCheckDownBlocks = true, bool pFixHeight = false, bool ignoreConditions = false)
		{
			return GenerateNPC(pNpcType, pPosition, randomHorizontalRotation, CVector3.zero, pCheckDistances, pCheckDownBlocks, pFixHeight, ignoreConditions, EMovingState.Standing);
		}

		private CNpcBase GenerateNPC(ENpcType pNpcType, Vector3 pPosition, Quaternion pRotation, Vector3 pVelocity, bool pCheckDistances, bool pCheckDownBlocks, bool pFixHeight, bool ignoreConditions = false, EMovingState pMovingState = EMovingState.Standing, short pHealth = 0, short pArmor = 0, bool pClimbing = false)
		{
			if (CConfigDebug.Instance.noGenerateEnemies && !ignoreConditions)
			{
				return null;
			}
			if (pNpcType == ENpcType.None)
			{
				CDebug.LogError("Cannot generate " + pNpcType);
				return null;
			}
			// Deferred, disabled NPCs count toward this limit too.
			if (npcList.Count >= maxNpcCount)
			{
				CDebug.LogWarning("Cannot generate new NPC, there is " + npcList.Count + "/" + maxNpcCount + " NPCs in world");
				return null;
			}

			if (world.GameMode == CCraftingDead.EGameMode.CreativeMode && CConfigNPC.GetCategory(pNpcType) == ENpcCategory.Enemy)
			{
				CDebug.LogWarning("Generating enemy (" + pNpcType + ") in Creative mode!");
			}

			if (pCheckDistances)
			{
				Vector3 viewportPoint =  Camera.main.WorldToViewportPoint(pPosition);
				// Viewport x and y inside (0,1) with z>0 means in front of the camera; close spots
				// outside the view are still allowed.
				bool npcIsInCameraView = viewportPoint.z > 0 && viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1;
				// when is position too close to the player
				if (npcIsInCameraView && CVector3.Distance2D(pPosition, CGameController.Instance.playerTransform.position) < 8)
				{
					CDebug.LogWarning("Cannot generate " + pNpcType + ", it will be too close to player");
					return null;
				}
				CPosition3 bedPosition;
				if (CGameController.Instance.world.TryGetLastBedPosition(out bedPosition))
				{
					if (CVector3.Distance2D(pPosition, bedPosition.ToVector3()) < 8)
					{
						CDebug.LogWarning("Cannot generate " + pNpcType + ", it will be too close to bed");
						return null;
					}
				}
			}

			if (pCheckDownBlocks)
			{
				CPosition3 pos = (CPosition3) pPosition;
				// check if NPC is generating on the proper block			
				--pos.y;
				CBlock block = world.GetBlock(pos, false); // ignore air blocks
				// With pFixHeight, GetHighestBlock is queried with pos.y as the ceiling; each
				// unsupported result lowers pos.y below it. A null result ends the search with
				// failure. Example: position y=20 over leaves at 19 and grass at 15 spawns at
				// y=16.
				if (block == null || Array.IndexOf(spawningBlocks, block.type) == -1)
				{
					if (pFixHeight)
					{
						while (true)
						{
							block = world.GetHighestBlock(pos.x, pos.z, pos.y);
							if (block == null)
							{
								CDebug.LogWarning("Cannot generate " + pNpcType);
								return null;
							}
							if (Array.IndexOf(spawningBlocks, block.type) >= 0)
							{
								pPosition.y = block.globalPosition.y + 1; // on the block found, not at the search height
								break;
							}
							pos.y = block.globalPosition.y - 1;
						}
					}
					else
					{
						CDebug.LogWarning("Cannot generate " + pNpcType + (block == null ? " on empty space" : " on unsupported block (" + block.type + ")"));
						return null;
					}
				}
			}

			CNpcPoolId newNpc = poolManager.Get<CNpcPoolId>((int)pNpcType);
			Transform npcTransform = newNpc.transform;
			npcTransform.position = pPosition;
			npcTransform.rotation = pRotation;

			CNpcBase newNpcScript = newNpc.GetComponent<CNpcBase>();
			// The NPC is spawned before validation; one that fails the overlap test is removed by
			// OnNpcGenerated.
			newNpcScript.Spawn(pMovingState, pVelocity, pHealth, pArmor, pClimbing);

			bool npcValidated = true;

			if (newNpcScript.typeOfMove == EMovingType.Flying)
			{
				// Flying NPCs activate only when the column holds a block; otherwise they stay
				// disabled and are not queued for chunk load.
				// The NPC's own block column, not its chunk's index.
				int posX = Mathf.FloorToInt(pPosition.x);
				int posZ = Mathf.FloorToInt(pPosition.z);
				if (world.GetHighestBlockHeight(posX, posZ) >= 0)
				{
					npcValidated = OnNpcGenerated(newNpcScript);
				}
				else
				{
					newNpc.gameObject.SetActive(false);
				}
			}
			else
			{
				// unfortunately "bug" in Unity, that GameObject could be active even when parent is disabled
				pPosition.y -= 1; // von subtract the Y to get block.
				// Non-flying NPCs in a missing or invisible chunk are queued and stay disabled
				// until OnChunkLoaded.
				CPosition3 pos = CWorld.GetClosestChunkPosition(pPosition);
				CChunk chunk;
				if (world.GetChunkByChunkPosition(pos, out chunk) && chunk.visible)
				{
					npcValidated = OnNpcGenerated(newNpcScript);
				}
				else
				{
					npcToActivate.Add(new CPosition2(pos.x, pos.z), newNpcScript);
					newNpc.gameObject.SetActive(false);
				}
			}

			// A queued NPC counts as validated and is listed even though it is still disabled.
			if (npcValidated)
			{
				npcList.Add(newNpcScript);
				return newNpcScript;
			}
			return null;
		}


		private bool OnNpcGenerated(CNpcBase npc)
		{
			// A zero-length sweep reports overlap at the current spot, ignoring triggers.
			if (npc.GetComponent<Rigidbody>().SweepTest(CVector3.zero, out _, 0, QueryTriggerInteraction.Ignore))
			{
				// at this place NPC will be never present as an active object
				CDebug.LogWarning("Cannot generate " + npc + " in occupied space", npc.gameObject);
				npc.Remove();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Roulette selection: with weights A=1 and B=3, a roll of 2.5 is not below 1, becomes 1.5,
		/// and picks B. If all weights are zero the roll is 0 and nothing is below it, so None is
		/// returned.
		/// </summary>
		private ENpcType GetRandomNPC(List<KeyValuePair<ENpcType, SNpcGeneratorData>> pNpcsToGenerate)
		{
			probabilityTable.Clear();

			float probabilitySum = 0;
			for (int i = pNpcsToGenerate.Count, index = 0; index < i; index++)
			{
				KeyValuePair<ENpcType, SNpcGeneratorData> npcData = pNpcsToGenerate[index];
				float probability = npcData.Value.GetProbability(dayController.isDay, dayController.dayCount);
				probabilitySum += probability;
				probabilityTable.Add(new KeyValuePair<ENpcType, float>(npcData.Key, probability));
			}

			float randomNum = UnityEngine.Random.Range(0f, probabilitySum);
			for (int i = probabilityTable.Count, index = 0; index < i; index++)
			{
				KeyValuePair<ENpcType, float> npcData = probabilityTable[index];
				if (randomNum < npcData.Value)
				{
					return npcData.Key;
				}
				randomNum -= npcData.Value;
			}
			
			return ENpcType.None;
		}

		public void RemoveNpcsAtChunk(CPosition3 pChunkPos)
		{
			// Covers a 10-unit square in x and z from the chunk origin, at or above its y, looping
			// backwards over the list.
			CPosition3 limit = new CPosition3(pChunkPos.x + 10, pChunkPos.y + 10, pChunkPos.z + 10); 
			for (int i = npcList.Count - 1; i >= 0; --i)
			{
				CNpcBase npc = npcList[i];
				Vector3 pos = npc.transform.position;
				if (pos.x >= pChunkPos.x && pos.x < limit.x && pos.z >= pChunkPos.z && pos.z < limit.z && pos.y >= pChunkPos.y)
				{
					npc.Remove();
				}
			}
		}

		public void OnChunkLoaded(CPosition3 pChunkPos)
		{
			CPosition2 key = new CPosition2(pChunkPos.x, pChunkPos.z);
			HashSet<CNpcBase> npcs;
			// Each queued NPC is enabled, then tested for overlap; one that fails is removed
			// there.
			if (npcToActivate.TryGetValue(key, out npcs))
			{
				foreach (CNpcBase npc in npcs)
				{
					npc.gameObject.SetActive(true);
					npcToActivate.Remove(key);
					OnNpcGenerated(npc);
				}
			}
		}

		public void OnNpcDied(CNpcBase npc)
		{
			npcList.Remove(npc);
			poolManager.Return(npc.gameObject, false);
		}

		public void OnDayStart()
		{
			// Outside survival mode, NPCs receive no day or night events.
			if (world.GameMode == CCraftingDead.EGameMode.SurvivalMode)
			{
				// when it is day all enemies will run home
				waveManager.HideEnemies();
				for (int i = npcList.Count, index = 0; index < i; index++)
				{
					npcList[index].OnDayStart();
				}
			}
		}

		public void OnNightStart()
		{
			if (world.GameMode == CCraftingDead.EGameMode.SurvivalMode)
			{
				// generate new wave of enemies
				waveManager.SpawnEnemies();
				for (int i = npcList.Count, index = 0; index < i; index++)
				{
					npcList[index].OnNightStart();
				}
			}
		}

		public void OnPause(bool pValue)
		{
			for (int i = npcList.Count, index = 0; index < i; index++)
			{
				npcList[index].Pause(pValue);
			}
		}

		public IEnumerable<T> GetNpcsByType<T>(bool pAliveOnly) where T : CNpcBase
		{
			for (int i = npcList.Count - 1; i >= 0; --i)
			{
				T npc = npcList[i] as T;
				// Unity's object test also skips destroyed NPCs; the list is read lazily from its
				// end.
				if (npc)
				{
					if (!pAliveOnly || npc.isActive)
					{
						yield return npc;
					}
				}
			}
		}
		
		public IEnumerable<CNpcBase> GetNpcsByType(ENpcType pType, bool pAliveOnly)
		{
			for (int i = 0; i < npcList.Count; i++)
			{
				CNpcBase npc = npcList[i];
				if (npc.typeOfNpc == pType)
				{
					if (!pAliveOnly || npc.isActive)
					{
						yield return npc;
					}
				}
			}
		}

		public void Load(SerializedNPCs pNpcData, int pVersion)
		{
			if (pNpcData == null)
			{
				return;
			}
			for (int i = pNpcData.npcs.Count, index = 0; index < i; index++)
			{
				CSerializedNPC serializedNpc = pNpcData.npcs[index];
				// Saves of version 5 or older with type None load as zombies.
				if (pVersion <= 5 && serializedNpc.type == ENpcType.None)
				{ // optimalization
					serializedNpc.type = ENpcType.Zombie;
				}
				// Placement checks are off so saved NPCs return where they were, but the NPC limit
				// and the debug no-spawn switch still apply.
				GenerateNPC(serializedNpc.type, serializedNpc.position, serializedNpc.rotation, serializedNpc.velocity, false, false, false, false, serializedNpc.state, serializedNpc.health, serializedNpc.armor, serializedNpc.climb);
			}
		}

		public SerializedNPCs Save()
		{
			serializedNpCs.npcs.Clear();
			for (int i = 0; i < npcList.Count; i++)
			{
				CNpcBase npc = npcList[i];
				// NPCs whose isActive is false are not saved.
				if (npc.isActive)
				{
					serializedNpCs.npcs.Add(npc.Save());
				}				
			}
			return serializedNpCs;
		}
	}

	public class CTestCollider : CMonoBehaviour
	{
		[SerializeField]
		private CNpcBase npc;
		[SerializeField]
		private int height;
	}
}
