using SolvoTix;
using UnityEngine;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>The player: body, eye camera with the hand and the weapon models, the weather around them.</summary>
        private static void Player(CGameController pGame)
        {
            GameObject player = Go("Player", null, typeof(CPlayerManager), typeof(CDFpsController), typeof(CharacterController), typeof(Rigidbody));
            pGame.playerTransform = player.transform;
            // A new world puts him on the block at the start (0, 0), in the middle of it.
            player.transform.position = new Vector3(0.5f, 0f, 0.5f);
            pGame.playerManager = player.GetComponent<CPlayerManager>();
            pGame.firstPersonController = player.GetComponent<CDFpsController>();
            CharacterController body = player.GetComponent<CharacterController>();
            body.radius = 0.3f;
            body.height = 1.8f;
            // The controller moves the player; the body only keeps him upright.
            player.GetComponent<Rigidbody>().isKinematic = true;

            GameObject eye = Go("Camera", player.transform, typeof(Camera), typeof(CHandPicker), typeof(CHandItemController), typeof(CCameraShaker), typeof(Animator));
            eye.tag = "MainCamera";
            eye.transform.localPosition = new Vector3(0, 0.7f, 0);
            pGame.Set("playeraCamera3D", eye.GetComponent<Camera>());
            pGame.handPicker = eye.GetComponent<CHandPicker>();
            pGame.handItemController = eye.GetComponent<CHandItemController>();

            CWeaponController weapons = Make<CWeaponController>("Weapons", eye.transform);
            weapons.Set("weapons", new[]
            {
                Go("Sword", weapons.transform, typeof(CWeapon), typeof(Animator)),
                Go("Bow", weapons.transform, typeof(CWeapon2), typeof(Animator)).GetComponent<CWeapon2>()
                    .Set("offsetUV", new Vector2[3]).Set("offsetUV2", new Vector2[3]).gameObject,
            });
            // The swing's clip hits once a half second; the bow's is drawn, then shoots, once a second.
            weapons.GetComponentsInChildren<CWeapon>()[0].GetComponent<Animator>().SetClip("attack", 0.5f, (0.2f, "EnableDamage"), (0.25f, "Attack"));
            weapons.GetComponentsInChildren<CWeapon2>()[0].GetComponent<Animator>().SetClip("attack", 1f, (0.1f, "ResetBow"), (0.9f, "Shoot"));
            foreach (Transform weapon in weapons.transform) weapon.gameObject.SetActive(false);
            pGame.handItemController.Set("weaponController", weapons);

            CInHandChunk hand = Make<CInHandChunk>("HandChunk", eye.transform, typeof(MeshFilter), typeof(MeshRenderer));
            hand.transform.localPosition = new Vector3(0.4f, -0.4f, 0.8f);
            hand.transform.localScale = Vector3.one * 0.25f;
            pGame.playerManager.Set("handChunk", hand)
                .Set("liveCoroutines", Make<CLiveCoroutines>("LiveCoroutines", player.transform))
                .Set("cameraShaker", eye.GetComponent<CCameraShaker>()).Set("animator", eye.GetComponent<Animator>());

            CWeatherController weather = Make<CWeatherController>("Weather", player.transform, typeof(ParticleSystem));
            // The weather plays where the player's biome has it (CWeatherController.CheckWeatherParticles), not on its own.
            pGame.weatherController = weather.Set("weatherParticles", weather.GetComponent<ParticleSystem>().Set("m_PlayOnAwake", false));
        }
    }
}
