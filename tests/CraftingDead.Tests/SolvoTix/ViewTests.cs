/*
 * Tests for the crosshair, mouse-look and camera-bob code. Two small subclasses supply what the
 * abstract bases ask for, and the objects are wired field by field inside Host.DeferMessages. The
 * checks read transforms or offsets after a counted number of frames. Mouse input comes from
 * InputDevice.SetAxis, which the look subclass reads through Input.GetAxisRaw.
 */
using System;
using SolvoTix;
using SolvoTix.Mobile;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    /// <summary>
    /// Reports a settable id as its crosshair type, and the controller's EnableCrosshair selects by
    /// that number.
    /// </summary>
    public class TestCrosshair : CCrosshairBase
    {
        public int type;
        public override int GetCrosshairType() { return type; }
        public override Type GetCrosshairEnumType() { return typeof(int); }
    }

    public class TestLook : CMouseLookBase
    {
        public Transform cameraTransform;
        protected override Transform GetCameraTransform() { return cameraTransform; }
        protected override void LockCursor() { }

        /// <summary>
        /// Raw axes at sensitivity 1, so any factor between the axis value and the angle measured
        /// below comes from the base class.
        /// </summary>
        protected override SInputData GetInput()
        {
            return new SInputData { LockCursor = true, MouseX = Input.GetAxisRaw("Mouse X"), MouseY = Input.GetAxisRaw("Mouse Y"), Sensitivity = 1f };
        }
    }

    public class ViewTests : EngineTest
    {
        /// <summary>
        /// Builds a crosshair with one CCrosshairPart child and visualSpreadModificator 100. It
        /// hands back that part, whose localPosition.x the tests read as the spread.
        /// </summary>
        private static TestCrosshair Crosshair(int type, out Transform part)
        {
            var crosshair = new GameObject("Crosshair" + type, typeof(RectTransform)).AddComponent<TestCrosshair>();
            crosshair.type = type;
            var partObject = new GameObject("Part", typeof(RectTransform));
            partObject.transform.SetParent(crosshair.transform, false);
            Fields.Set(crosshair, "parts", new[] { partObject.AddComponent<CCrosshairPart>() });
            Fields.Set(crosshair, "visualSpreadModificator", 100f);
            part = partObject.transform;
            return crosshair;
        }

        [Fact]
        public void CrosshairIsEnabledByIdAndItsSpreadGrowsWithImpulsesAndFallsBack()
        {
            CCrosshairController controller;
            TestCrosshair dot, cross;
            Transform part;
            using (Host.DeferMessages())
            {
                controller = Make<CCrosshairController>();
                dot = Crosshair(1, out part);
                // The second call overwrites part, so it follows the cross's part, the crosshair
                // left active.
                cross = Crosshair(2, out part);
                Fields.Set(controller, "crosshairs", new CCrosshairBase[] { dot, cross });
                Fields.Set(controller, "decreseSpeed", 5f);
                Fields.Set(controller, "increaseSpeed", 10f);
                Fields.Set(controller, "maxRecoil", 1f);
            }
            // Enabling a second id hides the first.
            controller.EnableCrosshair(1);
            controller.EnableCrosshair(2);
            Assert.False(dot.gameObject.activeSelf);
            Assert.True(cross.gameObject.activeSelf);
            controller.SetMinimumSpread(0.2f);
            Host.Run(60);
            // After 60 frames at minimum spread 0.2 the part rests at x 30. An impulse of 5 pushes
            // it at least 10 further within 5 frames, below 110, and 120 frames return it to rest.
            float rest = part.localPosition.x;
            Assert.Equal(30f, rest, 1);
            controller.AddImpulse(5f);
            Host.Run(5);
            Assert.InRange(part.localPosition.x, rest + 10f, 110f);
            Host.Run(120);
            Assert.Equal(rest, part.localPosition.x, 2);
        }

        [Fact]
        public void MinimumSpreadAndAnUnknownIdBeforeAnyCrosshairIsShownDoNotThrow()
        {
            CCrosshairController controller;
            TestCrosshair dot;
            Transform part;
            using (Host.DeferMessages())
            {
                controller = Make<CCrosshairController>();
                dot = Crosshair(1, out part);
                Fields.Set(controller, "crosshairs", new CCrosshairBase[] { dot });
            }
            // Neither call may throw with no crosshair active, and an unknown id leaves
            // CurrentActive null. Afterwards id 1 is shown, and one frame places its part at x 10.
            controller.SetMinimumSpread(0.2f);
            controller.EnableCrosshair(9);
            Assert.Null(controller.CurrentActive);
            controller.EnableCrosshair(1);
            Assert.True(dot.gameObject.activeSelf);
            Host.Frame();
            Assert.Equal(10f, part.localPosition.x, 1);
        }

        [Fact]
        public void MouseLookTurnsThePlayerKeepsPitchWithinVerticalAndKicksWithRecoil()
        {
            TestLook look;
            Transform camera;
            using (Host.DeferMessages())
            {
                look = Make<TestLook>("Player");
                camera = new GameObject("Camera").transform;
                camera.SetParent(look.transform, false);
                look.cameraTransform = camera;
            }
            // Three frames of 5 on Mouse X turn the player object, not the camera, by 60 degrees
            // of yaw.
            InputDevice.SetAxis("Mouse X", 5f, 3);
            Host.Run(3);
            Assert.Equal(60f, look.transform.eulerAngles.y, 2);
            // Thirty frames up press the pitch against its vertical limit, and one frame back
            // moves it off that limit to -50 degrees.
            InputDevice.SetAxis("Mouse Y", 10f, 30);
            Host.Run(30);
            InputDevice.SetAxis("Mouse Y", -10f, 1);
            Host.Run(1);
            Assert.Equal(-50f, Mathf.DeltaAngle(0f, camera.localEulerAngles.x), 2);

            // A recoil of 0.2 moves the pitch 1.9 to 4.9 degrees further up over 60 frames. The 30
            // frames after show that the kick is kept, not returned.
            look.RecoilImpulse(0.2f);
            Host.Run(60);
            float kicked = Mathf.DeltaAngle(0f, camera.localEulerAngles.x);
            Assert.InRange(kicked, -54.9f, -51.9f);
            Host.Run(30);
            Assert.Equal(kicked, Mathf.DeltaAngle(0f, camera.localEulerAngles.x), 2);
        }

        [Fact]
        public void CameraBobShakesItsOffsetThenRests()
        {
            // Shake runs as a coroutine on a throwaway MonoBehaviour. The loop samples shakeOffset
            // once a frame and keeps its largest length.
            var bob = new CCameraBob();
            Make<MonoBehaviour>().StartCoroutine(bob.Shake(1f, 20f, 0.3f));
            float most = 0f;
            for (int i = 0; i < 25; i++)
            {
                Host.Frame();
                most = Mathf.Max(most, bob.shakeOffset.magnitude);
            }
            // Within 25 frames the largest offset falls between 0.02 and 0.43. Ten frames later it
            // is exactly zero, not just small.
            Assert.InRange(most, 0.02f, 0.43f);
            Host.Run(10);
            Assert.Equal(Vector3.zero, bob.shakeOffset);
        }

        [Fact]
        public void LerpControlledBobDipsToItsAmountAndBack()
        {
            // Over 20 frames the dip comes within 0.02 of BobAmount without passing it, and by the
            // end Offset is back at exactly 0.
            var bob = new CLerpControlledBob { BobDuration = 0.2f, BobAmount = 0.1f };
            Make<MonoBehaviour>().StartCoroutine(bob.DoBobCycle());
            float most = 0f;
            for (int i = 0; i < 20; i++)
            {
                Host.Frame();
                most = Mathf.Max(most, bob.Offset());
            }
            Assert.InRange(most, 0.08f, 0.1f);
            Assert.Equal(0f, bob.Offset());
        }
    }
}
