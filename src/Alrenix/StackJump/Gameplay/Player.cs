/*
 * Drives the player character of a stack-jumping game. A jump is a coroutine that lifts the
 * rigidbody along a curve and drops it back, and OnCollisionEnter then judges the landing as a
 * success or a failure. A successful landing runs perfect-streak scoring: the platform's y angle
 * is compared with the last perfect one, the streak climbs through PerfectJumpSequences, fever
 * mode may switch on, and pooled particle and bonus-text objects are spawned. A failure either
 * offers a revive in endless mode, which freezes the game, or ends the game. The revive events
 * subscribed in Start put the player back on top of the platform it died on. StartGame relies on
 * the rigidbody and effect list that OnEnable and Awake set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using Alrenix.StackJump.FX;
using Alrenix.StackJump.Level;
using Alrenix.StackJump.LevelManager;
using Alrenix.StackJump.Themes;
using Alrenix.StackJump.UI;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Alrenix.StackJump.Gameplay
{
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// One tier of the perfect streak: JumpCount is the number of landings spent in the tier,
        /// Score is added for each perfect landing in it, and Animation (which returns
        /// newAnimation) is the particle prefab spawned for it.
        /// </summary>
        [Serializable]
        public struct PerfectJumpSequence
        {
            public int JumpCount;
            public int Score;
            public GameObject oldAnimation;
            public GameObject newAnimation;

            public GameObject Animation => newAnimation;
        }

        /// <summary>
        /// Assigned in OnEnable, so the most recently enabled Player is the one other code reaches;
        /// Jump also reads its Animator through it.
        /// </summary>
        public static Player Instance;

        public GameObject[] eyes;
        public AnimationCurve eyeAnimationCurve;
        public AnimationCurve jumpAnimationCurve;

        public float collisionForce = 1500;
        public float eyeMaxAngle = 40;
        public float eyeTransitionTime = 1f;
        public float jumpTransitionTime = 1f;
        /// <summary>
        /// Seconds that a jump pressed in mid-air (runTimer) stays queued before
        /// ignoreImmediateJump drops it.
        /// </summary>
        public float jumpQueueTimeout = 0.2f;
        /// <summary>
        /// Height in world units that the jump coroutine lifts the player above its starting y.
        /// </summary>
        public float jumpDelta = 1.3f;

        /// <summary>
        /// Largest y angle difference, in degrees, between consecutive landings that still counts
        /// as perfect; StartGame overwrites it from GameManager.PerfectJumpPrecision.
        /// </summary>
        [NonSerialized]
        public float perfectLenience = 0.48f;

        /// <summary>
        /// False while not playing, dead or waiting on a revive; OnCollisionEnter then only
        /// re-enables jumping and skips all landing logic.
        /// </summary>
        [NonSerialized]
        public bool canUpdate;

        Rigidbody rb;
        Animator _animator;
        Collider c;
        IEnumerator changeEyeDirCoor;
        IEnumerator jumpCoor;
        /// <summary>
        /// Set by runTimer for a jump pressed in the air; a successful landing, an environment
        /// landing or the end of the jump coroutine consumes it and jumps again.
        /// </summary>
        bool immediateJump;
        CameraFollow cameraFollow;

        /// <summary>
        /// Cleared by Jump and set again by any collision; the jump coroutine waits on it before it
        /// finishes.
        /// </summary>
        private bool iCanJump = true;
        private WaitForSeconds jumpDelay = new WaitForSeconds(0.3f);

        /// <summary>
        /// Resting local x of each eye, captured in OnEnable; eye targets are offsets from these
        /// values rather than from the current position, so repeated turns do not drift.
        /// </summary>
        private float[] eyesPositions;

        private int perfectJumpStreakToVibrate = 11;

        Animator animator { get { return _animator == null ? (_animator = GetComponent<Animator>()) : _animator; } }
        /// <summary>
        /// 0 while grounded and the elapsed jump time while airborne; it starts at 0.01 so that any
        /// value above 0 means in the air.
        /// </summary>
        float jumpTimer;

        int lookDirection = 1; // -1 when direction is left , 1 is when direction is right, 0 when direction is centre

        /// <summary>
        /// Fire particle objects parented to the player; StartGame destroys them on the next run.
        /// </summary>
        List<GameObject> activeEffects;

        [NonSerialized]
        public int jumpCount;
        [NonSerialized]
        public int perfectJumpCount;
        [NonSerialized]
        public int currencyCount;

        /// <summary>
        /// Ordered streak tiers. Index 0 must exist because Awake reads it, and the last entry's
        /// Score is the one that triggers fever mode.
        /// </summary>
        public List<PerfectJumpSequence> PerfectJumpSequences;
        /// <summary>
        /// Platforms of the current perfect streak in landing order. The last entry detects a
        /// repeated landing on the same platform, and every entry flashes on each perfect landing.
        /// </summary>
        public List<Platform> Platforms;

        public GameObject PerfectJumpBonusText;
        public GameObject FeverModeEffect;

        /// <summary>
        /// The y euler angle of the last perfectly landed platform. The next landing is measured
        /// against it.
        /// </summary>
        private float PerfectLastJumpAngle;
        /// <summary>
        /// Landings counted inside the active tier; it is reset to 0 whenever the tier advances.
        /// </summary>
        private int PerfectJumpCounter;
        /// <summary>
        /// Index into PerfectJumpSequences of the tier in effect.
        /// </summary>
        private int PerfectJumpActiveSequence;

        /// <summary>
        /// Length of the whole streak including its first, unscored landing, which is why the UI
        /// and the vibration code use PerfectJumpTotal - 1.
        /// </summary>
        public int PerfectJumpTotal;

        private bool enableFeverMode;

        private GameObject feverModeObject;

        public bool IsWaitingBeforeRevive()
        {
            return waitingBeforeRevive;
        }
        
        public bool IsWaitingAfterRevive()
        {
            return waitingAfterRevive;
        }

        /// <summary>
        /// Resets per-run counters and the streak, unfreezes the rigidbody, fetches the camera
        /// follower, clears trails and destroys leftover fire effects. The eye turn is deferred by
        /// 0.2 s through Invoke, which finds the method by its name string.
        /// </summary>
        public void StartGame()
        {
            jumpCount = 0;
            perfectJumpCount = 0;
            currencyCount = 0;
            reviveUsed = false;
            PerfectJumpCounterUI.instance.Hide();
            PerfectJumpCounter = 0;
            PerfectJumpActiveSequence = 0;
            PerfectJumpTotal = 0;
            AudioController.ResetPitch("Perfect");
            canUpdate = true;
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            cameraFollow = Camera.main.GetComponent<CameraFollow>();
            Invoke("handleEyeOnStart", 0.2f);
            // Read here on every run, so the field's default only applies before the first
            // StartGame.
            perfectLenience = GameManager.instance.PerfectJumpPrecision;
            foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>()) 
            {
                trail.Clear();
            }
            foreach (GameObject go in activeEffects) 
            {
                // Entries may already be destroyed (for example along with their parent), so each
                // one is checked before Destroy.
                if(go)
                    Destroy(go);
            }
            activeEffects.Clear();
        }

        void handleEyeOnStart()
        {
            handleEyes(0);
        }

        /// <summary>
        /// Warms the pools by creating the particle object and both bonus-text objects far
        /// off-screen at 99999. The two InstantiatePoolAlternate calls fill both slots because
        /// lastID alternates 0 then 1, so later perfect jumps reuse these objects instead of
        /// instantiating.
        /// </summary>
        void Awake()
        {
            activeEffects = new List<GameObject>();
            var part = InstantiatePool(PerfectJumpSequences[0].Animation, new Vector3(99999, 99999, 99999), Quaternion.identity);
            part.GetComponent<PerfectJumpParticles>().PlayParticles(0);
            var bonusText = InstantiatePoolAlternate(PerfectJumpBonusText, new Vector3(99999, 99999, 99999), Quaternion.identity);
            bonusText.GetComponent<TextMesh>().text = "+" + 0;
            var bonusText2 = InstantiatePoolAlternate(PerfectJumpBonusText, new Vector3(99999, 99999, 99999), Quaternion.identity);
            bonusText2.GetComponent<TextMesh>().text = "+" + 0;
        }
        
        /// <summary>
        /// Caches components and records each eye's resting x; a null eye slot keeps 0. Platforms
        /// is recreated here, so re-enabling the player drops any streak list.
        /// </summary>
        public void OnEnable()
        {
            Instance = this;
            rb = GetComponent<Rigidbody>();
            c = GetComponent<Collider>();
            eyesPositions = new float[eyes.Length];
            for (int i = 0; i < eyes.Length; i++)
            {
                if(eyes[i] != null)
                    eyesPositions[i] = eyes[i].transform.localPosition.x;
            }

            Platforms = new List<Platform>();
        }

        /// <summary>
        /// Slides up to two eyes (eyes[0] and eyes[1]) from their current x to their rest x plus
        /// 0.06 opposite to lookDirection, shaped by eyeAnimationCurve over eyeTransitionTime.
        /// Unscaled time keeps it running while the game is frozen. Example: rest x 0.1 with
        /// lookDirection 1 gives a target of 0.04, with -1 it gives 0.16, and with 0 the eyes
        /// return to 0.1.
        /// </summary>
        IEnumerator changeEyeDirection()
        {
            if (eyes.Length == 0) yield break;

            float timer = 0f;
            GameObject eye1 = eyes[0];
            GameObject eye2 = null;
            if (eyes.Length > 1) { eye2 = eyes[1]; }


            Vector3 pos1 = Vector2.zero;
            float startPosition1 = 0f;
            float targetPosition1 = 0f;

            if (eye1 != null)
            {
                pos1 = eye1.transform.localPosition;
                startPosition1 = pos1.x;
                targetPosition1 = eyesPositions[0] + 0.06f * lookDirection * -1;
            }

            Vector3 pos2 = Vector2.zero;
            float startPosition2 = 0f;
            float targetPosition2 = 0f;

            if (eye2 != null)
            {
                pos2 = eye2.transform.localPosition;
                startPosition2 = pos2.x;
                targetPosition2 = eyesPositions[1] + 0.06f * lookDirection * -1;
            }

            while (timer < eyeTransitionTime)
            {
                var currentAnimationProgress = eyeAnimationCurve.Evaluate(timer / eyeTransitionTime);
                
                if (eye1 != null)
                {
                    pos1.x = Mathf.Lerp(startPosition1, targetPosition1, currentAnimationProgress);
                    eye1.transform.localPosition = pos1;
                }

                if (eye2 != null)
                {
                    pos2.x = Mathf.Lerp(startPosition2, targetPosition2, currentAnimationProgress);
                    eye2.transform.localPosition = pos2;
                }


                timer += Time.unscaledDeltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Judges every collision. When not playing it only re-enables jumping; environment hits
        /// are plain ground landings; anything else is a platform landing, scored as success or
        /// failure.
        /// </summary>
        void OnCollisionEnter(Collision col)
        {
            if (!canUpdate) 
            {
                iCanJump = true;
                return;
            }

            // A hit during the first half of the jump counts as a failure. With jumpTransitionTime
            // 1, a jumpTimer of 0.3 fails, 0.7 does not, and 0 means the player was already
            // grounded.
            var isTimerFail = jumpTimer > 0 && jumpTimer <= jumpTransitionTime * 0.5f;
            Debug.Log($"Landed with jumpTimer at {jumpTimer} / {jumpTransitionTime}");
            bool byFireball = false;
            if (col.transform.GetComponent<Platform>()
                && col.transform.GetComponent<Platform>().isFireball)
            {
                byFireball = true;
            }
            // Ground landing: resets jump state and fires any queued jump, with no scoring or
            // failure checks.
            if (col.transform.root.name.Contains("Environment")) //land on environment
            {
                AudioController.Play("CharacterLand");
                jumpTimer = 0;
                iCanJump = true;
                
                Debug.LogFormat("immediateJump {0}", immediateJump);
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                
                if (immediateJump)
                {
                    immediateJump = false;
                    Jump();
                }

                return;
            }

            bool isFailure = false;
            // The player must be more than 0.85 above the platform's pivot to count as on top.
            // Example: platform y 2.0 with player y 2.8 fails, while 2.9 passes this check.
            if (transform.position.y <= col.transform.position.y + 0.85f)
            {
                isFailure = true;
            }
            isFailure = isFailure || isTimerFail || byFireball;

            // Stops the lift coroutine so it no longer moves the body after the landing has been
            // judged.
            if (jumpCoor != null)
                StopCoroutine(jumpCoor);

            if (isFailure)
            {
                onCollisionFailure(col);
            }
            else
            {
                onCollisionSuccess(col);
            }

            // Parented to the player and kept in activeEffects so StartGame can destroy it.
            if (byFireball)
            {
                activeEffects.Add(Instantiate(
                    LevelManager.LevelManager.instance.levelSettings.fireParticles,
                    transform
                    ));
            }

            iCanJump = true;

            // A jump queued in mid-air fires right away, but only after a successful landing.
            if (!isFailure && immediateJump)
            {
                immediateJump = false;
                Jump();
            }
        }

        /// <summary>
        /// Handles both a refused and an unsuccessful revive: it marks the leveling run as dead and
        /// ends the game.
        /// </summary>
        private void ReviveUnsuccesful(object sender, GameEventArgs args)
        {
            if (LevelingManager.Instance)
                LevelingManager.Instance.IsStillAlive =false;
            Platforms.Clear();
            GameManager.instance.GameOver(true);
        }
        /// <summary>
        /// Restores play after an accepted revive. It clears the streak and fever, resets the
        /// camera, locks the rigidbody to vertical motion with gravity off, and returns to the
        /// spawn transform captured in Start. It then lifts the player onto the platform that
        /// killed it and snaps that platform into place. waitingAfterRevive blocks landing logic
        /// until ReviveAfterDelay runs.
        /// </summary>
        private void ReviveSuccesful(object sender, GameEventArgs args)
        {
            canUpdate = true;
            reviveUsed = true;
            PerfectJumpActiveSequence = 0;
            PerfectJumpCounter = 0;
            PerfectJumpTotal = 0;
            if (enableFeverMode)
            {
                DisableFeverMode();
            }

            AudioController.ResetPitch("Perfect");

            cameraFollow.ResetCameraRevive();

            rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            rb.useGravity = false;
            transform.position = startPosition;
            transform.rotation = startRotation;

            // Puts the player a full collider height above the platform's pivot. Example: pivot y
            // 3 with extents.y 0.25 gives y 3.5.
            if (deathContact.gameObject.GetComponent<Collider>() != null)
            {
                transform.position = new Vector3(
                    transform.position.x,
                    deathContact.transform.position.y + deathContact.gameObject.GetComponent<Collider>().bounds.extents.y * 2,
                    transform.position.z
                );
            }

            deathContact.gameObject.GetComponent<Platform>().MoveToFinalPosition();

            waitingAfterRevive = true;
            waitingBeforeRevive = false;

            // The eyes turn almost at once, and the wait before play resumes depends on whether a
            // countdown is shown.
            Invoke("ReviveAfterMiniDelay", 0.01f);
            if (Instance.ShouldShowCountDown())
            {
                Invoke("ReviveAfterDelay", GameManager.instance.reviveResetTime);
            }
            else
            {
                Invoke("ReviveAfterDelay", GameManager.instance.levelCompleteReviveTime);
            }

        }

        /// <summary>
        /// Returns false only when leveling is active and the death platform's index is at or past
        /// the level's stack count. Example: with 20 stacks, a death on idx 20 gives false and idx
        /// 19 gives true.
        /// </summary>
        public bool ShouldShowCountDown()
        {
            if (!LevelingManager.Instance || !LevelingManager.Instance.IsLevelingActive)
                return true;

            if (deathContact.gameObject.GetComponent<Platform>().idx >= LevelingManager.Instance.GetAmountOfStacks())
                return false;

            return true;
        }

        void ReviveAfterMiniDelay()
        {
            handleEyes(deathContact.gameObject.GetComponent<Platform>().idx);
        }

        /// <summary>
        /// Ends the post-revive wait and unfreezes the game. In leveling mode it then replays a
        /// landing on the death platform with no collision, which counts as a success but skips
        /// perfect scoring and the camera climb.
        /// </summary>
        void ReviveAfterDelay()
        {
            waitingAfterRevive = false;
            handleEyes(deathContact.gameObject.GetComponent<Platform>().idx);
            Platforms.Clear();
            GameManager.instance.SetFrozen(false);
            if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive)
                onCollisionSuccess(null, deathContact.gameObject.GetComponent<Platform>());
        }

        /// <summary>
        /// Ignored during the post-revive wait. The collision is stored for Death and the revive
        /// code. The first failure of an endless run with the revive unused freezes the game and
        /// runs Death(false), which does not end the game; every other failure runs Death(true),
        /// which does. disableForce is passed by perfect-mode misses.
        /// </summary>
        private void onCollisionFailure(Collision col, bool disableForce = false)
        {
            if (waitingAfterRevive)
                return;
            
            this.disableForce = disableForce;
            deathContact = col;

            if (!reviveUsed && GameManager.instance.isEndless())
            {
                waitingBeforeRevive = true;
                canUpdate = false;
                GameManager.instance.SetFrozen(true);
                Death(false);
            }
            else
            {
                Death(true);
            }
        }

        /// <summary>
        /// Releases all rigidbody constraints and turns gravity on so physics knocks the body away.
        /// It also clears the streak and fever state. Platforms is cleared only on a final death,
        /// and the revive path leaves it as is.
        /// </summary>
        private void Death(bool reset)
        {
            Debug.LogFormat("<color=red> {0}</color>", "CONTACT");
            canUpdate = false;

            if (reset)
            {
                if (LevelingManager.Instance)
                    LevelingManager.Instance.IsStillAlive = false;
                
                GameManager.instance.GameOver(false);
            }
            else
            {
                VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Heavy);
                Camera.main.GetComponent<CameraFollow>().moveOutRevive(ChunksManager.instance.calculateContainerBoundsEndless());
            }

            if (rb != null)
            {
                rb.constraints = RigidbodyConstraints.None;
                rb.useGravity = true;
            }

            Platform platform = deathContact.gameObject.GetComponent<Platform>();
            if (platform && !disableForce)
            {
                float direction = platform.GetDirection();
                if (rb != null)
                {
                    // The sign of GetDirection picks the side, and the force is collisionForce
                    // times that value, applied at the first contact point.
                    rb.AddForceAtPosition(Vector3.left * collisionForce * direction, deathContact.contacts[0].point);
                }
            }
            else
            {
                if (rb != null)
                {
                    // Used when the collider has no Platform or when disableForce is set; a fixed
                    // push of 300 forward.
                    rb.AddForceAtPosition(Vector3.forward * 300, deathContact.contacts[0].point);
                }
            }

            PerfectJumpCounterUI.instance.Hide();
            PerfectJumpCounter = 0;
            PerfectJumpActiveSequence = 0;
            PerfectJumpTotal = 0;
            if (enableFeverMode)
            {
                DisableFeverMode();
            }
            AudioController.ResetPitch("Perfect");
            if (reset)
            {
                Platforms.Clear();
            }

            AudioController.Play("CharacterDeath");
            AudioController.Play(ThemeBuilder.ThemeString("theme{X}Death"));
        }

        /// <summary>
        /// With col null (the revive replay) the platform must be passed in. Records the platform's
        /// current x as targetX, optionally scores the perfect streak, stops the body, notifies the
        /// platform and turns the eyes toward the next platform.
        /// </summary>
        private void onCollisionSuccess(Collision col, Platform platform = null)
        {
            if (waitingAfterRevive)
                return;

            if (platform == null)
                platform = col.gameObject.GetComponent<Platform>();

            platform.targetX = platform.transform.position.x;

            // && binds tighter than ||, so this reads as Normal, or PerfectJumps once the game has
            // started.
            if (GameManager.instance.gameMode == LevelSettings.GameMode.Normal ||
                GameManager.instance.gameMode == LevelSettings.GameMode.PerfectJumps &&
                GameManager.instance.gameStarted)
            {
                if (col != null)
                {
                    perfectJump = HandlePerfectJump(platform);
                }
                else
                {
                    perfectJump = false;
                }

                // In PerfectJumps mode any non-perfect landing is a failure, with the sideways
                // push disabled.
                if (!perfectJump && GameManager.instance.gameMode == LevelSettings.GameMode.PerfectJumps)
                {
                    onCollisionFailure(col, true);
                    return;
                }
            }

            Debug.LogFormat("<color=green> {0}</color>", "NO CONTACT");
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            // With jumpTimer at 0, jumpRotate stops at once.
            jumpTimer = 0; //cancel jumptimer so there are no more onCollisionEnter checks


            // The argument tells the platform whether a real collision caused the call.
            if (platform && GameManager.instance.stopOnCollision)
            {
                platform.onPlayerJumped(col != null);
                HandleJumpVibration();
            }


            // The eyes look toward the next platform's direction, or straight ahead on the last
            // one.
            if (!ChunksManager.instance.isLastPlatform(platform.idx))
            {
                handleEyes(platform.idx);
            }
            else
            {
                handleEyes(-1); //look straight
            }

            // The camera climbs only on real landings, not on the revive replay.
            if (col != null)
                cameraFollow.goUp();
            
            AudioController.Play("CharacterLand");
        }

        /// <summary>
        /// Vibration strength follows the streak length, PerfectJumpTotal - 1. Example: a Total of
        /// 1 gives 0 and a light buzz, 5 gives 4 and a medium one, and 12 gives 11 and a heavy one.
        /// </summary>
        private void HandleJumpVibration()
        {
            if (!GameManager.instance.gameStarted)
                return;
            
            if (perfectJump)
            {
                int perfectStreak = PerfectJumpTotal - 1;
                if (perfectStreak >= perfectJumpStreakToVibrate)
                    VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Heavy);
                else if(perfectStreak > 0)
                    VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Medium);
                else 
                    VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Light);
            }
            else 
            {
                VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Light);
            }
        }

        /// <summary>
        /// Returns true when the landing extends the perfect streak. It returns false for a miss
        /// and for landing on the same platform again.
        /// </summary>
        private bool HandlePerfectJump(Platform platform)
        {
            bool isPerfect = false;

            // Landing again on the streak's latest platform neither scores nor breaks the streak.
            if (Platforms.Count > 0 && platform == Platforms[Platforms.Count - 1])
            {
                return false;
            }

            // Target is the platform's local y rotation in degrees; a landing is perfect when it
            // is close to the previous perfect one.
            float perfectJumpGoal = platform.transform.localEulerAngles.y;

            // Both branches yield the same absolute difference. Example: last 30 and goal 30.3
            // give 0.3, which is below the default lenience of 0.48.
            float delta = Mathf.Abs(
                platform.GetDirection() >= 0 ?
                    PerfectLastJumpAngle - perfectJumpGoal :
                    perfectJumpGoal - PerfectLastJumpAngle
                );

            // With no streak in progress, a landing always starts one and sets the reference
            // angle, but it scores nothing.
            bool firstJump = PerfectJumpActiveSequence == 0 && PerfectJumpCounter == 0;

            // A miss resets the streak but becomes the first landing of a new one. Because
            // isPerfect stays false, the landing reports not perfect.
            if (!firstJump && delta >= perfectLenience)
            {
                //reset
                PerfectJumpCounterUI.instance.Hide();
                PerfectJumpCounter = 0;
                PerfectJumpActiveSequence = 0;
                PerfectJumpTotal = 0;
                Platforms.Clear();
                firstJump = true;
                isPerfect = false;
                AudioController.ResetPitch("Perfect");
            }
            else
            {
                isPerfect = true;
            }

            if (firstJump || delta < perfectLenience)
            {
                // Records the tier before any advance below, so the particles play for the tier
                // this landing belonged to.
                int _activeSeqCounter = PerfectJumpActiveSequence;
                PerfectJumpCounter++;

                //increment totals
                PerfectJumpTotal++;
                PerfectLastJumpAngle = perfectJumpGoal;

                // activeSeq is a struct copy taken before the advance, so this landing's Score
                // comes from the pre-advance tier.
                var activeSeq = PerfectJumpSequences[PerfectJumpActiveSequence];

                //checkout golden mode
                if (PerfectJumpCounter > activeSeq.JumpCount ||
                    (PerfectJumpCounter >= activeSeq.JumpCount && PerfectJumpActiveSequence > 0))
                {
                    if (PerfectJumpActiveSequence < PerfectJumpSequences.Count - 1)
                        PerfectJumpActiveSequence++;
                    PerfectJumpCounter = 0;
                }

                // Fever starts when the landing scored with the last tier's Score. Because scores
                // are compared, any earlier tier with an equal score also starts fever.
                if (activeSeq.Score == PerfectJumpSequences[PerfectJumpSequences.Count - 1].Score && !enableFeverMode)
                {
                    EnableFeverMode();
                }

                Platforms.Add(platform);

                if (!firstJump)
                {
                    // The cheer plays once, on the fifth scored landing (Total 6), and not on the
                    // landings after it.
                    if (PerfectJumpTotal - 1 == 5) //combo of 5 or more
                    {
                        AudioController.Play(ThemeBuilder.ThemeString("theme{X}Cheer"));
                    }

                    PerfectJumpCounterUI.instance.Show(PerfectJumpTotal - 1);

                    // The score event goes out only in endless mode, while ChunksManager's Score
                    // always grows.
                    if (GameManager.instance.isEndless())
                    {
                        GameEventManager.Instance.Notify("OnScoreIncrease", new GameEventArgs(activeSeq.Score));
                    }

                    ChunksManager.instance.Score += activeSeq.Score;

                    if (activeSeq.Animation != null)
                    {
                        var part = InstantiatePool(activeSeq.Animation, new Vector3(0, platform.transform.position.y + 0.5f, transform.position.z -0.65f), Quaternion.identity);
                        part.GetComponent<PerfectJumpParticles>().PlayParticles(_activeSeqCounter);

                        if (GameManager.instance.gameMode != LevelSettings.GameMode.PerfectJumps)
                        {
                            var bonusText = InstantiatePoolAlternate(PerfectJumpBonusText, new Vector3(0, platform.transform.position.y + 0.5f, transform.position.z - 0.65f), Quaternion.identity);
                            // The bonus text adds the leveling manager's PerfectJumpScore when one
                            // exists.
                            bonusText.GetComponent<TextMesh>().text = "+" + (activeSeq.Score + (LevelingManager.Instance ? LevelingManager.Instance.PerfectJumpScore : 0));
                        }
                    }

                    perfectJumpCount++;
                    GameEventManager.Instance.Notify("OnPerfectJump", new GameEventArgs(1));

                    AudioController.Play("Perfect");

                    foreach (Platform _platform in Platforms)
                    {
                        _platform.Flash();
                    }
                }
            }

            // A miss ends fever mode, since the same-platform case has already returned.
            if (!isPerfect && enableFeverMode)
            {
                DisableFeverMode();
            }

            return isPerfect;
        }

        /// <summary>
        /// Does nothing unless GameManager allows fever. Otherwise it replaces any existing effect
        /// with a new one centred on the player.
        /// </summary>
        private void EnableFeverMode()
        {
            if (!GameManager.instance.enableFeverMode)
                return;


            if (feverModeObject != null)
            {
                Destroy(feverModeObject);
            }

            feverModeObject = Instantiate(FeverModeEffect, transform);
            feverModeObject.transform.localPosition = Vector3.zero;

            enableFeverMode = true;
        }

        public void DisableFeverMode()
        {
            enableFeverMode = false;
            if (feverModeObject != null)
            {
                Destroy(feverModeObject);
            }
        }

        /// <summary>
        /// A single particle object shared through a static field. The first call creates it, later
        /// calls move and reactivate it, and CancelInvoke restarts a 3 s timer that hides it again.
        /// </summary>
        private static GameObject poolInstance;

        GameObject InstantiatePool(GameObject prefab, Vector3 pos, Quaternion rot)
        {

            if (poolInstance == null)
            {
                return poolInstance = Instantiate(prefab, pos, rot);
            }
            else

            {
                poolInstance.transform.position = pos;
                poolInstance.transform.rotation = rot;
                poolInstance.SetActive(true);
                CancelInvoke("DisablePoolOverTime");
                Invoke("DisablePoolOverTime", 3f);
                return poolInstance;
            }
        }

        void DisablePoolOverTime()
        {
            poolInstance.SetActive(false);
        }

        private static GameObject poolInstance1;
        private static GameObject poolInstance2;

        int lastID = -1;
        /// <summary>
        /// lastID flips on every call (0, 1, 0, ...), so consecutive bonus texts use different
        /// objects and one can finish its animation while the next one plays. Reuse rewinds and
        /// restarts the object's DOTween animations and hides it 1.5 s later.
        /// </summary>
        GameObject InstantiatePoolAlternate(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (lastID == 0) { lastID = 1; }
            else { lastID = 0; }

            if (lastID == 0)
            {
                if (poolInstance1 == null)
                {
                    return poolInstance1 = Instantiate(prefab, pos, rot);
                }
                else

                {
                    DOTween.Rewind(poolInstance1);
                    poolInstance1.transform.position = pos;
                    poolInstance1.transform.rotation = rot;
                    poolInstance1.SetActive(true);

                    foreach (DOTweenAnimation animation in poolInstance1.GetComponents<DOTweenAnimation>())
                    {
                        animation.DORestart();
                    }

                    CancelInvoke("DisablePool1OverTime");
                    Invoke("DisablePool1OverTime", 1.5f);
                    return poolInstance1;
                }
            }
            else
            {
                if (poolInstance2 == null)
                {
                    return poolInstance2 = Instantiate(prefab, pos, rot);
                }
                else

                {
                    DOTween.Rewind(poolInstance2);
                    poolInstance2.transform.position = pos;
                    poolInstance2.transform.rotation = rot;
                    poolInstance2.SetActive(true);
                    foreach (DOTweenAnimation animation in poolInstance2.GetComponents<DOTweenAnimation>())
                    {
                        animation.DORestart();
                    }
                    CancelInvoke("DisablePool2OverTime");
                    Invoke("DisablePool2OverTime", 1.5f);
                    return poolInstance2;
                }
            }
        }

        void DisablePool1OverTime()
        {
            poolInstance1.SetActive(false);
        }

        void DisablePool2OverTime()
        {
            poolInstance2.SetActive(false);
        }

        /// <summary>
        /// idx -1 means look straight; otherwise the direction comes from ChunksManager for
        /// platform idx, and reverse flips it. The running eye coroutine is stopped first so two
        /// tweens never fight over the eyes.
        /// </summary>
        void handleEyes(int idx, bool reverse = false)
        {
            if (idx == -1)
            {
                lookDirection = 0;
            }
            else
            {
                lookDirection = ChunksManager.instance.getPlatformDirection(idx);
            }

            if (reverse)
                lookDirection *= -1;


            if (changeEyeDirCoor != null)
                StopCoroutine(changeEyeDirCoor);
            changeEyeDirCoor = changeEyeDirection();
            StartCoroutine(changeEyeDirCoor);
        }

        /// <summary>
        /// Stops landing logic and drops the streak list.
        /// </summary>
        public void DisablePlayer()
        {
            canUpdate = false;
            Platforms.Clear();
        }

        public void forbidJumping()
        {
            iCanJump = false;
        }

        public bool canJump()
        {
            return iCanJump;
        }

        /// <summary>
        /// Ignored while a revive choice is pending. It clears iCanJump until the next collision,
        /// restarts the Jump animation and the lift coroutine, and counts the jump.
        /// </summary>
        public void Jump()
        {
            if (waitingBeforeRevive)
                return;
            
            forbidJumping();
            float speed = 1.0f;
            Player.Instance.GetComponent<Animator>().speed = speed;
            animator.Play("Jump", -1, 0);
            if (jumpCoor != null)
                StopCoroutine(jumpCoor);
            jumpCoor = jump(speed);
            StartCoroutine(jumpCoor);
            AudioController.Play("CharacterJump");
            AudioController.Play("Jump");
            jumpCount++;
            GameEventManager.Instance.Notify("OnJump", new GameEventArgs(1));
        }

        /// <summary>
        /// Moves the body from its start y toward start + jumpDelta, following jumpAnimationCurve,
        /// so the curve's shape sets the arc. Each fixed step adds fixedDeltaTime * speed:
        /// jumpTransitionTime 1 with a fixedDeltaTime of 0.02 takes 50 steps. It then snaps back to
        /// the start y, waits for a collision to allow jumping, stops the body and fires any queued
        /// jump.
        /// </summary>
        IEnumerator jump(float speed = 1f)
        {
            // A value just above 0 marks the player airborne from the first frame for
            // OnCollisionEnter and jumpRotate.
            jumpTimer = 0.01f; //timer to count from a jump
            if (enableFeverMode)
            {
                StartCoroutine(jumpRotate());
            }

            float timer = 0f;
            var pos = rb.transform.position;

            float startPosition = pos.y;
            float targetPosition = startPosition + jumpDelta;

            while (timer < jumpTransitionTime)
            {
                var currentAnimationProgress = jumpAnimationCurve.Evaluate(timer / jumpTransitionTime);

                pos.y = Mathf.Lerp(startPosition, targetPosition, currentAnimationProgress);

                rb.MovePosition(pos);
                // Both the rigidbody and the transform are set, so the position is visible right
                // away and not only after the physics step.
                transform.position = pos;

                    timer += Time.fixedDeltaTime * speed;

                    jumpTimer = timer;

                    yield return new WaitForFixedUpdate();

            }

            var vec = rb.position;
            vec.y = startPosition;
            rb.MovePosition(vec);
            transform.position = vec;

            yield return new WaitUntil(() => iCanJump);

            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            if (immediateJump)
            {
                immediateJump = false;
                Jump();
            }
        }

        /// <summary>
        /// Spins one full turn over 90% of the jump time. It stops early once a landing resets
        /// jumpTimer to 0, and it always restores the starting rotation.
        /// </summary>
        IEnumerator jumpRotate()
        {   
            Quaternion startRot = transform.rotation;
            float timer = 0;
            float jumpTime = jumpTransitionTime * 0.9f;
            while (timer < jumpTime && jumpTimer > 0) //stop on failure
            {
                transform.Rotate(Vector3.up, Time.deltaTime * 360 / jumpTime);
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            transform.rotation = startRot; //return to start
            yield return null;
        }

        public void RunFinished()
        {
            animator.Play("Celebration", -1, 0);
        }

        public void ResetAnimation()
        {
            animator.Play("Idle", -1, 0);
        }

        void ignoreImmediateJump()
        {
            immediateJump = false;
            Debug.Log("cancel jump immediate");
        }

        /// <summary>
        /// Queues a mid-air jump, which expires after jumpQueueTimeout unless a landing consumes it
        /// first.
        /// </summary>
        public void runTimer()
        {
            immediateJump = true;
            Debug.Log("jump while in air");
            Invoke("ignoreImmediateJump", jumpQueueTimeout);
        }

        bool disableForce;
        /// <summary>
        /// The collision that killed the player; Death, ShouldShowCountDown and the revive methods
        /// read its platform.
        /// </summary>
        Collision deathContact;
        bool reviveUsed;
        bool waitingAfterRevive;
        bool waitingBeforeRevive = false;
        /// <summary>
        /// Spawn transform captured in Start; the revive path resets to it before lifting the
        /// player onto the death platform.
        /// </summary>
        Vector3 startPosition;
        Quaternion startRotation;
        /// <summary>
        /// Result of the latest perfect check, read by HandleJumpVibration.
        /// </summary>
        bool perfectJump;

        /// <summary>
        /// Refused and unsuccessful revives share one handler. The spawn transform is captured here
        /// for later revives.
        /// </summary>
        void Start()
        {
            GameEventManager.Instance.Subscribe("OnReviveAccepted", ReviveSuccesful);
            GameEventManager.Instance.Subscribe("OnReviveUnsuccessful", ReviveUnsuccesful);
            GameEventManager.Instance.Subscribe("OnReviveRefused", ReviveUnsuccesful);
            startPosition = transform.position;
            startRotation = transform.rotation;
        }

        /// <summary>
        /// Without these unsubscribes, revive events would call handlers on a destroyed Player.
        /// </summary>
        void OnDestroy()
        {
            GameEventManager.Instance.Unsubscribe("OnReviveAccepted", ReviveSuccesful);
            GameEventManager.Instance.Unsubscribe("OnReviveUnsuccessful", ReviveUnsuccesful);
            GameEventManager.Instance.Unsubscribe("OnReviveRefused", ReviveUnsuccesful);
        }
    }
}
