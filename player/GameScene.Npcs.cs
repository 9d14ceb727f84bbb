using System.Linq;
using UnityEngine;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>
        /// The NPC manager and the blood effects with their pools of prefabs (zombie, bee, chicken; the two blood
        /// particles), and the arrow prefab.
        /// </summary>
        private static void Npcs(CGameController pGame)
        {
            CBee bee = Npc<CBee>(ENpcType.Bee, new CPosition3(1, 1, 1), 3f, EMovingType.Flying);
            // The collider it falls with when it dies.
            bee.Set("maxHeight", 20f).Set("deathCollider", bee.gameObject.AddComponent<BoxCollider>());
            pGame.npcManager = Make<CNpcManager>("Npcs", null).Set("spawningTimer", 10f).Set("spawningBlocks", new[] { EBlockType.Grass, EBlockType.Dirt, EBlockType.Stone });
            pGame.npcManager.Set("poolManager", Pool(pGame.npcManager, Npc<CEnemyNpc>(ENpcType.Zombie, new CPosition3(1, 2, 1), 2f, EMovingType.Walking), bee,
                Npc<CChicken>(ENpcType.Chicken, new CPosition3(1, 1, 1), 1.5f, EMovingType.Walking).Set("eggProbability", 0.001f)));

            CBloodParticleManager blood = Make<CBloodParticleManager>("Blood", null);
            blood.Set("poolManager", Pool(blood, new[] { EParticleType.Blood, EParticleType.BloodSmall }
                .Select(t => Prefab(t.ToString(), typeof(CBloodParticlePoolId), typeof(ParticleSystem)).GetComponent<CBloodParticlePoolId>().Set("poolId", t)).ToArray()));

            GameObject arrow = Prefab("Arrow", typeof(CGameObjectArrow), typeof(BoxCollider), typeof(Rigidbody), typeof(MeshFilter));
            arrow.GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.6f); // a shaft along its flight
            pGame.handPicker.Set("arrowPrefab", arrow.GetComponent<CGameObjectArrow>().Set("col", arrow.GetComponent<BoxCollider>()).Set("body", arrow.GetComponent<Rigidbody>())
                .Set("meshFilter", arrow.GetComponent<MeshFilter>()));
        }

        /// <summary>An NPC prefab: its pool id, its class, a body that collides, and head and body hit boxes.</summary>
        /// <summary>A pool of the prefabs (by their pool ids) on the object of its owner.</summary>
        private static CPoolControllerBase Pool(Component pOwner, params Component[] pPrefabs)
        {
            return pOwner.gameObject.AddComponent<CPoolControllerBase>().Set("prefabs", pPrefabs.Select(p => p.GetComponent<CPoolIdBase>()).ToArray());
        }

        private static T Npc<T>(ENpcType pType, CPosition3 pSize, float pSpeed, EMovingType pMove) where T : CNpcBase
        {
            GameObject prefab = Prefab(pType.ToString(), typeof(CNpcPoolId), typeof(T), typeof(Rigidbody), typeof(BoxCollider));
            prefab.GetComponent<CNpcPoolId>().Set("poolId", pType);
            foreach (bool head in new[] { true, false })
                Go(head ? "Head" : "Body", prefab.transform, typeof(CNpcCollider), typeof(BoxCollider)).GetComponent<CNpcCollider>().Set("isHead", head);
            var npc = prefab.GetComponent<T>();
            npc.typeOfNpc = pType;
            npc.size = pSize;
            npc.speed = pSpeed;
            npc.typeOfMove = pMove;
            return npc.Set("mainCollider", prefab.GetComponent<BoxCollider>());
        }
    }
}
