using UnityEngine;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>The world with its chunk prefab and lamp pool, the level generator, the chunk recycler, day and night.</summary>
        private static void World(CGameController pGame)
        {
            GameObject world = Go("World", null, typeof(CWorld), typeof(CLevelGenerator), typeof(CChunkRecycler));
            pGame.world = world.GetComponent<CWorld>();
            pGame.levelGenerator = world.GetComponent<CLevelGenerator>();
            pGame.chunkRecycler = world.GetComponent<CChunkRecycler>();
            pGame.levelGenerator.generatorType = ETerrainType.Dynamic;

            var chunkMaterial = new Material(Shader.Find("Chunk"));
            GameObject chunk = Prefab("Chunk", typeof(CChunk), typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
            chunk.layer = LayerMasks.ChunkLayer;
            chunk.GetComponent<MeshRenderer>().sharedMaterial = chunkMaterial;
            // The lamps' lights.
            GameObject lamp = Prefab("LampLight", typeof(CObjectsPoolId), typeof(Light), typeof(CTorchLight));
            lamp.GetComponent<CTorchLight>().intensity = 1f;
            pGame.world.Set("chunkPrefabGO", chunk).Set("chunkContainer", Go("Chunks", world.transform).transform)
                .Set("poolManager", Pool(pGame.world, lamp.GetComponent<CObjectsPoolId>().Set("poolId", EBlockType.Lamp)));

            CDayController day = Make<CDayController>("DayNight", null);
            CSun sun = Make<CSun>("Sun", day.transform, typeof(Light)).Hidden();
            // At 07:00 15 degrees below the east horizon, shining at the player: it turns once a day, so it is highest at 14:00, the middle of the day.
            sun.transform.position = Quaternion.Euler(0, 0, -15f) * new Vector3(100, 0, 0);
            sun.transform.rotation = Quaternion.LookRotation(-sun.transform.position);
            sun.Set("sunLight", sun.GetComponent<Light>()).Set("intensity", 1f);
            day.sun = sun;
            day.Set("skybox", new Material(Shader.Find("Skybox/CubeBlended"))).Set("chunkMaterial", chunkMaterial)
                .Set("chunkTransparentMaterial", new Material(Shader.Find("ChunkTransparent")))
                .Set("ambientDayIntensity", 0.8f).Set("ambientNightIntensity", 0.1f) // the lamps' full light at 0.1, none at 0.8 (CTorchLight)
                .Set("FogColorDay", new Color(0.7f, 0.8f, 0.84f)).Set("FogColorNight", new Color(0.035f, 0.027f, 0.067f));
            pGame.dayController = day;
        }
    }
}
