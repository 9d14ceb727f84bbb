/*
 * Stores a placed block's orientation: a facing direction, a texture direction and rotations about
 * x and z, turned into a Unity quaternion on demand. The face builders take it by ref.
 */
namespace CraftingDead {
    using UnityEngine;

    public struct SDirectionInfo {
        public EDirection blockDirection;
        public EDirection textureDirection;

        public ERotation blockRotationX;
        public ERotation blockRotationZ;

        /// <summary>
        /// Front facing, Front texture and no rotations; GetQuaternion returns identity for it.
        /// </summary>
        public static readonly SDirectionInfo defaultDirection = new SDirectionInfo(EDirection.Front, ERotation.R0, ERotation.R0);

        public SDirectionInfo(EDirection pBlockDirection, EDirection pTextureDirection) : this(pBlockDirection, pTextureDirection, ERotation.R0, ERotation.R0) { }

        public SDirectionInfo(EDirection pBlockDirection, ERotation pBlockRotationX, ERotation pBlockRotationZ) : this(pBlockDirection, EDirection.Front, pBlockRotationX, pBlockRotationZ) { }

        public SDirectionInfo(EDirection pBlockDirection, EDirection pTextureDirection, ERotation pBlockRotationX, ERotation pBlockRotationZ) {
            this.blockDirection = pBlockDirection;
            this.textureDirection = pTextureDirection;

            this.blockRotationX = pBlockRotationX;
            this.blockRotationZ = pBlockRotationZ;
        }

        /// <summary>
        /// Takes yaw from blockDirection: Right is 90, Back 180, Left 270 degrees, and any other
        /// value 0. The two ERotation values are cast to int and used as degrees about x and z.
        /// With no yaw and both rotations zero, it returns CUtility.QuaternionIdentity instead of
        /// building a new rotation.
        /// </summary>
        public Quaternion GetQuaternion() {
            switch(blockDirection) {
                case EDirection.Right:
                    return Quaternion.Euler(new Vector3() { x = (int)blockRotationX, y = 90, z = (int)blockRotationZ });
                case EDirection.Back:
                    return Quaternion.Euler(new Vector3() { x = (int)blockRotationX, y = 180, z = (int)blockRotationZ });
                case EDirection.Left:
                    return Quaternion.Euler(new Vector3() { x = (int)blockRotationX, y = 270, z = (int)blockRotationZ });
            }

            if((int)blockRotationX == 0 && (int)blockRotationZ == 0) {
                return CUtility.QuaternionIdentity;
            }

            return Quaternion.Euler(new Vector3() { x = (int)blockRotationX, y = 0, z = (int)blockRotationZ });
        }

        public override string ToString() {
            return SolvoTix.CStringBuilder.Instance.ToString("Block direction: ", blockDirection, ", Texture direction: ", textureDirection, ", X rotation: ", blockRotationX, ", Y rotation: ", blockRotationZ);
        }
    }
}
