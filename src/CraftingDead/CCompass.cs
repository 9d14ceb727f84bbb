/*
 * Drives a horizontal compass strip. Each frame it scrolls the strip's repeating texture by the
 * player's yaw and slides the bed and flag icons along the strip by their signed horizontal angle
 * from the player's facing. Awake flips each icon's active state once and records the result.
 * After that, Update shows an icon only while the world holds at least one bed or flag position.
 * An icon sits at x equal to half the strip width times angle / 180, so a target straight ahead is
 * centred and one directly behind reaches an edge.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    [System.Serializable]
    public class CCompass : CMonoBehaviour
	{
        #region structure
	    [Tooltip("Povinná reference na ikonu postele"), SerializeField]
        private GameObject bedIcon;

        [SerializeField, Tooltip("Povinná reference na ikonu vlajky")]
        private GameObject flagIcon;

        /// <summary>
        /// These rects are cached so the icons can be placed through anchoredPosition every frame.
        /// </summary>
        private RectTransform bedIconRect;

        private RectTransform flagIconRect;

        private Image image;

        /// <summary>
        /// Half of the strip's width, measured once in Awake; a later resize of the strip is not
        /// picked up.
        /// </summary>
        private float maxIconXPosition;

        private Vector3 playerPos;

        private Vector3 playerRot;

        private Vector3 bedPos;

        private Vector3 flagPos;

        private Vector3 bedDirection;

        private Vector3 flagDirection;

        private bool bedIconVisible;

        private bool flagIconVisible;

        /// <summary>
        /// Degrees added to the yaw before it is turned into a texture offset.
        /// </summary>
        private const float TextureOffset = 14f;

        #endregion
        #region private_properties
        private Transform playerTransform;
        #endregion
        #region methods
        private void Awake()
	    {
            CAssert.IsAssigned(this.bedIcon);
            CAssert.IsAssigned(this.flagIcon);

            this.bedIconRect = this.bedIcon.GetComponent<RectTransform>();
            this.flagIconRect = this.flagIcon.GetComponent<RectTransform>();
            this.image = this.GetComponent<Image>();
            // Repeat wrapping lets texture offsets above 1 wrap around, so the strip scrolls
            // without end.
            this.image.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
            this.bedIconVisible = true;
            this.flagIconVisible = true;
            this.ToggleBedIconVisibility();
            this.ToggleFlagIconVisibility();
            this.playerTransform = CSingleton<CGameController>.Instance.playerTransform;
            this.maxIconXPosition = this.GetComponent<RectTransform>().rect.width / 2f;
        }

        private void Update()
        {
            this.ComputeCompassValues();
            this.ComputeBedIconValues();
            this.ComputeFlagIconValues();
        }

        private void ComputeCompassValues()
        {
            this.playerRot = this.playerTransform.rotation.eulerAngles;
            this.SetCompassOffset(playerRot.y);
        }

        private void ComputeBedIconValues()
        {
            var world = CSingleton<CGameController>.Instance.world;
            // GetLastBedPosition is called only when at least one bed position exists.
            if (world.bedPositions.Count > 0)
            {
                if (!this.bedIconVisible)
                {
                    this.ToggleBedIconVisibility();
                }

                this.playerPos = this.playerTransform.position;
                this.bedPos = world.GetLastBedPosition(this.playerPos);
                // The y component is zeroed so that only the horizontal direction counts.
                // Vector3.Angle returns an unsigned angle from 0 to 180.
                this.bedDirection = new Vector3(bedPos.x - playerPos.x, 0f, bedPos.z - playerPos.z);
                var bedAngle = Vector3.Angle(this.playerTransform.forward, this.bedDirection);
                // A negative cross-product y means the target lies to the player's left, which
                // gives a negative angle. Example: a bed 90 degrees to the left gives -90.
                if (Vector3.Cross(this.playerTransform.forward, this.bedDirection).y < 0f)
                {
                    bedAngle = -bedAngle;
                }

                this.SetBedIconPosition(bedAngle);
                return;
            }

            if (this.bedIconVisible)
            {
                this.ToggleBedIconVisibility();
            }
        }

        private void ComputeFlagIconValues()
        {
            var world = CSingleton<CGameController>.Instance.world;
            if (world.flagPositions.Count > 0)
            {
                if (!flagIconVisible)
                {
                    this.ToggleFlagIconVisibility();
                }

                this.playerPos = this.playerTransform.position;
                this.flagPos = world.GetLastFlagPosition(playerPos);
                this.flagDirection = new Vector3(flagPos.x - playerPos.x, 0f, flagPos.z - playerPos.z);
                var flagAngle = Vector3.Angle(this.playerTransform.forward, this.flagDirection);
                if (Vector3.Cross(this.playerTransform.forward, this.flagDirection).y < 0f)
                {
                    flagAngle = -flagAngle;
                }

                this.SetFlagIconPosition(flagAngle);
                return;
            }

            if (this.flagIconVisible)
            {
                this.ToggleFlagIconVisibility();
            }
        }

        private void ToggleBedIconVisibility()
        {
            // The visibility flag is read back from activeSelf, so it always matches the object's
            // real state after a toggle.
            this.bedIcon.SetActive(!bedIcon.activeSelf);
            this.bedIconVisible = bedIcon.activeSelf;
        }

        private void ToggleFlagIconVisibility()
        {
            this.flagIcon.SetActive(!this.flagIcon.activeSelf);
            this.flagIconVisible = flagIcon.activeSelf;
        }

        private void SetCompassOffset(float playerAngle)
        {
            // Example: a yaw of 90 gives (90 + 180 + 14) / 360 = 284 / 360, about 0.789.
            var offset = (playerAngle + 180f + TextureOffset) / 360f;
            this.image.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }

        private void SetBedIconPosition(float anglePlayerBed)
        {
            this.bedIconVisible = true;
            // Example: an angle of -90 on a 400-wide strip gives a ratio of -0.5, so x = 200 *
            // -0.5 = -100.
            var positionRatio = anglePlayerBed / 180f;
            // Only x is replaced; y comes from the icon's current local position.
            var localPosition = this.bedIcon.transform.localPosition;
            localPosition.x = maxIconXPosition * positionRatio;
            this.bedIconRect.anchoredPosition = localPosition;
        }

        private void SetFlagIconPosition(float anglePlayerFlag)
        {
            this.flagIconVisible = true;
            var positionRatio = anglePlayerFlag / 180f;
            var localPosition = this.flagIcon.transform.localPosition;
            localPosition.x = maxIconXPosition * positionRatio;
            this.flagIconRect.anchoredPosition = localPosition;
        }
	    #endregion
    }
}
