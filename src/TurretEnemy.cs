using UnityEngine;

 /// <summary>
 /// Turret that locks onto the nearest ball, fires after a delay while that ball is in range, and is
 /// switched off for good by an EMP.
 /// </summary>
 public class TurretEnemy : MonoBehaviour {

    //These public variables are for dragging the turret parts
    public GameObject Turret;
    public GameObject laser;
    public GameObject ball;

    private bool fired = false;
    private int fireCount = 0;

    //These options are for the options menu
    public GameObject TurretActi;
    public Texture TurretActi1;
    public Texture TurretActi2;
    public Texture TurretActi3;
    public bool singleShot = false;

    private float currentSuspense = 0;
    private float currentCoolDownTime = 0;
    private float empDist = 100; //This is for the EMP activating
    private bool returnTurret = true;
    private bool AchievementCounter = true;

   // These are the variables you can set in Unity
    public float shotForce = 100; //The velocity of the projectile
    public float shootingRange = 10; //The range in which the turret shoots
    public float fireSuspense = 3; //Time the turret's laser spends on a ball before it shoots
    public float coolDownTime = 0.5f; //Time the turret needs to cool down unless it can no longer shoot a new projectile
    private bool lockOnTarget = true; 

    void Start () {
        Turret.animation["up"].speed = 1;
        Turret.animation["up"].time = Turret.animation["up"].length / 100;
        Turret.animation.Play("up");
    }

	void Update () {
        // As with the dancer, the distance stops being sampled once it is under the EMP range, so
        // the shutdown is final.
        if (GameplayManager.empActive && empDist > GameplayManager.maxEmpDist)
        {
            empDist = Vector3.Distance(transform.position, ball.transform.position); //The distance to the closest ball is measured
        }
        // returnTurret makes sure the achievement count and the lowering animation happen only
        // once.
        if (empDist < GameplayManager.maxEmpDist && returnTurret) //If the EMP hits the turret
        {

            if (AchievementCounter)
            {
                GameplayManager.PowerdownCounter++;
                AchievementCounter = false;
            }
            Destroy(laser);
            Destroy(TurretActi);//Destroys the turrets eye
            // Playing the clip backwards from its end lowers the turret.
            Turret.animation["up"].speed = -1; //Makes it go down
            Turret.animation["up"].time = Turret.animation["up"].length;
            Turret.animation.Play("up");


            returnTurret = false;

        }
        if (empDist > GameplayManager.maxEmpDist) //If the ball is within range
        {
            FindClosestBall();
            
            if (ball) //This makes sure the turret doesnt immediately shoot or turn away from your ball
            {
                if (lockOnTarget)
                {
                    lockOnTarget = false;
                }
                // Aiming at y = 100 directly over the ball; together with the 270 degree roll
                // below, transform.right points at the ball, which Fire uses as the barrel
                // direction.
                Vector3 targetPos = new Vector3(ball.transform.position.x, 100, ball.transform.position.z); //The height of the turret's target
                transform.LookAt(targetPos); //The turret looks at the height we set
                transform.rotation *= Quaternion.Euler(0, 0, 270); //It needs to be rotated correctly

                // With singleShot set, after the first shot this branch is skipped and the else-if
                // is false, so the turret never fires again.
                if (!fired && InShootingRange()) //If the turret hasn't fired
                {
                    // && binds tighter than ||, so this reads (first shot and singleShot) or not
                    // singleShot.
                    if (fireCount == 0 && singleShot || !singleShot) //EITHER we only have to fire once and it's the first time OR we can shoot several times
                    {
                        // The charge is only reset by Fire, so time spent out of range earlier
                        // still counts toward the next shot.
                        currentSuspense += Time.deltaTime; //The timer linked with the time needed for the turret to fire
                        if (currentSuspense >= fireSuspense) //Once the timer surpasses the fire time
                        {
                            Fire(); //The turret fires
                        }
                    }
                }
                else if (!singleShot) //If the turret can't be shot once
                {

                    currentCoolDownTime += Time.deltaTime; //The timer linked with the cooldown of the turret
                    if (currentCoolDownTime >= coolDownTime) //If the timer surpasses the cooldown time
                    {
                        fired = false; //The turret can fire again
                        currentCoolDownTime = 0; //The timer is reset
                        lockOnTarget = true;
                    }
                }
            }
        } 

    }

    void FindClosestBall()
    {
        float distToLeft = Vector3.Distance(transform.position, LoadLevel.balls.left.transform.position);
        float distToRight = Vector3.Distance(transform.position, LoadLevel.balls.right.transform.position);

        if (distToRight < distToLeft)
        {
            ball = LoadLevel.balls.right;
        }
        else
        {
            ball = LoadLevel.balls.left;
        }
    }

    /// <summary>
    /// Slerps toward the target and then applies the same 270 degree roll as the snap aim.
    /// </summary>
    void SmoothLookAt(Vector3 target, float smooth) 
    {
        //These functions were first intended to smoothen the camera turn when the turret is firing. But this makes it a lot harder to hit, because the turret can lag a little behind
        Vector3 relative = target - transform.position;
        Quaternion toRotation = Quaternion.LookRotation(relative);
        transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * smooth);
        transform.rotation *= Quaternion.Euler(0, 0, 270);
    }

    bool InShootingRange()
    {
        // Requires ball to be set; Update only calls this after checking it.
        float dist = Vector3.Distance(transform.position, ball.transform.position);

        return dist < shootingRange;
    }

    void Fire()
    {
        AudioClip clip = (AudioClip)Resources.Load("SoundEffects/Turret_fire");
        audio.clip = clip;
        audio.Play();
        GameObject particle = Instantiate(Resources.Load("Particles/GunFire")) as GameObject; //A muzzleflash
        // 0.6 along right (the barrel) and 0.6 along forward puts the spawn near the muzzle.
        particle.transform.position = transform.position + transform.right * 0.6f + transform.forward * 0.6f; //Almost at the end of the turret
        particle.transform.rotation = transform.rotation; //In the direction of the turret
               
        GameObject projectile = Instantiate(Resources.Load("Projectiles/TurretProjectile"), transform.position + transform.right * 0.6f + transform.forward * 0.6f, transform.rotation) as GameObject; //Setting up the projectile
        projectile.rigidbody.AddForce(transform.right * shotForce); //Launches the projectile forward at the given force
        fired = true; //The turret fired
        currentSuspense = 0; //The timer is reset
        fireCount++; //We save the amount of times the turret has been fired
        
    }

    /// <summary>
    /// Eye texture by time to the shot: texture 1 under 2 s, texture 2 under 1 s, texture 3 once
    /// fired. With more than 2 s left the current texture stays.
    /// </summary>
    void OnGUI()
    {
        if (empDist > GameplayManager.maxEmpDist)
        {
            float remainingSuspense = fireSuspense - currentSuspense;

            if (fired)
            {
                TurretActi.renderer.material.mainTexture = TurretActi3;
            }
            else if (remainingSuspense < 1)
            {
                TurretActi.renderer.material.mainTexture = TurretActi2;
            }
            else if (remainingSuspense < 2)
            {
                TurretActi.renderer.material.mainTexture = TurretActi1;
            }
        }
    }
}
