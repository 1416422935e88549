using UnityEngine;

/// <summary>
/// Rotating enemy that swings a bomb around itself and changes its orbit radius after every full
/// turn until an EMP reaches it.
/// </summary>
public class DancerEnemy : MonoBehaviour {

    public GameObject ball;
    public float RotateTimer;
    public float CurPositionx;
    public float CurPositiony;
    public float CurPositionz;
    //These variables are all needed for the dancer's movement
    public Transform Dancer;
    public Transform DancerHead;
    public Transform DancerDevice;
    public Transform DancerPlaneOne;
    public Transform DancerPlaneThree;
    public GameObject Projectile;
    public GameObject bombPlaneOne;
    public GameObject bombPlaneThree;
    
    private float empDist = 100;
    private bool returnDancer = true;
    private bool AchievementCounter = true;

    private float RotateSpeed = 1;
    private float PlaneRotateSpeed = 150;
    private float OldPos = 1;
    private float NewPos = 1;
    private float CurPos = 1;

    public float RoundPerSecond = 0.5f;

    void Start () {
        Dancer.animation["Dancer Animation"].speed = 1;
        // Starting at 1% of the clip length skips the very first frame of the animation.
        Dancer.animation["Dancer Animation"].time = Dancer.animation["Dancer Animation"].length / 100;
        Dancer.animation.Play("Dancer Animation");

    }

    void Update() {

        // The distance is sampled only while the EMP is active and has not yet hit, so once it
        // drops under the range it stays frozen there and the dancer stays off.
        if (GameplayManager.empActive && empDist > GameplayManager.maxEmpDist)
        {
            empDist = Vector3.Distance(transform.position, ball.transform.position); //Measure the distance to the player
        }

        if (empDist > GameplayManager.maxEmpDist) //If the right ball has entered the range
        {
            FindClosestBall(); //First, we take the closest ball to our turret
            Position(); //Rotation of the turret and platforms
            Rotation(); //Rotation of the turret and platforms
        }

        // returnDancer makes this shutdown run once; without it the parts would be destroyed and
        // the reverse animation restarted every frame.
        if (empDist < GameplayManager.maxEmpDist && returnDancer) //If the EMP hits the turret
        {

            if (AchievementCounter) //This part counts the number of enemies powered down
            {
                GameplayManager.PowerdownCounter++;
                AchievementCounter = false;
            }
            Destroy(Projectile); //All parts get destroyed
            Destroy(bombPlaneOne);
            Destroy(bombPlaneThree);
            // Speed -1 starting from the clip's full length plays the dancer animation backwards
            // from its end.
            Dancer.animation["Dancer Animation"].speed = -1; //Return the dancer a little
            Dancer.animation["Dancer Animation"].time = Dancer.animation["Dancer Animation"].length;
            Dancer.animation.Play("Dancer Animation");
            returnDancer = false;
        }
    }
    /// <summary>
    /// On a tie the left ball is chosen.
    /// </summary>
    void FindClosestBall() //This part makes sure the dancer always rotates to the closest ball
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
    /// Runs every frame but only does work once RotateTimer reaches 360, that is once per full
    /// turn.
    /// </summary>
    void Position()
    {

        //These interchangeable x, y and z positions are there to set up range of the bombs. It makes sure that the dancer has a random speed every turn
        CurPositionx = transform.position.x; //Drops the bombs above its own x location instead of the ball's x position
        CurPositiony = transform.position.y; //Makes sure the projectile always has the right height compared to the dancer
        CurPositionz = transform.position.z;

        // Skips everything once any bomb part has been destroyed, for example after an EMP hit.
        if (Projectile == null || DancerPlaneOne == null || DancerPlaneThree == null)
        {
            return;
        }
        else if (RotateTimer >= 360) //Every full turn
        {
            // The int overload of Random.Range excludes the maximum, so NewPos is 1, 2 or 3.
            NewPos = Random.Range(1, 4); //The new speed of the platforms
            if (NewPos == 1) //Makes sure the platforms match with the new range of the platforms
            {
                DancerPlaneThree.transform.localScale = new Vector3(1.75f, 1.75f, 0);
            }
            if (NewPos == 2)
            {
                DancerPlaneThree.transform.localScale = new Vector3(3.25f, 3.25f, 0);
            }
            if (NewPos == 3)
            {
                DancerPlaneThree.transform.localScale = new Vector3(4.75f, 4.75f, 0);
            }
            // The bomb is moved to the radius chosen on the previous turn, so plane one and the
            // projectile lag one turn behind plane three, which already shows the new radius.
            if (OldPos == 1) //Here we locate the old possition of the bomb
            {
                Projectile.transform.position = new Vector3(CurPositionx, CurPositiony + 0.75f, CurPositionz + -1.25f);
                DancerPlaneOne.transform.localScale = new Vector3(1.75f, 1.75f, 0);
            }
            if (OldPos == 2)
            {
                Projectile.transform.position = new Vector3(CurPositionx, CurPositiony + 0.75f, CurPositionz + -2.25f);
                DancerPlaneOne.transform.localScale = new Vector3(3.25f, 3.25f, 0);
            }
            if (OldPos == 3)
            {
                Projectile.transform.position = new Vector3(CurPositionx, CurPositiony + 0.75f, CurPositionz + -3.25f);
                DancerPlaneOne.transform.localScale = new Vector3(4.75f, 4.75f, 0);
            }
            // CurPos drives the turn speed in Rotation, so the bomb's angular speed follows the
            // radius it was just placed on.
            CurPos = OldPos;
            OldPos = NewPos;

            RotateTimer = 0;
        }
    }

    void Rotation()//Here the entire dancer rotates around its own axie
    {

        if (Projectile == null || DancerPlaneOne == null || DancerPlaneThree == null)
        {
            return;
        }

        DancerHead.transform.LookAt(DancerDevice);
        // Dividing by CurPos keeps the linear speed of the bomb similar: at 0.5 rounds per second
        // a radius-3 orbit takes 6 s per turn against 2 s for radius 1.
        RotateSpeed = 1 * Time.deltaTime * RoundPerSecond * -360 / CurPos;
        // Uses the same magnitude as RotateSpeed with a positive sign, so the timer counts the
        // degrees actually turned.
        RotateTimer += 1 * Time.deltaTime * RoundPerSecond * 360 / CurPos; //This timer makes sure the dancer changes speed every turn
        DancerPlaneThree.transform.Rotate(Vector3.back * Time.deltaTime * PlaneRotateSpeed / NewPos);
        Projectile.transform.RotateAround(Dancer.position, Vector3.up, RotateSpeed);
    }
}
