/*
 * Drives the player automatically. A grid of trigger sensors covers the screen. A sensor is
 * switched off when a projected enemy bullet path crosses it, or when it touches something on a
 * danger layer. The player then moves toward the enabled sensor with the best score. While the
 * pong ball is moving, the dodging is replaced: the player follows the point where the ball will
 * reach the front shield's height. DelayInit builds the grid one frame after enabling, and Update
 * does nothing until the grid exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGPlayerAI : MonoBehaviour
{
    public LayerMask sensorLayer;
    public float screenWidth = 7;
    public float screenHeight = 12.5f;
    public int sensorCount = 20;
    public float sensitivity = 15f;
    public float sensorHeight = 1f;
    public float delayReactive = 0.2f;

    public Vector2 defaultBoxCastSize = new Vector2(0.3f, 0.3f);
    public float moveSpeed = 100f;

    EBull[] enemyBullets;
    UbhObjectPool uop;
    List<BoxCollider2D> sensors;

    float halfScreenWidth;

    Dictionary<EBull, Vector3> bullVelocity = new Dictionary<EBull, Vector3>();
    Dictionary<EBull, Vector3> bullPos = new Dictionary<EBull, Vector3>();

    void Start()
    {
        
    }

    BoxCollider2D CreateSensor(float sensorWidth)
    {
        // Each sensor is a child trigger box on sensorLayer. A companion MGPlayerAI_Sensor reports
        // its contacts back to this component.
        BoxCollider2D newCol = new GameObject().AddComponent<BoxCollider2D>();
        MGPlayerAI_Sensor owner = newCol.gameObject.AddComponent<MGPlayerAI_Sensor>();
        owner.col = newCol;
        owner.owner = this;
        newCol.gameObject.name = "Sensor";
        newCol.transform.SetParent(transform);
        newCol.transform.ZeroToParent(false);
        newCol.size = new Vector2(sensorWidth, sensorHeight);
        newCol.gameObject.layer = sensorLayer.ToLayer();
        newCol.isTrigger = true;
        return newCol;
    }

    void RefreshBullets()
    {
        enemyBullets = uop.GetComponentsInChildren<EBull>();
        foreach (EBull bull in enemyBullets)
        {
            if (bullPos.ContainsKey(bull))
            {
                // Velocity here is the displacement since the previous refresh, not per second. A
                // bullet seen for the first time gets a position but no velocity, so it is not
                // projected until the next refresh.
                bullVelocity[bull] = bull.transform.position - bullPos[bull];
            }
            bullPos[bull] = bull.transform.position;
        }
    }

    float pong_offsetRefresh = 1f;
    float pong_tillNextOffset = -1;
    float pong_offset = 1.2f;
    float pong_cOffset;
    int pong_limitX = 3;
    Vector3 pong_impactPoint;

    void Update()
    {
        if (MGPongBall.instance != null && MGPongBall.instance.isMoving)
        {
            // Intersects the ball's travel line with a horizontal line through the front shield to
            // predict where the ball arrives.
            Math3d.LineLineIntersection(out Vector3 result, MGPongBall.instance.transform.position, MGPongBall.instance.rig.velocity.normalized, PlayerController.Instance.frontShield.transform.position, Vector3.right);
            pong_impactPoint = result;
            Vector3 targetPos = new Vector3(0, transform.position.y);
            // The predicted X is clamped to ±3, and a random offset of up to ±1.2 is added. That
            // offset is redrawn every pong_offsetRefresh seconds.
            pong_impactPoint.x = Mathf.Clamp(pong_impactPoint.x, -pong_limitX, pong_limitX);
            targetPos = new Vector3(pong_impactPoint.x + pong_cOffset, PlayerController.Instance.transform.position.y);
            if(PlayerController.Instance.transform.position != targetPos)
            {
                // The player closes in at rate 3 while the ball comes down, and at 0.9 while it
                // moves away.
                PlayerController.Instance.transform.position = Vector3.Lerp(PlayerController.Instance.transform.position, targetPos, Time.deltaTime * 3f
                * (MGPongBall.instance.rig.velocity.y < 0 ? 1f : 0.3f));
            }
            if(pong_tillNextOffset > 0)
            {
                pong_tillNextOffset -= Time.deltaTime;
            }else{
                pong_tillNextOffset = pong_offsetRefresh;
                pong_cOffset = Random.Range(-pong_offset, pong_offset);
            }
            return;
        }
        else if(MGPongGame.instance != null) {
            // A pong game that has started but has no moving ball leaves the player where it is.
            if(MGPongGame.instance.isGameStarted){
                return;
            }
        }
        if(GameManager.state != GameManager.State.Playing
            || sensors == null || sensors.Count == 0)
        {
            return;
        }

        // A new safe spot is chosen only once the player has reached the previous one.
        if (targetPos == PlayerController.Instance.transform.position)
        {
            GetNearestSafePos();
        }
        if (targetPos != PlayerController.Instance.transform.position)
        {
            
            targetPos.x = Mathf.Clamp(targetPos.x, -halfScreenWidth, halfScreenWidth);
            // Lerp clamps its factor to 1, so with moveSpeed 100 at 60 fps (factor ≈ 1.67) the
            // player snaps to the target within one frame.
            PlayerController.Instance.transform.position = Vector3.Lerp(PlayerController.Instance.transform.position, targetPos, Time.deltaTime * moveSpeed);
        }
    }

    void Init()
    {
    }

    Vector3 targetPos;

    public void GetNearestSafePos()
    {
        RefreshBullets();
        foreach (EBull bull in enemyBullets)
        {
            if (bullVelocity.ContainsKey(bull))
            {
                // Casts a small box along each bullet's last displacement, stretched by
                // sensitivity, and disables every sensor it crosses for delayReactive seconds.
                RaycastHit2D[] hits = Physics2D.BoxCastAll(bull.transform.position, defaultBoxCastSize, 0f, (Vector2)bullVelocity[bull].normalized, bullVelocity[bull].magnitude * sensitivity, sensorLayer);
                foreach (RaycastHit2D hit in hits)
                {
                    StartCoroutine(ReactiveSensor(hit.collider));
                }
            }
        }

        safeZones = new List<Collider2D>();
        foreach (var sensor in sensors)
        {
            if(sensor.enabled){
                safeZones.Add(sensor);
            }
        }
        // The starting bound is screenWidth + screenHeight = 19.5, so only zones that score lower
        // can be chosen.
        float minDistance = screenWidth + screenHeight;
        Collider2D minSafeZone = null;

        {
            float x, y, score;
            foreach (Collider2D safeZone in safeZones)
            {
                // With a boss present, the score is the X distance to the boss animation plus the
                // Y distance from the bottom row's height. Without one, it is |x| plus the raw y.
                // The lowest score wins, and if no sensor is enabled the target stays unchanged.
                if (MGBossController.instance != null)
                {
                    x = Mathf.Abs(safeZone.transform.position.x - MGBossController.instance.anim.transform.position.x);
                    y = Mathf.Abs(safeZone.transform.position.y - (-screenHeight / 2 + sensorHeight));
                }
                else
                {
                    x = Mathf.Abs(safeZone.transform.position.x);
                    y = safeZone.transform.position.y;
                }
                score = x + y;
                if (minDistance > score)
                {
                    minDistance = score;
                    minSafeZone = safeZone;
                }
            }

            if (minSafeZone != null)
            {
                targetPos = minSafeZone.transform.position;
            }
        }
    }
    /// <summary>
    /// Switches a sensor off for delayReactive seconds, or three times as long when x2 is set, so
    /// 0.2 s becomes 0.6 s.
    /// </summary>
    public System.Collections.IEnumerator ReactiveSensor(Collider2D col, bool x2 = false)
    {
        col.enabled = false;
        yield return new WaitForSeconds(delayReactive * (x2 ? 3 : 1));
        col.enabled = true;
    }

    List<Collider2D> safeZones;
    float sensorWidth;
    public int rowCount;
    public LayerMask layerDanger;

    void OnEnable()
    {
        StartCoroutine(DelayInit());
    }

    System.Collections.IEnumerator DelayInit()
    {
        yield return new WaitForEndOfFrame();
        halfScreenWidth = screenWidth / 2;
        uop = FindObjectOfType<UbhObjectPool>();
        // Integer division rounds the sensor count down to an even number, so 21 becomes 20.
        sensorCount = sensorCount / 2 * 2;
        if (sensors != null)
        {
            foreach (var col in sensors)
            {
                Destroy(col.gameObject);
            }
        }
        // With the defaults, the sensors are 7 / 20 = 0.35 wide, with 12 rows of height 1, giving
        // 240 sensors.
        sensorWidth = screenWidth / sensorCount;
        rowCount = Mathf.FloorToInt(screenHeight / sensorHeight);
        sensors = new List<BoxCollider2D>();
        // The origin sits at the bottom-left sensor's center. Column offsets are divided by the X
        // scale so that world spacing stays at sensorWidth.
        transform.position = new Vector3(- screenWidth / 2 + sensorWidth / 2, - screenHeight / 2);
        for (int row = 0; row < rowCount; row++)
        {
            for (int column = 0; column < sensorCount; column++)
            {
                BoxCollider2D col = CreateSensor(sensorWidth);
                sensors.Add(col);
                col.transform.localPosition = new Vector3(column * sensorWidth / transform.lossyScale.x, row * sensorHeight, 0);
            }
        }
        targetPos = transform.position;
        layerDanger = LayerMask.GetMask(new string[]{"Enemy", "EnemyBullet"});
    }
}
