/*
 * First-person mouse look with recoil. On each frame Update reads an SInputData from the subclass.
 * While the cursor is locked, it turns base.root around Y by the mouse X delta plus sideways
 * recoil and builds up pitch in cameraTargetRotation, clamped to ±90 degrees, which is written to
 * the camera's local angles. RecoilImpulse adds to targetRecoil, and UpdateRecoil makes recoil
 * chase it while it decays, so a kick rises and settles over several frames.
 */
namespace SolvoTix
{
    using System;
    using UnityEngine;

    public abstract class CMouseLookBase : CExtendedMonoBehaviour
    {
        private const float C_SENSITIVITY_MODIFICATOR = 4f;
        private const float minimumX = -90f;
        private const float maximumX = 90f;
        private Quaternion cameraTargetRotation;
        [SerializeField]
        private float recoilModificatorX = 10f;
        [SerializeField]
        private float recoilModificatorY = 10f;
        private Vector2 targetRecoil;
        private Vector3 recoil;

        /// <summary>
        /// Normalises the quaternion so w is 1, which makes x the tangent of half the pitch angle.
        /// It converts that to degrees, clamps it, and converts back. Example: a pitch of 100
        /// degrees gives x of about 1.19 and an angle of 100, which is clamped to 90, so x becomes
        /// tan 45 = 1.
        /// </summary>
        private Quaternion ClampRotationAroundXAxis(Quaternion pRotation)
        {
            pRotation.x /= pRotation.w;
            pRotation.y /= pRotation.w;
            pRotation.z /= pRotation.w;
            pRotation.w = 1f;
            float angleX = 114.59156f * Mathf.Atan(pRotation.x);
            angleX = Mathf.Clamp(angleX, minimumX, maximumX);
            pRotation.x = Mathf.Tan(0.008726646f * angleX);
            return pRotation;
        }

        protected abstract Transform GetCameraTransform();
        protected virtual float GetWeaponModificator()
        {
            return 1f;
        }

        protected abstract SInputData GetInput();
        protected abstract void LockCursor();
        /// <summary>
        /// Both vectors move toward their targets at a rate of 15 per second times deltaTime.
        /// recoil is lerped as a Vector2, so its z stays 0.
        /// </summary>
        private void UpdateRecoil()
        {
            this.targetRecoil = Vector2.Lerp(this.targetRecoil, CVector3.zero, Time.deltaTime * 15f);
            this.recoil = Vector2.Lerp(this.recoil, this.targetRecoil, Time.deltaTime * 15f);
        }

        /// <summary>
        /// The vertical kick x is random between forceX and 2.4 × forceX, so a positive force
        /// always kicks the same way, while the sideways kick y is symmetric. Example: pForce 0.1
        /// with modificator 10 gives forceX 1, so x grows by 1 to 2.4.
        /// </summary>
        public void RecoilImpulse(float pForce)
        {
            float forceX = pForce * this.recoilModificatorX;
            this.targetRecoil.x += UnityEngine.Random.Range(forceX, forceX + (forceX * 1.4f));
            float forceY = pForce * this.recoilModificatorY;
            this.targetRecoil.y += UnityEngine.Random.Range(-forceY, forceY);
        }

        public void Start()
        {
            // Seeds the pitch target from the camera's current world rotation.
            this.cameraTargetRotation = this.GetCameraTransform().rotation;
        }

        protected virtual void Update()
        {
            SInputData input = this.GetInput();
            // FocusKey only asks the subclass to lock the cursor; look input is applied once the
            // subclass reports LockCursor.
            if (input.FocusKey && !input.LockCursor)
            {
                this.LockCursor();
            }
            if (input.LockCursor)
            {
                Quaternion rotation = base.root.rotation;
                this.UpdateRecoil();
                float yawDelta = (input.MouseX * input.Sensitivity * C_SENSITIVITY_MODIFICATOR) * this.GetWeaponModificator();
                float pitchDelta = (input.MouseY * input.Sensitivity * C_SENSITIVITY_MODIFICATOR) * this.GetWeaponModificator();
                // Yaw and sideways recoil turn the root; pitch is applied only to the camera.
                rotation *= Quaternion.Euler(0f, yawDelta + this.recoil.y, 0f);
                this.cameraTargetRotation *= Quaternion.Euler(input.MouseInvert ? pitchDelta : -pitchDelta, 0f, 0f);
                // Recoil x is applied as a negative X rotation, which tilts the view upward.
                this.cameraTargetRotation *= Quaternion.Euler(new Vector3(-this.recoil.x, 0f, 0f));
                this.cameraTargetRotation = this.ClampRotationAroundXAxis(this.cameraTargetRotation);
                base.root.localRotation = rotation;
                Vector3 eulerAngles = this.cameraTargetRotation.eulerAngles;
                // Adds the camera's current world roll on top of the target's z, so roll set
                // elsewhere is carried over.
                eulerAngles.z += this.GetCameraTransform().eulerAngles.z;
                this.GetCameraTransform().localEulerAngles = eulerAngles;
            }
        }

        /// <summary>
        /// A per-frame snapshot of input that the subclass builds in GetInput.
        /// </summary>
        protected struct SInputData
        {
            public bool LockCursor;
            public bool MouseInvert;
            public float MouseX;
            public float MouseY;
            public float Sensitivity;
            public bool FocusKey;
        }
    }
}
