/*
 * Caches a UI piece's RectTransform and its local position at Init time, which serves as the rest
 * position for spread.
 */
namespace SolvoTix
{
    using UnityEngine;

    public class CCrosshairPart : CExtendedMonoBehaviour
    {
        public void Init()
        {
            this.rect = this.rectTrans;
            this.defaultPosition = this.rectTrans.localPosition;
        }

        public RectTransform rect { get; private set; }
        public Vector3 defaultPosition { get; private set; }
    }
}
