/*
 * Runs a repeating in-game day and night clock on real elapsed time and drives everything that
 * depends on it. Awake fixes the cycle length, and Start or a later Init places the clock and the
 * list of timed actions. StartTimer then enables the component so that Update can advance the
 * clock. Each unpaused frame advances the seconds counter, fires due actions, blends fog, ambient
 * light, lightmap offset, skybox and sun between day and night during the dawn and dusk windows,
 * and refreshes the clock text. Real seconds are scaled so that one full cycle, totalSeconds, maps
 * to 86400 game seconds.
 */
using System;
using SolvoTix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CDayController : CMonoBehaviour
    {
        /// <summary>
        /// A timed action. ActionTimeTotalSeconds and NextTimeSeconds are in game seconds counted
        /// across all days, as timeSpanAll measures them. Actiontype holds a
        /// CGameController.EDayAction value that Init uses to look up OnTimeAction again.
        /// </summary>
        [Serializable]
        public struct SDayAction
        {
            public SDayAction(float pStartTimeSeconds, float pNextTimeSeconds, int pActionType, Action pOnTimeAction)
            {
                ActionTimeTotalSeconds = pStartTimeSeconds;
                NextTimeSeconds = pNextTimeSeconds;
                Actiontype = pActionType;
                OnTimeAction = pOnTimeAction;
            }

            /// <summary>
            /// The next due time. CheckEvents fires the action once timeSpanAll is past it and then
            /// adds NextTimeSeconds.
            /// </summary>
            public float ActionTimeTotalSeconds;

            public float NextTimeSeconds;

            public int Actiontype;

            public Action OnTimeAction;
        }

        

        [Tooltip("Skybox musi pouzivat shader SkyboxCubeBlended")]
        [SerializeField]
        Material skybox;

        [SerializeField,
        Tooltip("Material, ktory ma Main Color")]
        Material chunkMaterial;

        [SerializeField,
        Tooltip("Material, ktory ma Main Color")]
        Material chunkTransparentMaterial;

        [SerializeField,
        Tooltip("Zadava TEXT kde bude informace ohledně dne/noci")]
        Text uiText;

        [Tooltip("Zadava gameobject Night Begins textu")]
        [SerializeField]
        CFadeImageComponent nightBeginsFadeComponent;

        [Tooltip("Koncova barva mlhy pres den")]
        [SerializeField]
        Color FogColorDay = new Color(178 / 255f, 205 / 255f, 215 / 255f);

        [Tooltip("Koncova barva mlhy v noci")]
        [SerializeField]
        Color FogColorNight = new Color(9 / 255f, 7 / 255f, 17 / 255f);

        [Tooltip("Slnko")]
        [SerializeField]
        public CSun sun;

        [SerializeField, Range(0, 1)]
        float ambientDayIntensity;

        [SerializeField, Range(0, 1)]
        float ambientNightIntensity;
        

        /// <summary>
        /// Awake creates this as an empty list, and Init replaces it when given a saved list.
        /// </summary>
        public List<SDayAction> plannedActions { get; private set; }

        public bool isDay { get; private set; }
        
        public bool isNight
        {
            get { return !isDay; }
        }

        public float totalSeconds { get; private set; }

        public float seconds { get; private set; }

        public int dayCount { get; private set; }

        public TimeSpan timeSpan
        {
            // Clock time within the current cycle. With the default 514.29 s cycle, seconds = 150
            // gives 86400 * 150 / 514.29 = 25200 s, which is 07:00.
            get { return TimeSpan.FromSeconds(86400f * seconds / totalSeconds); }
        }

        public TimeSpan timeSpanAll
        {
            get
            {
                // Game time since the first midnight of the run, adding one full cycle for each
                // counted midnight. Planned action times are compared against this value.
                return TimeSpan.FromSeconds(86400f * (seconds + ((totalSeconds) * midnightPassed)) / totalSeconds);
            }
        }

        public string dayStage
        {
            get { return isDay ? dayCache : nightCache; }
        }

        // percentage between day and night start 
        public float dayStagePercentage
        {
            // Fraction of the current day or night already elapsed. By default the day spans
            // seconds 150 to 450, so 300 gives 0.5. After midnight the 64.29 s of night spent
            // before the wrap are added, so seconds = 0 gives 64.29 / 214.29 = 0.3.
            get
            {
                if (isDay)
                    return (seconds - dayStartSeconds) / dayRealSecondsDuration;
                else if (seconds > nightStartSeconds)
                    return (seconds - nightStartSeconds) / nightRealSecondsDuration;
                else
                    return ((totalSeconds + seconds) - nightStartSeconds) / nightRealSecondsDuration;
            }
        }

        TimeSpan lastUiTime;

        float dayStartSeconds;

        float nightStartSeconds;

        float dayRealSecondsDuration;

        float nightRealSecondsDuration;

        string dayCache;

        string nightCache;

        /// <summary>
        /// The dawn and dusk blend windows are in clock minutes, and each spans 120 minutes to
        /// match the divisor used in DayNightTransition.
        /// </summary>
        const int dayStartAnimEndMins = 420; // 0700

        const int dayStartAnimStartMins = 300; // 0500 

        const int nightStartAnimEndMins = 1260; // 2100

        const int nightStartAnimStartMins = 1140; // 1900

        int midnightPassed;

        void Awake()
        {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);

            plannedActions = new List<SDayAction>();

            dayCache = CSingleton<CTranslation>.Instance.GetText("DayController.Day");
            nightCache = CSingleton<CTranslation>.Instance.GetText("DayController.Night");

            bool inDebug = CScriptableSingleton<CConfigDebug>.Instance.dayNight.enabled;

            // The day window from 07:00 to 21:00 is 14 game hours and the night is the other 10.
            // The night's real length is scaled from the day's so that both run at the same clock
            // rate.
            int dayRealMinutesDuration = 14; // 14 minut

            int nightGameHoursDuration = 24 - dayRealMinutesDuration;

            dayRealSecondsDuration = 300f;

            if (inDebug)
            {
                if(CScriptableSingleton<CConfigDebug>.Instance.dayNight.quickDay)
                {
                    dayRealSecondsDuration = 10f;
                }
            }
            
            // By default this is 300 * 10 / 14 = 214.29 s of night and a 514.29 s cycle. With the
            // quick-day debug option it is 10 * 10 / 14 = 7.14 s and a 17.14 s cycle.
            nightRealSecondsDuration = (dayRealSecondsDuration * nightGameHoursDuration) / dayRealMinutesDuration;
            totalSeconds = dayRealSecondsDuration + nightRealSecondsDuration;
            midnightPassed = 0;
        }

        void Start()
        {
			bool inDebug = CScriptableSingleton<CConfigDebug>.Instance.dayNight.enabled;
				
            // These thresholds depend on totalSeconds from Awake, so Awake must run first. With
            // the default cycle they are 150 s and 450 s.
            dayStartSeconds = totalSeconds * 7 / 24; // 7am
            nightStartSeconds = totalSeconds * 21 / 24; // 9pm 

            float secs;
            bool isDay;
            int dayCount;

            if(inDebug)
            {
                dayCount = CScriptableSingleton<CConfigDebug>.Instance.dayNight.dayCount;


                if(CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopDay)
                {
                    // Midway between dawn and dusk: (150 + 450) / 2 = 300 s, which is 14:00. The
                    // time then stays fixed, because StartTimer and DayNightTransition return
                    // early in this mode.
                    secs = (dayStartSeconds + nightStartSeconds) / 2;
                    isDay = true;
                }
                else if(CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopNight)
                {
                    // Midnight, which falls inside the night.
                    secs = 0;
                    isDay = false;
                }
                else
                {
                    secs = dayStartSeconds;
                    isDay = true;
                }
            }
            else
            {
                secs = dayStartSeconds;
                isDay = true;
                dayCount = 1;
            }

            Init(secs, isDay, dayCount);

            // The clock stays stopped until StartTimer is called, since Update runs only while the
            // component is enabled.
            enabled = false;
        }

        public void Init(float pSeconds, bool pIsDay, int pDayCount, List<SDayAction> pPlannedActions = null)
        {
            seconds = pSeconds;
            isDay = pIsDay;
            dayCount = pDayCount;
            // Mends the clock keeping the prefab's text until 07:01: no minute is shown yet.
            lastUiTime = TimeSpan.FromMinutes(-1);

            if (pPlannedActions != null)
            {
                // Each stored delegate is replaced with the one CGameController returns for
                // Actiontype. Elements are struct copies, so each one must be written back into
                // the list.
                for(int i = 0, pPlannedActionsCount = pPlannedActions.Count; i < pPlannedActionsCount; i++)
                {
                    var action = pPlannedActions[i];
                    action.OnTimeAction = CSingleton<CGameController>.Instance.GetDayAction((CGameController.EDayAction) action.Actiontype);
                    pPlannedActions[i] = action;
                }

                // The passed list itself becomes the planned list without a copy, so later changes
                // through either reference are shared.
                plannedActions = pPlannedActions;
            }
            else
            {
                if (CSingleton<CCraftingDead>.Instance.gameMode == CCraftingDead.EGameMode.SurvivalMode)
                {
                    // The help pack is due at 09:00 game time (32400 s) and then every 86400 s,
                    // once per game day.
                    AddAction(new SDayAction(86400f * 9f / 24f, 86400f, (int) CGameController.EDayAction.ShowHelpPack, CSingleton<CGameController>.Instance.GetDayAction(CGameController.EDayAction.ShowHelpPack))); // at 9am
                    // Starts at the current clock time, so it is due as soon as the clock moves,
                    // and then repeats every 2400 game seconds, which is 40 game minutes.
                    AddAction(new SDayAction((float) timeSpan.TotalSeconds, 60f * 40, (int) CGameController.EDayAction.DecreaseFoodHealth, CSingleton<CGameController>.Instance.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)));
                    // Regeneration runs every 60 game seconds, one game minute, which with the
                    // default cycle is about 0.36 real seconds.
                    AddAction(new SDayAction((float) timeSpan.TotalSeconds, 60f, (int) CGameController.EDayAction.RegenerationHealth, CSingleton<CGameController>.Instance.GetDayAction(CGameController.EDayAction.RegenerationHealth)));
                }
            }
           

            if (isDay)
            {
                // Delta 0 sets full day values and 1 sets full night values. DayNightTransition
                // changes them only inside the dawn and dusk windows, so this call sets the
                // starting look.
                SetEnvironmentValues(0);
                CSingleton<CCraftingDead>.Instance.soundManager.PlayMusic(EMusic.Day);
            }
            else
            {
                SetEnvironmentValues(1);
                CSingleton<CCraftingDead>.Instance.soundManager.PlayMusic(EMusic.Night);
                
            }
				
            // midnightPassed counts cycle wraps. A day, and its night before midnight, belong after
            // dayCount - 1 midnights; a night after midnight is past one more.
            if(isDay || seconds > nightStartSeconds)
                midnightPassed = dayCount - 1;
            else
                midnightPassed = dayCount;                
        }

        public void StartTimer()
        {
            bool inDebug = CScriptableSingleton<CConfigDebug>.Instance.dayNight.enabled;

            if(inDebug)
            {
                if(CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopDay || CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopNight)
                {
                    return;
                }
            }
            // The sun object is shown only while the clock runs, and StopTimer hides it again.
            enabled = true;
            sun.gameObject.SetActive(true);
        }

        public void StopTimer()
        {
            enabled = false;
            sun.gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // Puts the chunk lightmap offsets and the skybox blend back to their day values when
            // the controller is destroyed.
            SetMaterialColors(0);
        }
        
		public void AddAction(SDayAction pAction)
        {
            plannedActions.Add(pAction);
        }
		
		void Update()
        {
            if (CSingleton<CGameController>.Instance.paused)
                return;

                // Order matters here. TimeLoop updates seconds, isDay and midnightPassed first, so
                // CheckEvents, the transition and the clock text all read the same updated time.
                TimeLoop();
                CheckEvents();
                DayNightTransition();
                UpdateUI();
            
        }

        void CheckEvents()
        {
            for (int i = 0, pPlannedActionsCount = plannedActions.Count; i < pPlannedActionsCount; i++)
            {
                var action = plannedActions[i];

                // Each due action fires at most once per frame, so one that is several intervals
                // behind catches up over the following frames. The count is read before the loop,
                // so actions added during a callback wait until the next frame.
                if (action.ActionTimeTotalSeconds < timeSpanAll.TotalSeconds)
                {
                    // The due time is advanced before the callback runs, and the changed copy is
                    // written back afterwards because list elements are structs.
                    action.ActionTimeTotalSeconds += action.NextTimeSeconds;
                    action.OnTimeAction();
                    plannedActions[i] = action;
                }
            }
        }

        void TimeLoop()
        {
            seconds += Time.deltaTime;
            

            if (isDay)
            {
                // Dusk: passing 450 s by default (21:00) switches to night once.
                if (seconds > nightStartSeconds)
                {
                    isDay = false; 
                    OnNightStart();
                }
            }
            else
            { 
                // Wrapping at the end of the cycle is midnight. The excess is kept so that no time
                // is lost; for example, 514.40 becomes 0.11.
                if (seconds > totalSeconds) // Night -> Day
                { 
                    seconds = seconds - totalSeconds ; 
                    midnightPassed++;
                }

                // Dawn: once the clock is past 07:00 the night ends and a new day number begins,
                // so dayCount advances at dawn rather than at midnight.
                if(seconds > dayStartSeconds && seconds < nightStartSeconds)
                {
                    isDay = true;
                    dayCount++;
                    OnDayStart();
                }
            }
        }

        void DayNightTransition()
        {
            bool inDebug = CScriptableSingleton<CConfigDebug>.Instance.dayNight.enabled;

            if(inDebug)
            {
                if(CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopDay || CScriptableSingleton<CConfigDebug>.Instance.dayNight.nonstopNight)
                {
                    return;
                }
            }

            TimeSpan timeSpan = this.timeSpan;
            // Clock minutes of the day, from 0 to 1439.
            int mins = timeSpan.Hours * 60 + timeSpan.Minutes;

            if (mins >= dayStartAnimStartMins && mins <= dayStartAnimEndMins)
            {
                // Dawn runs from 05:00 to 07:00, with delta going from 1 down to 0. At 06:00, mins
                // = 360 gives (420 - 360) / 120 = 0.5.
                float delta = (dayStartAnimEndMins - mins) / 120f;
                SetEnvironmentValues(delta, Transition.NightToDay);
            }
            else if (mins >= nightStartAnimStartMins && mins <= nightStartAnimEndMins)
            {
                // Dusk runs from 19:00 to 21:00, with delta going from 0 up to 1. At 20:00, mins =
                // 1200 gives 1 - 60 / 120 = 0.5. Outside both windows nothing is set, so the last
                // values stay.
                float delta = 1 - ((nightStartAnimEndMins - mins) / 120f);
                SetEnvironmentValues(delta, Transition.DayToNight);
            }
        }

        /// <summary>
        /// Every setter here takes a delta where 0 is full day and 1 is full night.
        /// </summary>
        void SetEnvironmentValues(float pDelta, Transition pTransition = Transition.Unknown)
        {
            SetFogColor(pDelta);
            SetAmbientColor(pDelta, pTransition);
            SetMaterialColors(pDelta);
            sun.SetIntensity(pDelta);
        }

        void SetFogColor(float delta)
        {
            RenderSettings.fogColor = Color.Lerp(FogColorDay, FogColorNight, delta);
        }

        enum Transition
        {
            Unknown,
            NightToDay,
            DayToNight,
        }

        void SetAmbientColor(float delta, Transition pTransition = Transition.Unknown)
        {
            // The delta is replaced by an ambient intensity between the day and night settings,
            // and that intensity becomes the grey level.
            delta = Mathf.Lerp(ambientDayIntensity, ambientNightIntensity, delta);

            switch (pTransition)
            {
                case Transition.Unknown:
                    RenderSettings.ambientSkyColor = new Color(delta, delta, delta);
                    break;
                case Transition.NightToDay:
                    // At dawn the blue channel is raised by 30 percent, capped at 0.8, so an
                    // intensity of 0.5 gives blue 0.65.
                    float m  = Math.Min(delta  * 1.3f, 0.8f);
                    RenderSettings.ambientSkyColor = new Color(delta, delta, m);
                    break;
                case Transition.DayToNight:
                    // At dusk the green and blue channels are cut to intensity / 1.3, but not
                    // below 0.1, which leaves a red tint. An intensity of 0.5 gives 0.385.
                    float s = Math.Max(delta / 1.3f,0.1f);
                    RenderSettings.ambientSkyColor = new Color(delta, s, s);
                    break;
            }
        }

        public Vector2 GetCurrentLightMapOffset()
        {
            return GetLightMapOffset(isDay ? 0f : 1f);
        }

        Vector2 GetLightMapOffset(float delta)
        {
            // Delta 0 (day) gives x = -0.5 and delta 1 (night) gives x = 0, which shifts the
            // lightmap lookup across half the texture width.
            return new Vector2((delta - 1) / 2, 0);
        }

        void SetMaterialColors(float delta)
        {
            Vector2 offset = GetLightMapOffset(delta);
            // Both chunk materials get the same offset, so opaque and transparent blocks are lit
            // alike. The skybox blend uses the raw delta.
            chunkMaterial.SetTextureOffset("_LightMap", offset);
            chunkTransparentMaterial.SetTextureOffset("_LightMap", offset);
            skybox.SetFloat("_Blend", delta);
        }

        void UpdateUI()
        {
            TimeSpan time = timeSpan;

            // Only the minute is compared, so the text is rewritten once per game minute. Init
            // sets lastUiTime to -1 minutes, which no clock minute equals, so the first update
            // after Init always writes the text.
            if (time.Minutes != lastUiTime.Minutes)
            {
                // The text is the hours, a colon and the minutes, followed by the translated day
                // or night word and the day number.
                uiText.text = CStringBuilder.Instance.ToString(CString.NUMBER[time.Hours], ":", CString.NUMBER[time.Minutes], " ", dayStage, " ", dayCount.ToString());

                lastUiTime = time;
            }
        }

        void OnDayStart()
        {
            CDebug.Log("Day started");

            CSingleton<CGameController>.Instance.npcManager.OnDayStart();
            CSingleton<CCraftingDead>.Instance.soundManager.PlayMusic(EMusic.Day);
            CSingleton<CGameController>.Instance.playerManager.audioHandle.PlaySound(EAmbientSound.DayStart);

            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(new EventHitBuilder()
                .SetEventCategory("DayController")
                .SetEventAction("NewDay")
                .SetEventLabel(dayCount.ToString())
                .SetEventValue(0));
        }

        void OnNightStart()
        {
            CDebug.Log("Night started");

            CSingleton<CGameController>.Instance.npcManager.OnNightStart();
            CSingleton<CCraftingDead>.Instance.soundManager.PlayMusic(EMusic.Night);
            CSingleton<CGameController>.Instance.playerManager.audioHandle.PlaySound(EAmbientSound.NightStart);
            // Shows the night text with a fade and hides it after 3 seconds of scaled time.
            StartCoroutine(NightBeginsTextCoroutine(3f));
        }

        IEnumerator NightBeginsTextCoroutine(float pDuration)
        {
            nightBeginsFadeComponent.ShowFade();
            yield return new WaitForSeconds(pDuration);
            nightBeginsFadeComponent.HideFade();
        }

        /// <summary>
        /// Reloads the cached day and night words, which the clock text picks up at its next minute
        /// change.
        /// </summary>
        public void OnLanguageChange()
        {
            dayCache = CSingleton<CTranslation>.Instance.GetText("DayController.Day");
            nightCache = CSingleton<CTranslation>.Instance.GetText("DayController.Night");
        }
    }
}
