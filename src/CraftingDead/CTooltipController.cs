using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Shows short messages one after another, each for a while.
    /// </summary>
    public class CTooltipController : CMonoBehaviour
    {
        #region fields

        [Tooltip("Text napovedy")]
        [SerializeField]
        private Text tooltipText;

        [Tooltip("Jak dlouho je napoveda videt, kdyz neni receno jinak (s)")]
        [SerializeField]
        private float defaultDuration = 3f;

        /// <summary>
        /// Called whenever a tooltip appears (the game plays a sound).
        /// </summary>
        public Action OnTooltipShowAction;

        private readonly Queue<KeyValuePair<string, float>> queue = new Queue<KeyValuePair<string, float>>();

        /// <summary>
        /// When the shown tooltip goes; negative while none is shown.
        /// </summary>
        private float hideTime = -1f;
        #endregion

        /// <summary>
        /// Tooltips waiting to be shown.
        /// </summary>
        public int QueueSize
        {
            get { return queue.Count; }
        }

        #region methods

        void Awake()
        {
            tooltipText.text = "";
            tooltipText.enabled = false;
        }

        void Update()
        {
            if (hideTime >= 0f && Time.time >= hideTime)
                ShowNext();
        }

        public void AddTooltip(string pText)
        {
            AddTooltip(pText, defaultDuration);
        }

        /// <summary>
        /// Queues pText to be shown for pDuration seconds.
        /// </summary>
        public void AddTooltip(string pText, float pDuration)
        {
            queue.Enqueue(new KeyValuePair<string, float>(pText, pDuration));
            if (hideTime < 0f)
                ShowNext();
        }

        /// <summary>
        /// Shows the next tooltip, or hides the text when none waits.
        /// </summary>
        private void ShowNext()
        {
            if (queue.Count == 0)
            {
                hideTime = -1f;
                tooltipText.text = "";
                tooltipText.enabled = false;
                return;
            }

            KeyValuePair<string, float> tooltip = queue.Dequeue();
            hideTime = Time.time + tooltip.Value;
            tooltipText.text = tooltip.Key;
            tooltipText.enabled = true;
            OnTooltipShowAction?.Invoke();
        }
        #endregion
    }
}
