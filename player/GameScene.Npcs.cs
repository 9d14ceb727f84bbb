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
            CBee bee = Npc<CBee>(ENpcType.Bee, new CPosition3(1, 1, 1), 3f, EMovingType.Flying, 15, 5);
            // The collider it falls with when it dies.
            var deathCollider = bee.gameObject.AddComponent<BoxCollider>();
            deathCollider.center = new Vector3(0f, 0.25f, 0f);
            deathCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
            bee.Set("maxHeight", 20f).Set("deathCollider", deathCollider);
            pGame.npcManager = Make<CNpcManager>("Npcs", null).Set("spawningTimer", 10f).Set("spawningBlocks", new[] { EBlockType.Grass, EBlockType.Dirt, EBlockType.Stone });
            pGame.npcManager.Set("poolManager", Pool(pGame.npcManager, Npc<CEnemyNpc>(ENpcType.Zombie, new CPosition3(1, 2, 1), 2f, EMovingType.Walking, 40, 10), bee,
                Npc<CChicken>(ENpcType.Chicken, new CPosition3(1, 1, 1), 1.5f, EMovingType.Walking, 10, 0)));

            CBloodParticleManager blood = Make<CBloodParticleManager>("Blood", null);
            blood.Set("poolManager", Pool(blood, new[] { EParticleType.Blood, EParticleType.BloodSmall }
                .Select(t => Prefab(t.ToString(), typeof(CBloodParticlePoolId), typeof(ParticleSystem)).GetComponent<CBloodParticlePoolId>().Set("poolId", t)).ToArray()));

            GameObject arrow = Prefab("Arrow", typeof(CGameObjectArrow), typeof(BoxCollider), typeof(Rigidbody), typeof(MeshFilter));
            // Its tip: its ray meets what it flies into before its box does, and a turned arrow's box does not lie in what it bounced off.
            arrow.GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
            // On a layer of its own, which arrows' rays do not meet and which the project's physics settings keep from colliding with the NPCs: only its ray meets them.
            arrow.layer = 11;
            Physics.IgnoreLayerCollision(arrow.layer, LayerMasks.NpcLayer);
            arrow.GetComponent<CGameObjectArrow>().BloodParticleManager = blood;
            pGame.handPicker.Set("arrowPrefab", arrow.GetComponent<CGameObjectArrow>().Set("col", arrow.GetComponent<BoxCollider>()).Set("body", arrow.GetComponent<Rigidbody>())
                .Set("meshFilter", arrow.GetComponent<MeshFilter>()));
        }

        /// <summary>A pool of the prefabs (by their pool ids) on the object of its owner.</summary>
        private static CPoolControllerBase Pool(Component pOwner, params Component[] pPrefabs)
        {
            return pOwner.gameObject.AddComponent<CPoolControllerBase>().Set("prefabs", pPrefabs.Select(p => p.GetComponent<CPoolIdBase>()).ToArray());
        }

        /// <summary>
        /// An NPC prefab on the NPC layer, its position the middle of its feet: its pool id, its class, its health and the damage of
        /// its hits, a body that collides, which is its body hit box (the lower three quarters), and a head hit box above it.
        /// </summary>
        private static T Npc<T>(ENpcType pType, CPosition3 pSize, float pSpeed, EMovingType pMove, short pHealth, int pDamage) where T : CNpcBase
        {
            GameObject prefab = Prefab(pType.ToString(), typeof(CNpcPoolId), typeof(T), typeof(Rigidbody), typeof(BoxCollider), typeof(CNpcCollider));
            prefab.GetComponent<CNpcPoolId>().Set("poolId", pType);
            float width = 0.6f * pSize.x, height = 0.95f * pSize.y;
            var bodyBox = prefab.GetComponent<BoxCollider>();
            bodyBox.size = new Vector3(width, height * 0.75f, width);
            bodyBox.center = new Vector3(0f, height * 0.375f, 0f);
            GameObject head = Go("Head", prefab.transform, typeof(CNpcCollider), typeof(BoxCollider));
            head.GetComponent<CNpcCollider>().Set("isHead", true);
            head.GetComponent<BoxCollider>().size = new Vector3(width, height * 0.25f, width);
            head.GetComponent<BoxCollider>().center = new Vector3(0f, height * 0.875f, 0f);
            prefab.layer = head.layer = LayerMasks.NpcLayer;
            var npc = prefab.GetComponent<T>().Set("maxHealth", pHealth).Set("damage", pDamage);
            npc.typeOfNpc = pType;
            npc.size = pSize;
            npc.speed = pSpeed;
            npc.typeOfMove = pMove;
            return npc.Set("mainCollider", prefab.GetComponent<BoxCollider>());
        }
    }
}
