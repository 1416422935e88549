/*
 * The boss advances with the level and bobs in place each frame, and runs its fight as a loop of
 * coroutines. Once the countdown ends, StartTargeting fills movingPoints with A1/B1 points,
 * MovingBetweenPoints flies through them and hands the last one to MoveToRandomAttackPoint for an
 * attack with currentWeapon, then StartIdle parks at idlePoint, switches weapon and calls
 * StartTargeting again. StartHit is public and interrupts this with hit effects; the third hit
 * runs StartDying. currentState only matters to MoveObject, which banks the boss while targeting
 * and holds startRotation otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Endboss : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it refers to whichever boss ran Start last.
    /// </summary>
    public static Endboss instance = null;

    /// <summary>
    /// Makes sure Update starts the targeting loop only once.
    /// </summary>
    private bool bossFightStarted = false;
    /// <summary>
    /// When true, each attack round has a 1 in 2 chance of being followed by another.
    /// </summary>
    private bool berserk = false;
    /// <summary>
    /// Counted by StartHit: hits 1 and 2 add smoke and resume targeting, hit 3 starts dying, and
    /// later hits only play the hit effect.
    /// </summary>
    private int timesHit = 0;

    /// <summary>
    /// A1 and B1 are the two ends of the sweep; 2 to 4 are attack positions on the same side,
    /// picked by MoveToRandomAttackPoint.
    /// </summary>
    public GameObject pointA1;
    public GameObject pointB1;
    public GameObject pointA2;
    public GameObject pointB2;
    public GameObject pointA3;
    public GameObject pointB3;
    public GameObject pointA4;
    public GameObject pointB4;
    public GameObject idlePoint;

    public GameObject orbLeft;
    public GameObject orbRight;

    /// <summary>
    /// Rebuilt by StartTargeting and walked in order by MovingBetweenPoints.
    /// </summary>
    private List<GameObject> movingPoints;

    /// <summary>
    /// Neither is assigned before use, so both start at their 0 value: idle and laser.
    /// </summary>
    EnemyStates currentState;
    Weapons currentWeapon;

    /// <summary>
    /// Target rotation for banking; only its x component is overwritten, the rest stays from the
    /// start rotation.
    /// </summary>
    Quaternion handleRotation;
    Quaternion startRotation;
    /// <summary>
    /// Used to measure the x distance moved between frames while targeting.
    /// </summary>
    Vector3 lastPosition;
    Vector3 currentPosition;
    public int currentTargetIndex = 0;

    /// <summary>
    /// Divides the y gap in MoveObject's arrival check, so height differences count less than x and
    /// z.
    /// </summary>
    private float distFromCamera = 6;
    private float angleMultiplier = 1;
    private float maxRotation = 60;

    public float turnSpeed = 1;
    public float maxBank = 0.2f;

    public float moveSpeed = 5;

    void Start()
    {
        instance = this;

        movingPoints = new List<GameObject>();

        // startRotation is restored on each hit and whenever the boss is not targeting.
        handleRotation = transform.rotation;
        startRotation = transform.rotation;
        lastPosition = transform.position;
        currentPosition = transform.position;
    }

    void Update()
    {
        if (GameplayManager.instance.countdownEnded == true && bossFightStarted == false)
        {
            bossFightStarted = true;

            StartCoroutine(StartTargeting());
        }

        if (GameplayManager.instance.countdownEnded == true)
        {
            // Same z drift that EndbossMovingPoints applies in LateUpdate, so the boss and the
            // points move together.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + GameplayManager.speed * Time.deltaTime);

        }

        // Runs even before the countdown, so the hover starts right away.
        HandleStates();
    }

    void HandleStates()
    {
        // At 60 fps hoverSpeed is about 0.1, so the per-frame offset stays within about ±0.04.
        float hoverSpeed = 6 * Time.deltaTime;
        float hoverAmp = 0.8f;
        // PingPong centred on half of 0.8 gives -0.4 to 0.4 before scaling; hoverSpeed already
        // contains deltaTime.
        float hoverOffset = (Mathf.PingPong(Time.time, hoverAmp) - (hoverAmp / 2)) * hoverSpeed;
        transform.position = new Vector3(transform.position.x, transform.position.y + hoverOffset, transform.position.z);

        // No state does anything here yet.
        switch (currentState)
		{
        case EnemyStates.idle:
            break;

        case EnemyStates.flying:
            break;

        case EnemyStates.targeting:
            break;

        case EnemyStates.attacking:
            break;

        case EnemyStates.transforming:
            break;

        case EnemyStates.hit:
            break;

        case EnemyStates.dying:
            break;
		}
    }

    void OnGUI()
    {
    }

    public IEnumerator StartHit()
    {
        LoadLevel.currentPhase++;

        timesHit++;
        // Drops any bank left over from targeting.
        transform.rotation = startRotation;
        currentState = EnemyStates.hit;
        AudioClip clip1 = (AudioClip)Resources.Load("SoundEffects/11_turret_explosion3");
        // Child 0 is used as the model that holds the audio source, animations and renderer.
        transform.GetChild(0).audio.clip = clip1;
        transform.GetChild(0).audio.Play();
        Object particlePath = Resources.Load("Particles/EndbossHit");
        GameObject particleEffect = Instantiate(particlePath) as GameObject;
        Vector3 effectPosition = transform.position;
        // Effects are placed 0.4 in front of the boss at a fixed height of 1.4.
        effectPosition.z -= 0.4f;
        effectPosition.y = 1.4f;
        particleEffect.transform.position = effectPosition;
        
        if(timesHit == 1)
        {
            Object smokePath = Resources.Load("Particles/EndbossSmoke");
            GameObject smokeEffect = Instantiate(smokePath) as GameObject;
            effectPosition.x -= 0.2f;
            smokeEffect.transform.position = effectPosition;
            // Parented so the smoke travels with the boss.
            smokeEffect.transform.parent = transform;

            yield return new WaitForSeconds(2);
            // The hit stopped the earlier cycle, so this is the only targeting chain.
            yield return StartCoroutine(StartTargeting());
        }
        else if (timesHit == 2)
        {
            Object smokePath = Resources.Load("Particles/EndbossSmokeHeavy");
            GameObject smokeEffect = Instantiate(smokePath) as GameObject;
            effectPosition.x -= 0.2f;
            smokeEffect.transform.position = effectPosition;
            smokeEffect.transform.parent = transform;

            yield return new WaitForSeconds(2);
            yield return StartCoroutine(StartTargeting());
        }
        else if (timesHit == 3)
        {
            // No restart of targeting here; the boss stays in the dying state.
            yield return StartCoroutine(StartDying());
        }
    }

    IEnumerator StartDying()
    {
        currentState = EnemyStates.dying;

        // 20 bursts 0.3 s apart, about 6 s of explosions before the final blast.
        for(int i = 0; i < 20; i++)
        {
            Object particlePath = Resources.Load("Particles/EndbossHit");
            GameObject particleEffect = Instantiate(particlePath) as GameObject;
            Vector3 effectPosition = transform.position;
            effectPosition.z -= 0.4f;
            effectPosition.y = 1.4f;
            particleEffect.transform.position = effectPosition;
            AudioClip clip1 = (AudioClip)Resources.Load("SoundEffects/11_turret_explosion3");
            transform.GetChild(0).audio.clip = clip1;
            transform.GetChild(0).audio.Play();

            yield return new WaitForSeconds(0.3f);
        }

        AudioClip clip = (AudioClip)Resources.Load("SoundEffects/16_big_explosion4");
        transform.GetChild(0).audio.clip = clip;
        transform.GetChild(0).audio.Play();
        
        Object particlePathBig = Resources.Load("Particles/EndbossHit3");
        GameObject particleEffectBig = Instantiate(particlePathBig) as GameObject;
        Vector3 effectPositionBig = transform.position;
        effectPositionBig.z -= 0.4f;
        effectPositionBig.y = 1.4f;
        particleEffectBig.transform.position = effectPositionBig;

        // Hides the model but keeps child 0 alive until the whole object goes.
        transform.GetChild(0).renderer.enabled = false;

        // Stops at i > 0 to spare child 0; its own children are removed in the next loop instead.
        // Both loops count down so the indices stay valid while children are destroyed.
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        for (int i = transform.GetChild(0).childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }

        // The 2.5 s delay lets the big explosion play before the object goes.
        Destroy(gameObject, 2.5f);
        GameplayManager.instance.DestroyGun();
    }

    IEnumerator StartIdle()
    {
        // Flies to idlePoint over 2 s, waits 2 s, changes weapon, and then starts the next
        // targeting round.
        yield return StartCoroutine(MoveObject(idlePoint, 2));

        currentState = EnemyStates.idle;

        yield return new WaitForSeconds(2);
        yield return StartCoroutine(StartTransforming());
        yield return StartCoroutine(StartTargeting());
    }

    IEnumerator StartTargeting()
    {
        currentState = EnemyStates.targeting;

        // Integer Random.Range leaves out the upper bound: 2 to 5 points and a start side of 0 or
        // 1.
        int randomNumber = Random.Range(2, 6);
        int startSide = Random.Range(0, 2);

        movingPoints.Clear();
        for (int i = 0; i < randomNumber; i++)
        {
            // With 3 points and startSide 1: i=0 gives B1, i=1 gives A1, i=2 gives B1, so the
            // sweep ends on B1.
            movingPoints.Add((i % 2) == startSide ? pointA1 : pointB1);
        }

        yield return StartCoroutine(MovingBetweenPoints());
    }

    IEnumerator StartTransforming()
    {

        AudioClip clip1 = (AudioClip)Resources.Load("SoundEffects/Transform");
        transform.GetChild(0).audio.clip = clip1;
        transform.GetChild(0).audio.Play();

        // Cycles laser to mines to tiles and back to laser; the else branch covers tiles.
        if (currentWeapon == Weapons.laser)
        {
            transform.GetChild(0).animation.Play("laserToMine");
            currentWeapon = Weapons.mines;
        }
        else if (currentWeapon == Weapons.mines)
        {
 
            transform.GetChild(0).animation.Play("mineToStomp");
            currentWeapon = Weapons.tiles;
        }
        else
        {
            transform.GetChild(0).animation.Play("stompToLaser");
            currentWeapon = Weapons.laser;
        }

        // Gives the transform animation a second to play.
        yield return new WaitForSeconds(1);
    }

    private IEnumerator MovingBetweenPoints()
    {
        for (int i = 0; i < movingPoints.Count; i++)
		{
            // Each leg takes up to 5 s; only the last point leads to an attack.
            yield return StartCoroutine(MoveObject(movingPoints[i], 5));

            if(movingPoints.Count - 1 == i)
            {
                yield return StartCoroutine(MoveToRandomAttackPoint(movingPoints[i]));
            }
		}

        // Started rather than yielded, so this coroutine ends and StartIdle carries on by itself.
        StartCoroutine(StartIdle());
    }

    private IEnumerator MoveObject(GameObject endPos, float time)
    {
        // i reaches 1 after time seconds of unpaused play. Because each Lerp starts from the
        // current position, the boss moves fast at first and slows down as it nears the target.
        var i = 0.0f;
        var rate = 1.0f / time;
        while (i < 1.0f)
        {
            // When the game is paused the loop still yields each frame but makes no progress.
            if (Time.timeScale > 0)
            {
                i += Time.deltaTime * rate;
                Vector3 newPosition = Vector3.Lerp(transform.position, endPos.transform.position, i);
               
                transform.position = newPosition;

                Vector3 difference = endPos.transform.position - transform.position;
                // A y gap of 0.6 counts as 0.1, which adds 0.01 to the squared distance.
                difference.y /= distFromCamera;

                float distanceSquared = difference.sqrMagnitude;

                if (currentState == EnemyStates.targeting)
                {
                    currentPosition = transform.position;

                    // Zeroing y and z leaves the per-frame x distance as the speed. lastPosition
                    // is stored whole below and zeroed again on the next frame.
                    lastPosition.y = 0;
                    lastPosition.z = 0;
                    currentPosition.y = 0;
                    currentPosition.z = 0;
                    bool movingLeft = currentPosition.x < lastPosition.x;
                    float speed = (currentPosition - lastPosition).magnitude;
                    float angle = Mathf.Clamp((speed * angleMultiplier), -maxRotation, maxRotation);
                    if (movingLeft)
                        angle *= -1;
                    // The clamped value goes into the raw quaternion x component, not an Euler
                    // angle, and is eased in at 20% per frame.
                    handleRotation.x = angle;
                    transform.rotation = Quaternion.Lerp(transform.rotation, handleRotation, 0.2f);
                   
                    lastPosition = transform.position;
                }
                else
                {
                    transform.rotation = startRotation;
                }

                // Stops early once within about 0.1 of the target, after this frame's rotation is
                // applied.
                if (distanceSquared < 0.01f)
                    break;
            }

            yield return null;
        }
    }

    private IEnumerator StartAttack()
    {

        currentState = EnemyStates.attacking;

        // Each weapon plays its animation, waits for the windup, spawns its effect 1.4 in front of
        // and 0.3 below the boss, and holds for 3 s.
        switch (currentWeapon)
        {
            case Weapons.laser:
                transform.GetChild(0).animation.Play("shootLaser");
                yield return new WaitForSeconds(0.6f);

                AudioClip clip1 = (AudioClip)Resources.Load("SoundEffects/Laser_fire");
                transform.GetChild(0).audio.clip = clip1;
                transform.GetChild(0).audio.Play();

                Object particlePath = Resources.Load("Particles/EndbossLaser");
                GameObject particleEffect = Instantiate(particlePath) as GameObject;
                Vector3 newPosition = transform.position;
                newPosition.z -= 1.4f;
                newPosition.y -= 0.3f;
                particleEffect.transform.position = newPosition;
                // Parented to the gun so the laser follows the boss; it is removed after the 3 s
                // hold.
                particleEffect.transform.parent = transform.GetChild(0).FindChild("Endboss_rotate").transform.FindChild("Endboss_Gun").transform;

                yield return new WaitForSeconds(3);
                Destroy(particleEffect);
                break;

            case Weapons.mines:
                transform.GetChild(0).animation.Play("dropMine");
                yield return new WaitForSeconds(0.7f);

                AudioClip clip2 = (AudioClip)Resources.Load("SoundEffects/Minedrop");
                transform.GetChild(0).audio.clip = clip2;
                transform.GetChild(0).audio.Play();

                Object mineEffectPath = Resources.Load("Particles/EndbossMine");
                GameObject mineEffect = Instantiate(mineEffectPath) as GameObject;
                Vector3 minePosition = transform.position;
                minePosition.z -= 1.4f;
                minePosition.y -= 0.3f;
                mineEffect.transform.position = minePosition;

                Object minePath = Resources.Load("Enemies/Mine");
                // Not parented, so the mine stays where it was dropped.
                GameObject mine = Instantiate(minePath) as GameObject;
                mine.transform.position = minePosition;

                yield return new WaitForSeconds(3);
                break;

            case Weapons.tiles:
                transform.GetChild(0).animation.Play("stompTile");
                yield return new WaitForSeconds(0.8f);

                AudioClip clip3 = (AudioClip)Resources.Load("SoundEffects/Endboss_stomp");
                transform.GetChild(0).audio.clip = clip3;
                transform.GetChild(0).audio.Play();
                Object stompPath = Resources.Load("Particles/EndbossStomp");
                GameObject stomp = Instantiate(stompPath) as GameObject;
                Vector3 stompPosition = transform.position;
                stompPosition.z -= 1.4f;
                stompPosition.y -= 0.3f;
                stomp.transform.position = stompPosition;
                // Removes the Tile nearest to the point in front of the boss.
                Destroy(GetNearestTaggedObject("Tile"));

                yield return new WaitForSeconds(3);
                break;
        }
    }

    private IEnumerator MoveToRandomAttackPoint(GameObject endPos)
    {
        // 0 attacks at the sweep end. For 1 to 3 the boss moves to point 2, 3 or 4 on the same
        // side over 50/60 × n seconds, so n=2 takes about 1.67 s, and then attacks.
        int randomNumber = Random.Range(0, 4);

        if (randomNumber == 0)
        {
            yield return StartCoroutine(StartAttack());
        }
        else
        {
            GameObject point = endPos;

            float duration = (50f / 60) * randomNumber;
 
            if (randomNumber == 1)
            {
                // Any endPos other than A1 counts as the B side.
                point = (endPos == pointA1) ? pointA2 : pointB2;
            }
            else if (randomNumber == 2)
            {
                point = (endPos == pointA1) ? pointA3 : pointB3;
            }
            else if (randomNumber == 3)
            {
                point = (endPos == pointA1) ? pointA4 : pointB4;
            }

            yield return StartCoroutine(MoveObject(point, duration));

            yield return StartCoroutine(StartAttack());
        }

        if (berserk == true && Random.Range(0, 2) == 0)
        {
            // Repeats with the same endPos, so the next move again picks a point on that side.
            yield return StartCoroutine(MoveToRandomAttackPoint(endPos));
        }

        yield return null;
    }

    GameObject GetNearestTaggedObject(string searchTag)
    {
        // Squared distances from a point 1.4 in front of the boss, matching where the stomp lands.
        // Returns null if nothing has the tag.
        float nearestDistanceSqr = Mathf.Infinity;
        GameObject[] taggedGameObjects = GameObject.FindGameObjectsWithTag(searchTag);
        GameObject nearestObj = null;
        Vector3 transformPos = transform.position;
        transformPos.z -= 1.4f;

        foreach (GameObject obj in taggedGameObjects)
        {
            Vector3 objectPos = obj.transform.position;
            float distanceSqr = (objectPos - transformPos).sqrMagnitude;

            if (distanceSqr < nearestDistanceSqr)
            {
                nearestObj = obj;
                nearestDistanceSqr = distanceSqr;
            }
        }

        return nearestObj;
    }

    private enum EnemyStates
    {
        idle = 0,
        flying = 1,
        targeting = 2,
        attacking = 3,
        transforming = 4,
        /// <summary>
        /// The values skip 5.
        /// </summary>
        hit = 6,
        dying = 7
    }

    /// <summary>
    /// This order matches the cycle used by StartTransforming.
    /// </summary>
    private enum Weapons
    {
        laser = 0,
        mines = 1,
        tiles = 2
    }
}
