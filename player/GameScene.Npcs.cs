using UnityEngine;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>
        /// The NPC manager and the blood effects with their pools, and the prefabs the pools hand out (taken by the
        /// pools once CPoolControllerBase gets its fields): zombie, bee, chicken, the two blood particles, the arrow.
        /// </summary>
        private static void Npcs(CGameController pGame)
        {
            GameObject npcs = Go("Npcs", null, typeof(CNpcManager), typeof(CPoolControllerBase));
            pGame.npcManager = npcs.GetComponent<CNpcManager>().Set("spawningTimer", 10f)
                .Set("spawningBlocks", new[] { EBlockType.Grass, EBlockType.Dirt, EBlockType.Stone })
                .Set("poolManager", npcs.GetComponent<CPoolControllerBase>());
            Npc<CEnemyNpc>(ENpcType.Zombie, new CPosition3(1, 2, 1), 2f, EMovingType.Walking);
            CBee bee = Npc<CBee>(ENpcType.Bee, new CPosition3(1, 1, 1), 3f, EMovingType.Flying);
            // The collider it falls with when it dies.
            bee.Set("maxHeight", 20f).Set("deathCollider", bee.gameObject.AddComponent<BoxCollider>());
            Npc<CChicken>(ENpcType.Chicken, new CPosition3(1, 1, 1), 1.5f, EMovingType.Walking).Set("eggProbability", 0.001f);

            GameObject blood = Go("Blood", null, typeof(CBloodParticleManager), typeof(CPoolControllerBase));
            blood.GetComponent<CBloodParticleManager>().Set("poolManager", blood.GetComponent<CPoolControllerBase>());
            foreach (EParticleType type in new[] { EParticleType.Blood, EParticleType.BloodSmall })
                Prefab(type.ToString(), typeof(CBloodParticlePoolId), typeof(ParticleSystem)).GetComponent<CBloodParticlePoolId>().Set("poolId", type);

            GameObject arrow = Prefab("Arrow", typeof(CGameObjectArrow), typeof(BoxCollider), typeof(Rigidbody), typeof(MeshFilter));
            arrow.GetComponent<CGameObjectArrow>().Set("col", arrow.GetComponent<BoxCollider>()).Set("body", arrow.GetComponent<Rigidbody>())
                .Set("meshFilter", arrow.GetComponent<MeshFilter>());
        }

        /// <summary>An NPC prefab: its pool id, its class, a body that collides, and head and body hit boxes.</summary>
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
