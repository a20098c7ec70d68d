/*
 * Poses a blocky player model by hand each frame. An Init method loads the skin and armor
 * textures, chooses which part renderers show and builds the clip table, then sets inited so
 * Update starts running. Each frame Update maps PlayerState to a clip type through
 * UpdateAnimationState and advances the clip clock. When a clip ends, Update raises
 * OnAnimationFinished and picks the next clip of the current type, then sets the limbs, root and
 * optional camera from that clip's curves or from rest values. On network mirrors the head and
 * bow-arm curves are skipped, so SynHeadRotation and SynRArmRotation can aim those parts instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObveVo
{
    public partial class REPlayerRenderer : Photon.MonoBehaviour
    {
        private int index = 0;
        /// <summary>
        /// Player Skin
        /// </summary>
        public Texture2D m_Texture;
        public string m_SkinName = "";
        public Transform PlayerObj;
        public Transform CameraObj;
        /// <summary>
        /// Rest values that Init fills in; Update uses camDefaultPos when a clip has no camera
        /// position curve.
        /// </summary>
        private Vector3 camDefaultPos;
        private Vector3 camDefaultRot;
        /// <summary>
        /// Resting right-arm position used when a clip has no right-arm position curve; this is the
        /// only value that differs between Init and Init_FixAdOverlap.
        /// </summary>
        private Vector3 rArmDefaultPos;
        public Transform HeadObj;
        public Transform BodyObj;
        public Transform LLegObj;
        public Transform RLegObj;
        public Transform LArmObj;
        public Transform RArmObj;
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Color> colors = new List<Color>();
        List<int> indices = new List<int>();
        private float scaleFactor = 1;

        /// <summary>
        /// Player Armor
        /// </summary>
        public Texture2D m_ArmorTexture;
        public string m_ArmorName = "";
        public Transform ArmorHeadObj;
        public Transform ArmorBodyObj;
        public Transform ArmorLLegObj;
        public Transform ArmorRLegObj;
        public Transform ArmorLArmObj;
        public Transform ArmorRArmObj;
        public Transform ArmorLBootObj;
        public Transform ArmorRBootObj;

        public delegate void AnimationEventHandler(AnimatorType type);

        public event AnimationEventHandler OnAnimationFinished;

        public void GenAnimationFinishedEvent(AnimatorType type)
        {
            // An event with no subscribers is null, so the check keeps a clip end from throwing
            // when nothing listens.
            if (OnAnimationFinished != null)
            {
                OnAnimationFinished(type);
            }
        }


        private REAnimator idleAnimator;
        private REAnimator[] idleAttackAnimator;
        private REAnimator[] idleAttack_BowAnimator;
        private REAnimator[] walkAnimator; // 走动动作集
        private REAnimator[] walkAttackAnimator; // 走动打击动作集
        private REAnimator[] walkAttack_BowAnimator; // 走动拉弓动作集
        private REAnimator[] eatAnimator; // 站着吃东西动作集
        private REAnimator[] walkEatAnimator; // 走路吃东西动作集
        private REAnimator[] deadAnimator;
        // 特殊动作-跳舞
        private REAnimator special_DanceAnimator;
        // 特殊动作-坐下
        private REAnimator special_SitDownAnimator;
        // 特殊动作-蹲下
        private REAnimator special_CrouchAnimator;
        // 特殊动作-高举双手
        private REAnimator special_HandsUpAnimator;
        // 特殊动作-开心
        private REAnimator special_HappyAnimator;
        // 特殊动作-拥抱
        private REAnimator special_HugAnimator;
        /// <summary>
        /// Clip type asked for by the current state; Update swaps curAnimator to a clip of this
        /// type whenever the clock reaches the end of the playing clip.
        /// </summary>
        private AnimatorType curAnimatorType;
        private REAnimator curAnimator;

        /// <summary>
        /// Seconds into curAnimator. Reaching curAnimator.time means the clip is over, which is why
        /// UpdateAnimationState jumps it there to force a switch.
        /// </summary>
        private float animCurTime = 0;

        public void SynRArmRotation(Quaternion newRot)
        {
            if (curAnimator == null) return;
            // Writes only while the playing clip skips its right-arm curve; otherwise Update would
            // overwrite the angle on the next frame. eulerAngles.x comes back in 0..360, so a
            // pitch of 30 gives an arm angle of 60, and a pitch of -20 reads as 340 and gives
            // -250, the same angle as 110.
            if (curAnimator.ignoredCurve[5])
                RArmObj.localEulerAngles = new Vector3(-newRot.eulerAngles.x + 90, 0, 0);
        }

        public void SynHeadRotation(Quaternion newRot)
        {
            if (curAnimator == null) return;
            // Same rule for the head, with no offset: a pitch read as 340 gives -340, which is the
            // same angle as 20.
            if (curAnimator.ignoredCurve[0])
                HeadObj.localEulerAngles = new Vector3(-newRot.eulerAngles.x, 0, 0);
        }

        public void Init()
        {
            PlayerObj = transform;
            camDefaultPos = new Vector3(0.0f, 0.64f, 0.34f);
            camDefaultRot = new Vector3(0, 0, 0);
            rArmDefaultPos = new Vector3(-0.5f, 1.5f, 0);
        }

        public void Init_FixAdOverlap()
        {
            PlayerObj = transform;
            camDefaultPos = new Vector3(0.0f, 0.64f, 0.34f);
            camDefaultRot = new Vector3(0, 0, 0);
            rArmDefaultPos = new Vector3(-1f, 2f, -0.5f);
        }

        /// <summary>
        /// Update does nothing until an InitXxxPlayer method has built the clips, because until
        /// then curAnimator is null.
        /// </summary>
        bool inited = false;

        void Awake()
        {
        }

        /// <summary>
        /// NewClip reads this flag, so it must be set before BuildClips. The store and skin-editor
        /// inits leave it at its current value.
        /// </summary>
        private bool isMirror = false;
        /// <summary>
        /// Last state passed to UpdateAnimationState, so an unchanged state costs no remapping each
        /// frame.
        /// </summary>
        private REPlayerState preState = REPlayerState.Idle;
        private REPlayerState curState = REPlayerState.Idle;
        void Update()
        {
            if (!inited) return;
            UpdateAnimationState(curState);

            // When the clock reaches the end, this frame restarts the clock at 0 and picks a new
            // clip without advancing time. Every type loops this way, including DEAD and the
            // single special clips.
            if (animCurTime >= curAnimator.time)
            {
                animCurTime = 0;
                switch (curAnimatorType)
                {
                    case AnimatorType.IDLE:
                        curAnimator = idleAnimator;
                        break;
                    case AnimatorType.IDLE_ATTACK:
                        // The int overload of Random.Range excludes its upper bound, so each clip
                        // set must hold at least one clip.
                        curAnimator = idleAttackAnimator[UnityEngine.Random.Range(0, idleAttackAnimator.Length)];
                        break;
                    case AnimatorType.IDLE_ATTACK_BOW:
                        curAnimator = idleAttack_BowAnimator[UnityEngine.Random.Range(0, idleAttack_BowAnimator.Length)];
                        break;
                    case AnimatorType.WALK:
                        // Range(0, 10) gives 0..9, so 8 times in 10 the first walk clip plays;
                        // otherwise any clip is drawn, the first included. With 3 walk clips, the
                        // first plays about 87% of the time (0.8 + 0.2/3).
                        curAnimator = walkAnimator[UnityEngine.Random.Range(0, 10) < 8 ? 0 : UnityEngine.Random.Range(0, walkAnimator.Length)];
                        break;
                    case AnimatorType.WALK_ATTACK:
                        curAnimator = walkAttackAnimator[UnityEngine.Random.Range(0, walkAttackAnimator.Length)];
                        break;
                    case AnimatorType.WALK_ATTACK_BOW:
                        curAnimator = walkAttack_BowAnimator[UnityEngine.Random.Range(0, walkAttack_BowAnimator.Length)];
                        break;
                    case AnimatorType.EAT:
                        curAnimator = eatAnimator[UnityEngine.Random.Range(0, eatAnimator.Length)];
                        break;
                    case AnimatorType.WALK_EAT:
                        curAnimator = walkEatAnimator[UnityEngine.Random.Range(0, walkEatAnimator.Length)];
                        break;
                    case AnimatorType.DEAD:
                        curAnimator = deadAnimator[UnityEngine.Random.Range(0, deadAnimator.Length)];
                        break;
                    case AnimatorType.SPECIAL_DANCE:
                        curAnimator = special_DanceAnimator;
                        break;
                    case AnimatorType.SPECIAL_SITDOWN:
                        curAnimator = special_SitDownAnimator;
                        break;
                    case AnimatorType.SPECIAL_CROUCH:
                        curAnimator = special_CrouchAnimator;
                        break;
                    case AnimatorType.SPECIAL_HANDSUP:
                        curAnimator = special_HandsUpAnimator;
                        break;
                    case AnimatorType.SPECIAL_HAPPY:
                        curAnimator = special_HappyAnimator;
                        break;
                    case AnimatorType.SPECIAL_HUG:
                        curAnimator = special_HugAnimator;
                        break;
                    default:
                        curAnimator = idleAnimator;
                        break;
                }

            }
            else
            {
                animCurTime += Time.deltaTime;

                // The finished event fires on the frame the clock crosses the end. For example, a
                // 2 s idle clip at 60 fps fires after about 120 frames, and the pose for that
                // frame is evaluated at or past the end.
                if (animCurTime >= curAnimator.time)
                {
                    GenAnimationFinishedEvent(curAnimator.type);

                    if (curAnimator.type == AnimatorType.IDLE_ATTACK_BOW || curAnimator.type == AnimatorType.WALK_ATTACK_BOW)
                    {
                        if (isMirror)
                        {
                            // SendMessage with DontRequireReceiver raises no error when no
                            // component handles CreateArrowMirror. Only mirrors fire it, once per
                            // bow clip.
                            gameObject.SendMessage("CreateArrowMirror", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            // A skipped head curve leaves the angle set by SynHeadRotation. A missing curve resets
            // the part to zero rotation.
            if (!curAnimator.ignoredCurve[0])
                HeadObj.localEulerAngles = curAnimator.curve[0] != null ? curAnimator.curve[0].Evaluate(animCurTime) : Vector3.zero;
            BodyObj.localEulerAngles = curAnimator.curve[1] != null ? curAnimator.curve[1].Evaluate(animCurTime) : Vector3.zero;
            LLegObj.localEulerAngles = curAnimator.curve[2] != null ? curAnimator.curve[2].Evaluate(animCurTime) : Vector3.zero;
            RLegObj.localEulerAngles = curAnimator.curve[3] != null ? curAnimator.curve[3].Evaluate(animCurTime) : Vector3.zero;
            LArmObj.localEulerAngles = curAnimator.curve[4] != null ? curAnimator.curve[4].Evaluate(animCurTime) : Vector3.zero;

            if (!curAnimator.ignoredCurve[5])
                RArmObj.localEulerAngles = curAnimator.curve[5] != null ? curAnimator.curve[5].Evaluate(animCurTime) : Vector3.zero;

            PlayerObj.localEulerAngles = curAnimator.curve[6] != null ? curAnimator.curve[6].Evaluate(animCurTime) : Vector3.zero;
            // Unlike the other parts, the camera rotation keeps its last value when the clip has
            // no rotation curve, while its position falls back to camDefaultPos.
            if (CameraObj != null && curAnimator.curve[7] != null)
                CameraObj.localEulerAngles = curAnimator.curve[7].Evaluate(animCurTime);

            RArmObj.localPosition = curAnimator.pCurve[5] != null ? curAnimator.pCurve[5].Evaluate(animCurTime) : rArmDefaultPos;
            PlayerObj.localPosition = curAnimator.pCurve[6] != null ? curAnimator.pCurve[6].Evaluate(animCurTime) : Vector3.zero;
            if (CameraObj != null)
                CameraObj.localPosition = curAnimator.pCurve[7] != null ? curAnimator.pCurve[7].Evaluate(animCurTime) : camDefaultPos;
        }

        /// <summary>
        /// Current state of the character; Update turns it into the clip type it plays.
        /// </summary>
        public REPlayerState PlayerState
        {
            get { return curState; }
            set { curState = value; }
        }

        /// <summary>
        /// Maps a new state to its clip type and ends the playing clip at once, so Update starts a
        /// clip of the new type on this frame; the cut clip raises no finished event.
        /// </summary>
        public void UpdateAnimationState(REPlayerState state)
        {
            // Two states that map to the same type do not restart the clip. For example, Idle and
            // any state not listed both map to IDLE.
            if (state == preState) return;
            preState = state;
            AnimatorType type;
            switch (state)
            {
                case REPlayerState.Walk: type = AnimatorType.WALK; break;
                case REPlayerState.IdleAttack: type = AnimatorType.IDLE_ATTACK; break;
                case REPlayerState.WalkAttack: type = AnimatorType.WALK_ATTACK; break;
                case REPlayerState.IdleAttack_Bow: type = AnimatorType.IDLE_ATTACK_BOW; break;
                case REPlayerState.WalkAttack_Bow: type = AnimatorType.WALK_ATTACK_BOW; break;
                case REPlayerState.Eat: type = AnimatorType.EAT; break;
                case REPlayerState.WalkEat: type = AnimatorType.WALK_EAT; break;
                case REPlayerState.Dead: type = AnimatorType.DEAD; break;
                case REPlayerState.Special_Dance: type = AnimatorType.SPECIAL_DANCE; break;
                case REPlayerState.Special_SitDown: type = AnimatorType.SPECIAL_SITDOWN; break;
                case REPlayerState.Special_Crouch: type = AnimatorType.SPECIAL_CROUCH; break;
                case REPlayerState.Special_HandsUp: type = AnimatorType.SPECIAL_HANDSUP; break;
                case REPlayerState.Special_Happy: type = AnimatorType.SPECIAL_HAPPY; break;
                case REPlayerState.Special_Hug: type = AnimatorType.SPECIAL_HUG; break;
                default: type = AnimatorType.IDLE; break;
            }
            if (type == curAnimatorType) return;
            curAnimatorType = type;
            // Needs curAnimator to be set, which BuildClips does. Setting the clock to the clip
            // end sends Update straight into the switch branch, so the cut clip takes the else
            // branch no more.
            animCurTime = curAnimator.time;
        }

        /// <summary>
        /// The local player. In first person the camera is the head, so only the right arm shows,
        /// and only while the hand is empty (the held item stands in for it otherwise).
        /// </summary>
        public void InitLocalPlayer(string skin, string armor, bool firstPerson, bool noWeapon)
        {
            Init();
            isMirror = false;
            InitSkinAndArmor(skin, armor, true);
            // With firstPerson and a weapon, both flags are false and no body renderer shows. With
            // firstPerson and no weapon, only the right arm and its armor show.
            ShowParts(!firstPerson, !firstPerson || noWeapon);
            BuildClips();
            inited = true;
        }

        /// <summary>
        /// Another player's mirror: head and bow arm follow the aim received over the network, and
        /// the end of a bow clip fires the mirror arrow. An empty skin (a custom skin still on its
        /// way) keeps the texture it has.
        /// </summary>
        public void InitNetworkPlayer(string skin, string armor)
        {
            Init();
            isMirror = true;
            InitSkinAndArmor(skin, armor, false);
            ShowParts(true, true);
            BuildClips();
            inited = true;
        }

        /// <summary>
        /// The showcase character of the shop and the bag, with the resting arm kept clear of the
        /// ad banner.
        /// </summary>
        public void InitStorePlayer(string skin, string armor)
        {
            // isMirror is not touched here, so a fresh component keeps the default of false.
            Init_FixAdOverlap();
            InitSkinAndArmor(skin, armor, false);
            ShowParts(true, true);
            BuildClips();
            inited = true;
        }

        /// <summary>
        /// The skin editor's character wears the texture being edited (SkinManager's), which a new
        /// skin has before it has a name.
        /// </summary>
        public void InitSkinEditorPlayer(string skin, string armor)
        {
            Init();
            InitSkinAndArmor(skin, armor, false);
            // Overrides any texture that InitSkinAndArmor set, while m_SkinName keeps the name
            // that was passed in.
            m_Texture = SkinManager.mInstance.editingTex;
            ChangeSkinByTexture(m_Texture);
            ShowParts(true, true);
            BuildClips();
            inited = true;
        }

        /// <summary>
        /// System skins and armors are textures named after them. A custom skin is the player's own
        /// equipped one (ownSkin) or the saved custom skin of that name; one not found keeps the
        /// texture on.
        /// </summary>
        private void InitSkinAndArmor(string skin, string armor, bool ownSkin)
        {
            m_SkinName = skin;
            m_ArmorName = armor;
            Texture2D tex = null;
            // Any name containing Custom takes this path. An empty name takes neither path, so tex
            // stays null and the current texture stays on.
            if (skin.Contains("Custom"))
            {
                if (ownSkin)
                {
                    tex = SkinManager.mInstance.myCharacterSkinEntity.tex;
                }
                else
                {
                    // The loop has no break, so when two saved skins share a name, the last one in
                    // the list wins.
                    for (int i = 0; i < SkinManager.mInstance.myCustomSkinEntityList.Count; i++)
                    {
                        if (SkinManager.mInstance.myCustomSkinEntityList[i].name == skin)
                            tex = SkinManager.mInstance.myCustomSkinEntityList[i].tex;
                    }
                }
            }
            else if (skin != string.Empty)
            {
                // Resources.Load returns null for a missing asset, and the null check below then
                // keeps the current skin.
                tex = Resources.Load("Textures/Skin/" + skin, typeof(Texture2D)) as Texture2D;
            }
            if (tex != null)
            {
                m_Texture = tex;
                ChangeSkinByTexture(tex);
            }

            // Only an empty armor name skips this block. A name with no matching texture still
            // assigns a null texture to every armor part.
            if (armor != string.Empty)
            {
                m_ArmorTexture = Resources.Load("Textures/Armor/" + armor, typeof(Texture2D)) as Texture2D;
                Transform[] armorParts = { ArmorHeadObj, ArmorBodyObj, ArmorLArmObj, ArmorRArmObj, ArmorLLegObj, ArmorRLegObj, ArmorLBootObj, ArmorRBootObj };
                for (int i = 0; i < armorParts.Length; i++)
                    armorParts[i].GetComponent<MeshRenderer>().material.mainTexture = m_ArmorTexture;
            }
        }

        /// <summary>
        /// Only the renderers are switched, so a hidden arm still carries the item and armor under it.
        /// </summary>
        private void ShowParts(bool wholeBody, bool rightArm)
        {
            // The armor flag comes from m_ArmorName, so this must run after InitSkinAndArmor has
            // stored the name.
            bool armor = m_ArmorName != string.Empty;
            ShowPart(HeadObj, wholeBody);
            ShowPart(BodyObj, wholeBody);
            ShowPart(LArmObj, wholeBody);
            ShowPart(LLegObj, wholeBody);
            ShowPart(RLegObj, wholeBody);
            ShowPart(RArmObj, rightArm);
            ShowPart(ArmorHeadObj, armor && wholeBody);
            ShowPart(ArmorBodyObj, armor && wholeBody);
            ShowPart(ArmorLArmObj, armor && wholeBody);
            ShowPart(ArmorLLegObj, armor && wholeBody);
            ShowPart(ArmorRLegObj, armor && wholeBody);
            ShowPart(ArmorLBootObj, armor && wholeBody);
            ShowPart(ArmorRBootObj, armor && wholeBody);
            ShowPart(ArmorRArmObj, armor && rightArm);
        }

        private void ShowPart(Transform part, bool show)
        {
            // Throws if the part has no MeshRenderer; every body and armor transform needs one.
            part.GetComponent<MeshRenderer>().enabled = show;
        }

        /// <summary>
        /// The clips are art that is not here: each stands in with its type and length only, so the
        /// parts keep their rest pose and the finished events come at each clip's end. Attack clips
        /// last one hit check (0.4 s).
        /// </summary>
        private void BuildClips()
        {
            idleAnimator = NewClip(AnimatorType.IDLE, 2f);
            idleAttackAnimator = new REAnimator[] { NewClip(AnimatorType.IDLE_ATTACK, 0.4f) };
            idleAttack_BowAnimator = new REAnimator[] { NewClip(AnimatorType.IDLE_ATTACK_BOW, 1f) };
            walkAnimator = new REAnimator[] { NewClip(AnimatorType.WALK, 0.8f) };
            walkAttackAnimator = new REAnimator[] { NewClip(AnimatorType.WALK_ATTACK, 0.4f) };
            walkAttack_BowAnimator = new REAnimator[] { NewClip(AnimatorType.WALK_ATTACK_BOW, 1f) };
            eatAnimator = new REAnimator[] { NewClip(AnimatorType.EAT, 1.5f) };
            walkEatAnimator = new REAnimator[] { NewClip(AnimatorType.WALK_EAT, 1.5f) };
            deadAnimator = new REAnimator[] { NewClip(AnimatorType.DEAD, 1f) };
            special_DanceAnimator = NewClip(AnimatorType.SPECIAL_DANCE, 2f);
            special_SitDownAnimator = NewClip(AnimatorType.SPECIAL_SITDOWN, 2f);
            special_CrouchAnimator = NewClip(AnimatorType.SPECIAL_CROUCH, 2f);
            special_HandsUpAnimator = NewClip(AnimatorType.SPECIAL_HANDSUP, 2f);
            special_HappyAnimator = NewClip(AnimatorType.SPECIAL_HAPPY, 2f);
            special_HugAnimator = NewClip(AnimatorType.SPECIAL_HUG, 2f);
            // Starts in idle from time 0. The state fields reset too, so a PlayerState set before
            // this call is applied on the next Update.
            curAnimatorType = AnimatorType.IDLE;
            curAnimator = idleAnimator;
            animCurTime = 0;
            preState = REPlayerState.Idle;
        }

        private REAnimator NewClip(AnimatorType type, float time)
        {
            REAnimator clip = new REAnimator();
            clip.type = type;
            clip.time = time;
            // Mirrors skip the head curve so that received aim drives the head, except in the
            // death clip, which poses the head itself.
            clip.ignoredCurve[0] = isMirror && type != AnimatorType.DEAD;
            // On mirrors, only the two bow clips hand the right arm to SynRArmRotation; every
            // other clip keeps animating the arm.
            clip.ignoredCurve[5] = isMirror && (type == AnimatorType.IDLE_ATTACK_BOW || type == AnimatorType.WALK_ATTACK_BOW);
            return clip;
        }
    }
}
