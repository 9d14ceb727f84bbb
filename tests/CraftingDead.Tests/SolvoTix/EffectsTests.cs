using System;
using System.Reflection;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    public class EffectsTests : EngineTest
    {
        [Fact]
        public void EffectPlaysItsParticlesAndFliesPooledImagesToTheEndAndBack()
        {
            CUIEffects effects;
            ParticleSystem particles;
            Transform from, to, holder;
            using (Host.DeferMessages())
            {
                effects = Make<CUIEffects>();
                particles = Make<ParticleSystem>("Particles");
                // The particle object starts inactive, so isPlaying shows that the call turned the
                // system on.
                particles.gameObject.SetActive(false);
                from = new GameObject("From").transform;
                from.position = new Vector3(10f, 0f, 0f);
                to = new GameObject("To").transform;
                to.position = new Vector3(100f, 50f, 0f);
                holder = new GameObject("Holder").transform;

                // ParticleType is a private nested type, so it is built by reflection; passing
                // true allows a non-public constructor.
                Type typeClass = typeof(CUIEffects).GetNestedType("ParticleType", BindingFlags.NonPublic);
                object coins = Activator.CreateInstance(typeClass, true);
                Fields.Set(coins, "sourceImageToPool", new GameObject("Coin", typeof(RectTransform)).AddComponent<Image>());
                // The pool holds three images. The holder must still have exactly 3 children after
                // the second round, so pooled images are reused rather than added.
                Fields.Set(coins, "localPoolSize", 3);
                Fields.Set(coins, "fromPosition", from);
                Fields.Set(coins, "toPosition", to);
                Fields.Set(coins, "particlesHolder", holder.gameObject);
                Fields.Set(coins, "tweenEffect", 2);
                Array types = Array.CreateInstance(typeClass, 1);
                types.SetValue(coins, 0);
                Fields.Set(effects, "particleTypes", types);
                Fields.Set(effects, "playTweenParticles", true);
                Fields.Set(effects, "playParticleSystem", true);
                Fields.Set(effects, "particleSystemEffect", particles);
            }
            // The second round runs on images that the first round returned to the pool.
            for (int round = 0; round < 2; round++)
            {
                effects.CallParticleEffect();
                Host.Frame();
                Assert.True(particles.isPlaying);
                float nearest = float.MaxValue;
                for (int i = 0; i < 90; i++)
                {
                    Host.Frame();
                    for (int c = 0; c < holder.childCount; c++)
                        if (holder.GetChild(c).gameObject.activeSelf) nearest = Mathf.Min(nearest, Vector3.Distance(holder.GetChild(c).position, to.position));
                }
                // At least one image must come within a unit of the end point during the 90
                // frames.
                Assert.True(nearest < 1f);
                Assert.Equal(3, holder.childCount);
                for (int c = 0; c < holder.childCount; c++)
                {
                    Assert.False(holder.GetChild(c).gameObject.activeSelf);
                    // Every image must end inactive and back at the start point, ready for the
                    // next call.
                    Assert.Equal(from.position, holder.GetChild(c).position);
                }
            }
        }
    }
}
