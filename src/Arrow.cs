/*
 * Flies an arrow in a straight line from where its launcher points, then sticks it to whatever it
 * first touches. Start reads the flight direction from the parent before detaching, Update expires
 * an arrow still in flight, FixedUpdate moves it, and OnTriggerEnter stops it, hangs it on the
 * target and reports the hit unless it is a mirror copy.
 */
using UnityEngine;
/// <summary>
/// 箭矢
/// </summary>
public class Arrow : UnityEngine.MonoBehaviour
{

    private float timeCount; // 统计时间
    private float lifeTime = 4f; // 生存时间
    private float speed = 30f; // 移动速度
    private Vector3 direction; // 移动方向
    private BoxCollider collider; // 箭的碰撞盒
    private Rigidbody rig; // 箭的刚体
    private bool moving; // 箭是否处于移动状态
    // 是否为其他玩家的镜像箭矢
    public bool isMirror;
    // Use this for initialization
    void Start()
    {
        collider = gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(8, 8, 0.2f);
        collider.center = new Vector3(24, 24, 0);
        rig = gameObject.AddComponent<Rigidbody>();
        rig.useGravity = false;
        // The direction must be read from the parent before SetParent(null) below, because after
        // detaching there is no parent to convert it with.
        direction = transform.parent.TransformDirection(new Vector3(-0.5f, .5f, 0));
        transform.SetParent(null);
        transform.localScale = Vector3.one * .015f;
        timeCount = 0;
        moving = true;
    }
    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;

        // Only flying arrows expire here; a stuck arrow is removed with its holder three seconds
        // after the hit.
        if (timeCount > lifeTime && moving)
        {
            Destroy(gameObject);
        }

    }
    void FixedUpdate()
    {
        if (moving)
            transform.position = Vector3.Lerp(transform.position, transform.position + direction, speed * Time.deltaTime);
    }
    /// <summary>
    /// 箭矢击中，附着到目标上
    /// </summary>
    /// <param name="target"></param>
    void AttachToTarget(Transform target)
    {
        var parent = new GameObject().transform;
        parent.name = "Arrow";
        transform.parent = parent;
        parent.parent = target;
    }
    void OnTriggerEnter(Collider other)
    {
        if (moving && other.gameObject.layer != 2)
        {
            moving = false;
            AttachToTarget(other.transform);
            Destroy(transform.parent.gameObject, 3f);
            if (!isMirror)
            {
                JBRoomLogic.mInstance.localCharacter.playerLogic.ArrowTouchEvent(other.gameObject);
            }
        }
    }
}
