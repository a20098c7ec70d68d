/*
 * Drives a networked animal through idle, patrol, flee, rush, attack and dead states. The master
 * client makes the decisions in AILogic, steers by handing NetWorkAISeeker a target (a private
 * helper object when wandering, a player when chasing) and deals damage; NetWorkAIProperty carries
 * the resulting state over the network. Other clients read that synced state and replay the same
 * StateChange so speed, animation and sound match, and they run the attack timer only for
 * animation and sound. Damage is sent out through JBRPC and comes back through OnBossBeDamaged,
 * which lowers blood and can start a chase, a flee or death.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NetWorkAIProperty))]
[RequireComponent(typeof(NetWorkAISeeker))]
[RequireComponent(typeof(CharacterController))]
public class NetWorkAIControl : MonoBehaviour
{
    /************ Variable *************/
    public float Patrol_radius = 10;                                                // 巡逻半径
    public float Flee_radius = 40;                                                  // 逃跑半径
    /// <summary>
    /// For Active types this is the trigger sphere radius, and 0.6 of it (18 at the default) is the
    /// search radius for nearby players when the animal is hit.
    /// </summary>
    public float Attack_radius = 30;                                                // 攻击半径

    private NetWorkAISeeker mAISeeker;                                              // 行为控制

    private NetWorkAIProperty mAIProperty;                                         //  属性

    private UnityEngine.AI.NavMeshAgent mNavMeshAgent;                             // 导航

    private PhotonView mPhotonView;                                                 // 网络通信

    private CharacterController controller;

    private Vector3 initPos;                                                        // 自身初始位置    
    private float initSpeed;                                                        // 初始速度

    private float checkTimer = 0;                                                   // 空闲状态轮询时间计数

    private float IdleCheckTime = 4f;                                               // 空闲状态轮询时间

    public AIState mState = AIState.Idle;                                          // 状态
    public AIType mType = AIType.Common;                                             // AI类型
    private bool bDead = false;

    private GameObject target;                                                      // 目标

    private float attackTimer = 0;                                                  // 攻击计时
    /// <summary>
    /// Seconds between strikes: AttackLogic fires once attackTimer exceeds this value, so at 1.5 an
    /// attack lands at most about every 1.5 s.
    /// </summary>
    private float attackRate = 1.5f;                                                // 攻击频率

    public GameObject AIBullet;
    public Transform FirePoint;
    public Animator mAnimator;

    /// <summary>
    /// Last state applied on non-master clients, so StateChange runs once per synced transition
    /// instead of on every frame.
    /// </summary>
    private AIState preState;

    private SkinnedMeshRenderer skinMeshRender;
    private Material mat;

    //音源
    public AudioClip mclip_Patrol = null;
    public AudioClip mclip_Flee = null;
    public AudioClip mclip_Attack = null;
    private AudioSource mAudioSource;

    private float deadTime;

    /********* Function ***********/
    void Start()
    {
        Init();

        // The helper object is the wander and flee destination. SetTarget moves it and points the
        // seeker at it, so it has to exist before AILogic runs.
        target = new GameObject();
        target.name = this.gameObject.name + "_Target";
        target.transform.position = transform.position;
        mAISeeker.target = target;


        // Wander and flee points are chosen around this spawn position, not the current one, so
        // patrols stay near where the animal started.
        initPos = this.transform.position;
        // Base for the SpeedChange multipliers and for the Idle and Patrol speed reset. It is read
        // here, before any state change alters the agent speed.
        initSpeed = mNavMeshAgent.speed;

        this.gameObject.tag = "AI";

        // Material used by SkinRed for the hit flash; this requires a SkinnedMeshRenderer
        // somewhere in the children.
        skinMeshRender = GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        mat = skinMeshRender.material;
        mAudioSource = GetComponent<AudioSource>();
    }

    // The helper target goes with its animal.
    void OnDestroy()
    {
        Destroy(target);
    }

    void Update()
    {

        // A dead animal skips all per-frame logic on every client; the object is removed later by
        // WaitForSecondsToDestory.
        if (mState == AIState.Dead)
            return;
        if (PhotonNetwork.isMasterClient)
        {
            AILogic();
            // While attacking, the animal turns toward the chased player by a 5·deltaTime share of
            // the remaining angle each frame, about a twelfth at 60 fps.
            if (mState == AIState.Attack&&mAISeeker.target!=null)
            {
                Quaternion targetRotation = Quaternion.LookRotation(mAISeeker.target.transform.position - this.transform.position, Vector3.up);
                this.transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 5 * Time.deltaTime);//转身速度
            }
        }
        else
        {
            // Non-master clients make no decisions. They adopt the state received by
            // NetWorkAIProperty and run AttackLogic only so the strike animation and sound repeat
            // locally.
            StateChangeForNormalClint();
            if (mState == AIState.Attack)
            {
                AttackLogic();
            }
        }
    }



    private void Init()
    {
        mAISeeker = this.GetComponent<NetWorkAISeeker>();
        mAIProperty = this.GetComponent<NetWorkAIProperty>();
        mNavMeshAgent = this.GetComponent<UnityEngine.AI.NavMeshAgent>();
        mPhotonView = this.GetComponent<PhotonView>();
        controller = this.GetComponent<CharacterController>();
        mAnimator = GetComponentInChildren(typeof(Animator)) as Animator;


        string name = this.gameObject.name;
        // Setup is chosen by a substring of the object name. A name matching none of these keeps
        // the Common type, NetWorkAIProperty's blood value and no clips.
        if (name.Contains("Pig"))
        {
            mAIProperty.mBlood = 120;
            mclip_Patrol = Resources.Load("Audios/Pig_Sound") as AudioClip;
            mclip_Flee = Resources.Load("Audios/Pig_Sound2") as AudioClip;
        }
        else if (name.Contains("Chicken"))
        {
            mAIProperty.mBlood = 60;
            mclip_Patrol = Resources.Load("Audios/Hem_Sound") as AudioClip;
            mclip_Flee = Resources.Load("Audios/Hem_Sound2") as AudioClip;
        }
        else if (name.Contains("Wolf"))
        {
            mType = AIType.Active;
            mAIProperty.mBlood = 100;
            mclip_Patrol = Resources.Load("Audios/Wolf_Sound") as AudioClip;
            mclip_Attack = Resources.Load("Audios/Wolf_Attack") as AudioClip;
        }
        
        // The trigger sphere gives Active types their OnTriggerEnter and OnTriggerExit detection
        // of players within Attack_radius (30 by default).
        if(mType== AIType.Active)
        {
            SphereCollider triggerSphere = this.gameObject.AddComponent<SphereCollider>();
            triggerSphere.radius = Attack_radius;
            triggerSphere.isTrigger = true;
        }
    }



    private void AILogic()
    {
        // A chased player who has left or been destroyed ends the chase.
        if ((mState == AIState.Rush || mState == AIState.Attack) && mAISeeker.target == null)
        {
            StateChange(AIState.Idle);
        }
        // After more than 4 s in Idle the timer resets and a patrol may start.
        if (mState == AIState.Idle)
        {
            // 增加轮询计时
            checkTimer += Time.deltaTime;
            // 检测
            if (checkTimer > IdleCheckTime)
            {
                checkTimer = 0;
                // The int overload of Random.Range excludes the upper bound, so Range(0, 1)
                // returns 0 and this branch is taken on every check.
                if (UnityEngine.Random.Range(0, 1) == 0)
                {
                    SetTarget(Patrol_radius);
                    StateChange(AIState.Patrol);
                    mNavMeshAgent.stoppingDistance = 0;
                }
            }
        }
        else if (mState == AIState.Patrol)
        {
            // Reaching the helper point ends the patrol. Clearing the seeker target stops the
            // seeker from issuing new destinations until SetTarget assigns the helper again.
            if (mNavMeshAgent.remainingDistance <= 0.5f)
            {
                StateChange(AIState.Idle);
                mAISeeker.target = null;
                mNavMeshAgent.stoppingDistance = 0;
            }
        }
        else if (mState == AIState.Flee)
        {
            if (mNavMeshAgent.remainingDistance <= 0.5f)
            {
                StateChange(AIState.Idle);
                mAISeeker.target = null;
                mNavMeshAgent.stoppingDistance = 0;
            }
        }
        else if (mState == AIState.Rush)
        {
            // Within 5 units of the chased player the animal switches to attacking, and the
            // agent's stopping distance of 5 makes it stop at that range.
            if (Vector3.Distance(this.transform.position, mAISeeker.target.transform.position) < 5)
            {
                StateChange(AIState.Attack);
                mNavMeshAgent.stoppingDistance = 5;
                mAnimator.SetFloat("speed", 0);
            }
        }
        else if (mState == AIState.Attack)
        {
            // Both range checks run in order after the attack timer. Beyond 5 units the state
            // becomes Rush; beyond 18 the second call overrides that with Flee, and the seeker
            // target stays on the player.
            AttackLogic();
            if (Vector3.Distance(this.transform.position, mAISeeker.target.transform.position) > 5)
            {
                StateChange(AIState.Rush);
            }
            if (Vector3.Distance(this.transform.position, mAISeeker.target.transform.position) > 18)
            {
                StateChange(AIState.Flee);
            }
        }
    }




    /// <summary>
    /// insideUnitCircle gives a point of length at most 1, which is scaled by a random distance
    /// between radius/2 and radius. For example, radius 10, p = (0.3, 0.4) and distance 8 put the
    /// helper at initPos + (2.4, 0, 3.2). The offset can be anywhere up to radius and always lies
    /// in the horizontal plane.
    /// </summary>
    private void SetTarget(float radius)
    {
        Vector2 p = UnityEngine.Random.insideUnitCircle;
        float distance = UnityEngine.Random.Range(radius * 0.5f, radius);
        target.transform.position = initPos + new Vector3(p.x * distance, 0, p.y * distance);
        mAISeeker.target = target;
    }

    /// <summary>
    /// Sets mState first, then applies that state's speed, animator parameters and sound. Other
    /// components read mState, and non-master clients replay this same method, so the side effects
    /// here are what every client sees.
    /// </summary>
    private void StateChange(AIState state)
    {
        mState = state;
        switch (state)
        {
            case AIState.Idle:
                {
                    mNavMeshAgent.speed = initSpeed;
                    mAnimator.SetFloat("speed", 0);
                }
                break;
            case AIState.Patrol:
                {
                    mNavMeshAgent.speed = initSpeed;
                    mAnimator.SetFloat("speed", 0.5f);
                    // A patrol plays its sound on one start in three, since Range(0, 3) yields 0,
                    // 1 or 2.
                    if (UnityEngine.Random.Range(0, 3) == 1 && mclip_Patrol != null)
                    {
                        mAudioSource.clip = mclip_Patrol;
                        mAudioSource.maxDistance = 50;
                        mAudioSource.Play();
                    }
                }
                break;
            case AIState.Flee:
                {
                    // Flee runs at 5× the initial agent speed, and Rush at 3.5×.
                    SpeedChange(5);
                    mAnimator.SetFloat("speed", 1);
                    if (mclip_Flee != null)
                    {
                        mAudioSource.clip = mclip_Flee;
                        mAudioSource.maxDistance = 30;
                        mAudioSource.Play();
                    }
                }
                break;
            case AIState.Rush:
                {
                    SpeedChange(3.5f);
                    mAnimator.SetFloat("speed", 1);
                }
                break;
            case AIState.Attack:
                {
                    // This only selects the attack clip; Attack() plays it on each strike.
                    // attackTimer is reset here only when that clip exists.
                    if (mclip_Attack != null)
                    {
                        mAudioSource.clip = mclip_Attack;
                        mAudioSource.maxDistance = 20;
                        attackTimer = 0;
                    }
                }
                break;
            case AIState.Dead:
                {
                    // Dead halts the agent and zeroes its speed, so the body stays in place while
                    // the death animation and the flee clip play.
                    mNavMeshAgent.Stop();
                    mNavMeshAgent.speed = 0;
                    mAnimator.SetBool("dead", true);
                    if (mclip_Flee != null)
                    {
                        mAudioSource.clip = mclip_Flee;
                        mAudioSource.maxDistance = 30;
                        mAudioSource.Play();
                    }

                }
                break;
        }
    }
    private void StateChangeForNormalClint()
    {
        // The synced state is compared with preState, so StateChange and its sounds run only when
        // the received state differs from the last one applied.
        mState = mAIProperty.mState;
        if (preState != mState)
        {
            preState = mState;
            StateChange(preState);
        }
    }
    /// <summary>
    /// Called every frame while attacking. At 60 fps, for example, the timer passes 1.5 after about
    /// 91 frames, calls Attack and restarts from 0.
    /// </summary>
    void AttackLogic()
    {
        attackTimer = attackTimer + Time.deltaTime;
        if (attackTimer > attackRate)
        {
            attackTimer = 0;
            Attack();
        }
    }
    /// <summary>
    /// Every client plays the strike animation and the current clip. Only the master casts a 5-unit
    /// ray from FirePoint and sends 16 damage to a hit whose name contains NetworkPlayer, so the
    /// damage is applied once.
    /// </summary>
    void Attack()
    {
        mAnimator.SetBool("attack", true);
        mAudioSource.Play();
        RaycastHit hit;

        if (PhotonNetwork.isMasterClient)
        {
            if (Physics.Raycast(FirePoint.position, FirePoint.transform.forward, out hit, 5))
            {
                if (hit.collider.gameObject.name.Contains("NetworkPlayer"))
                {
                    JBDamageEventArgs mdamageEventArgs = new JBDamageEventArgs();
                    mdamageEventArgs.damage = 16;
                    JBRPC.mInstance.DamageToPlayer(mdamageEventArgs, (hit.collider.gameObject).GetComponent<PhotonView>());
                }
            }
        }
       
        // The attack flag is cleared 0.167 s later, letting the animator leave the attack state.
        StartCoroutine(AttackOver());
    }
    private IEnumerator AttackOver()
    {

        yield return new WaitForSeconds(0.167f);
        mAnimator.SetBool("attack", false);
    }
    private void SpeedChange(float factor)
    {
        mNavMeshAgent.speed = initSpeed * factor;
    }
    /// <summary>
    /// Blood is not lowered here. The method stamps this AI's view ID on the args and sends them
    /// through JBRPC; blood drops when OnBossBeDamaged receives a matching ID. The red flash is
    /// local only.
    /// </summary>
    public void AIDamaged(BossDamageArgs mdamageEventArgs)
    {
        if (mState == AIState.Dead)
            return;
        mdamageEventArgs.viewID = mPhotonView.viewID;
        JBRPC.mInstance.DamageToBoss(mdamageEventArgs);


        StartCoroutine(SkinRed());
    }
    private IEnumerator SkinRed()
    {
        mat.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        mat.color = Color.white;
    }
    /// <summary>
    /// Damage events meant for other AIs are ignored by comparing view IDs.
    /// </summary>
    public void OnBossBeDamaged(BossDamageArgs e)
    {
        if (e.viewID == mPhotonView.viewID)
        {
            decreaseBlood(e.damage);
        }
    }

    /// <summary>
    /// Blood is clamped at 0, and the outer check turns any damage after death into a no-op. For
    /// example, blood 100 taking 70 leaves 30, which falls in the 10–40 flee band below.
    /// </summary>
    public void decreaseBlood(int Damage)
    {
        if (mAIProperty.mBlood > 0)
        {
            mAIProperty.mBlood -= Damage;
            mAIProperty.mBlood = Mathf.Max(mAIProperty.mBlood, 0);
            if (mType == AIType.Active)
            {
                if (mState == AIState.Idle || mState == AIState.Patrol)
                {
                    // Active types hit while idle or patrolling look for players within 0.6 ×
                    // Attack_radius. Each match resets the target, so the last matching collider
                    // in the returned array is the one chased.
                    Collider[] nearbyColliders = Physics.OverlapSphere(this.transform.position, Attack_radius * 0.6f);
                    if (nearbyColliders != null)
                    {
                        foreach (Collider nearbyCollider in nearbyColliders)
                        {
                            if (nearbyCollider.name.Contains("NetworkPlayer"))
                            {
                                mAISeeker.target = nearbyCollider.gameObject;
                                StateChange(AIState.Rush);
                            }
                        }
                    }
                }
            }
            // A wounded idle or patrolling animal flees with 1-in-2 odds (Range(0, 2) is 0 or 1).
            // An Active animal that just switched to Rush skips this, because its state is no
            // longer Idle or Patrol.
            if (mAIProperty.mBlood >= 10 && mAIProperty.mBlood <= 40)
            {
                if (mState == AIState.Idle || mState == AIState.Patrol)
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        StateChange(AIState.Flee);
                        // SetTarget runs after StateChange, so the flee point replaces whatever
                        // target the seeker had.
                        SetTarget(Flee_radius);
                    }
                }
            }
            if (mAIProperty.mBlood <= 0)
            {
                StateChange(AIState.Dead);
                mNavMeshAgent.velocity = Vector3.zero;
                playEnemyDieAudio();
                playDieEffect();



                // The drop index is 0 for Pig and for names matching none of these, 1 for Chicken
                // and 2 for Wolf.
                string name = this.gameObject.name;
                int animalType = 0;
                if (name.Contains("Pig"))
                {
                    animalType = 0;
                }
                else if (name.Contains("Chicken"))
                {
                    animalType = 1;
                }
                else if (name.Contains("Wolf"))
                {
                    animalType = 2;
                }
                JBRoomLogic.mInstance.AnimalFallProp(animalType, this.transform);
                // Removal waits 2 s, so the animal stays in the dead state before the networked
                // object is destroyed.
                StartCoroutine(WaitForSecondsToDestory(2));
            }
        }

    }
    public void playEnemyDieAudio()
    {
    }

    public void playDieEffect()
    {
    }

    private IEnumerator WaitForSecondsToDestory(float delay)
    {
        yield return new WaitForSeconds(delay);
        JBNetworkKit.mInstance.DestroyNetworkAIRPC(this.gameObject);
    }


    /// <summary>
    /// On the master only, a player entering the trigger starts a chase from Idle or Patrol.
    /// Animals already chasing, fleeing or attacking keep their current target.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (mState == AIState.Dead)
            return;
        if (PhotonNetwork.isMasterClient)
        {
            if (other.gameObject.CompareTag("NetworkPlayer"))
            {
                if (mState == AIState.Idle || mState == AIState.Patrol)
                {
                    StateChange(AIState.Rush);
                    mAISeeker.target = other.gameObject;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (mState == AIState.Dead)
            return;
        if (PhotonNetwork.isMasterClient)
        {
            if (other.gameObject.CompareTag("NetworkPlayer"))
            {
                // A player leaving the sphere ends the chase only if it is the current target,
                // matched by PhotonView view ID. The tag check keeps the helper wander object out
                // of that comparison.
                if (mAISeeker.target != null && mAISeeker.target.CompareTag("NetworkPlayer")&&mAISeeker.target.GetComponent<PhotonView>().viewID==other.gameObject.GetComponent<PhotonView>().viewID)
                {
                    StateChange(AIState.Idle);
                    mAISeeker.target = null;
                }

            }
        }
    }
}
