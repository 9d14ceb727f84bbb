using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Turns the player and the camera by the mouse or the touch drag.
    /// </summary>
    [Serializable]
    public class CMouseLook
    {
        public float XSensitivity;
        public float YSensitivity;

        [Tooltip("Nejnizsi a nejvyssi natoceni kamery (stupne)")]
        public float MinimumX = -90f;
        public float MaximumX = 90f;

        /// <summary>
        /// Mouse X turns the body about y, Mouse Y tilts the camera (up for a positive value)
        /// within MinimumX..MaximumX; one unit of an axis turns by the sensitivity in degrees.
        /// </summary>
        public void LookRotation(Transform pCharacter, Transform pCamera)
        {
            pCharacter.localRotation *= Quaternion.Euler(0f, CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity, 0f);
            float pitch = Mathf.DeltaAngle(0f, pCamera.localEulerAngles.x) - CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity;
            pCamera.localRotation = Quaternion.Euler(Mathf.Clamp(pitch, MinimumX, MaximumX), 0f, 0f);
        }
    }
}
