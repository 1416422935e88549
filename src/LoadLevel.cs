/*
 * Reads a comma-separated level layout and streams it into the scene as rows of tiles, enemies and
 * pickups across two lanes. The layout comes from a text file in persistentDataPath when one
 * exists, otherwise from a Resources asset. Start builds the first fourteen rows and spawns the
 * two balls and two handles. Each frame LateUpdate pushes the handles forward, snaps each ball
 * onto its handle and lets moveCamera drop the oldest row and add one new row per unit of camera
 * travel. Update runs the intro and outro transitions, cursor fading, ball-following particle
 * pairs, camera drift after a ball dies, and keyboard, stick and touch steering. These parts share
 * state through static flags and the static balls and handles pairs; on level26 the layout also
 * grows with boss phase files as it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Uses the inherited camera property, so it must sit on a GameObject with a Camera. It also needs
/// a main camera with Thumbs and Thumbs2 children, a scene object named tiles, and prefabs under
/// Resources such as Ball, ShockHandleLeft, ShockHandleRight and the Tiles, Enemies and Pickups
/// folders.
/// </summary>
public class LoadLevel : MonoBehaviour
{
    /// <summary>
    /// Holds the ball pair. The static balls field below keeps the live pair, so it can be read
    /// without a reference to this component.
    /// </summary>
    public struct ballsStruct
    {
        public GameObject left;
        public GameObject right;
    }

    /// <summary>
    /// Holds the handle pair. Like balls, it is exposed through a static field.
    /// </summary>
    public struct handlesStruct
    {
        public GameObject left;
        public GameObject right;
    }

    /// <summary>
    /// Start destroys scene objects named level0 through level26 except the current one, so its
    /// loop visits TOTAL_LEVELS + 1 names.
    /// </summary>
    private const int TOTAL_LEVELS = 26;

    /// <summary>
    /// Set in Start to the same objects as leftBall, rightBall, leftHandle and rightHandle.
    /// Steering, moveBalls, moveHandles and the dead-ball camera logic all go through these static
    /// pairs.
    /// </summary>
    public static ballsStruct balls;
    public static handlesStruct handles;

    public string[] levels;
    public GameObject[] levelEnvironments;
    /// <summary>
    /// leftColor tints the left ball, the left handle and tile children in columns above 5, which
    /// is x &gt; 0. rightColor tints the other side.
    /// </summary>
    public Color leftColor = Color.blue;
    public Color rightColor = Color.red;

    public int checkpointLength = 10;

    /// <summary>
    /// row is the z of the next spawned row and the count of layout lines consumed. lastRow and
    /// lastSpawnRow hold the integer camera z at the last row removal and the last spawn, and both
    /// start at 0. rowCount is the first index PopulateRows reads. minusCount is the total number
    /// of lines requested, which sets the lowest index PopulateRows may reach.
    /// </summary>
    private int row,
                lastRow,
                lastSpawnRow,
                rowCount,
                minusCount;
    /// <summary>
    /// Layout lines are consumed from the end toward the front, so the file's last line becomes row
    /// 0. While minusCount equals row, row r comes from index Length - 1 - r.
    /// </summary>
    private string[] levelArray;
    /// <summary>
    /// Holds one list per spawned row, oldest first. moveCamera destroys and removes rows[0] as the
    /// camera passes it.
    /// </summary>
    List<List<GameObject>> rows = new List<List<GameObject>>();
    /// <summary>
    /// Warning and Warning2 are the camera children Thumbs and Thumbs2, toggled as hints only in
    /// levels 1 to 6.
    /// </summary>
    private GameObject Warning, Warning2, leftHandle, rightHandle;
    public GameObject leftBall, rightBall;

    // variables to change the hand position
    public GameObject LeftFadeHandle, RightFadeHandle;
    /// <summary>
    /// Children of the two fade handles. All four renderers take their colour from LHfadeColor
    /// every frame.
    /// </summary>
    private GameObject LeftHandleFade,RightHandleFade,LeftShadowFade,RightShadowFade;
    /// <summary>
    /// Lerp rate per second for the ball transition. With 1 at 60 fps, each frame closes about 1.7%
    /// of the remaining gap.
    /// </summary>
    private float smooth = 1.0f;
    /// <summary>
    /// Copied from the left fade material with alpha set to 0 in Start. Only its alpha changes
    /// afterwards, and it is written to all four cursor materials.
    /// </summary>
    private Color LHfadeColor;
    /// <summary>
    /// While ballTransition is true, the balls float without gravity and ease toward y = 0.5.
    /// playEffect lets one start effect or one finish effect spawn, then is cleared.
    /// </summary>
    public static bool ballTransition = true, playEffect = true;

    // variables added for Particles
    public GameObject Explosion,
                        Holopath,
                        BeamUp,
                        BeamDown,
                        EMP,
                        JumpBall,
                        PowerUp,
                        Slow,
                        Speed,
                        Shield1,
                        Shield2;

    //variables for particles
    public static bool EMPEffect,
                        JumpBallEffectLeft,
                        JumpBallEffectRight,
                        PowerUpEffect,
                        SlowEffect,
                        SpeedEffect,
                        ShieldEffect1,
                        ShieldEffect2,
                        DeactivateEffect;

    /// <summary>
    /// For EMP, shield, power-up, slow and speed, the odd-numbered instance follows the left ball
    /// and the even-numbered one follows the right ball.
    /// </summary>
    private GameObject EMPparticleEffect1,
                        EMPparticleEffect2,
                        JumpBallparticleEffect1,
                        JumpBallparticleEffect2,
                        PowerUpparticleEffect1,
                        PowerUpparticleEffect2,
                        SlowparticleEffect1,
                        SlowparticleEffect2,
                        SpeedparticleEffect1,
                        SpeedparticleEffect2,
                        ShieldparticleEffect1,
                        ShieldparticleEffect2,
                        ShieldparticleEffect3,
                        ShieldparticleEffect4;

    // variables for levelLenght
    private float leftPosX, 
                    leftPosZ, 
                    rightPosX, 
                    rightPosZ;
    /// <summary>
    /// Targets for the transition Lerp: the lane x (3 or -2), height 0.5 and the ball's own current
    /// z. In effect only x and y are eased.
    /// </summary>
    private Vector3 newLeftPos, 
                    newRightPos;
    /// <summary>
    /// The holding flags record whether a touch currently grabs each handle. whichHandle and
    /// moveHandle set them, and moveHandle's side test and the tutorial hints in Update read them.
    /// </summary>
    private bool PlaySecondEffect,
                holdingLeftHandle,
                holdingRightHandle;

    //BEgin Variables for the horizoAlternative camera
    private int levelLength;
    public static int currentPhase = 1; //Only used in the endboss level to keep track of BossPhase
    /// <summary>
    /// Starts at 0.5, midway between the lanes at x = 3 and x = -2. Update clamps it to [-1, 0.5]
    /// once the right ball dies and to [0.5, 1.5] once the left ball dies.
    /// </summary>
    private float horizontalCamOffset = 0.5f; 
    //this variable can be changed to move the camera horizontal, has to be clampt
    //END Of the VARAIABLES for the hoORIZO Camera

    // progress bar textures
    Texture2D emptyProgressBar;
    Texture2D fullProgressBar;

    /// <summary>
    /// Order matters here. Static flags are reset before anything spawns, and the layout is loaded
    /// before the first PopulateRows. rows.Count after that first fill then places the camera,
    /// balls and handles.
    /// </summary>
    void Start()
    {
        Warning = Camera.mainCamera.transform.Find("Thumbs").gameObject;
        Warning2 = Camera.mainCamera.transform.Find("Thumbs2").gameObject;

        //Referencing the variables for the cursor Position for the show Where is gonna appear to the ball
        LeftHandleFade = LeftFadeHandle.transform.FindChild("LeftHandle").gameObject;
        RightHandleFade = RightFadeHandle.transform.FindChild("RightHandle").gameObject;
        LeftShadowFade = LeftFadeHandle.transform.FindChild("LeftShadow").gameObject;
        RightShadowFade = RightFadeHandle.transform.FindChild("RightShadow").gameObject;
       
        // default color for the fade
        LHfadeColor = LeftHandleFade.renderer.material.color;
        // The cursor starts fully transparent, so the transition in Update fades it in from zero.
        LHfadeColor.a=0.0f;
        //END

        //Associacion for the Particles-----------------------------
        currentPhase = 1;

        // Static fields survive a scene reload, so these requests are cleared here to keep a
        // previous run's effects from firing on load.
        EMPEffect = false;
        JumpBallEffectLeft = false;
        JumpBallEffectRight = false;
        PowerUpEffect = false;
        SlowEffect = false;
        SpeedEffect = false;
        DeactivateEffect = false;
        Finish.Finished = false;
        playEffect = true;
        ballTransition = true;
        //END of the Association for the variables---------------

        // associate progress bar textures
        emptyProgressBar = Resources.Load("Icons/progress_level_holder") as Texture2D;
        fullProgressBar = Resources.Load("Icons/progress_level_gradient") as Texture2D;

        // Clears stored powerup names and the powerup flag before the level builds.
        ResetPlayerPrefs();

        string tileString = string.Empty;
        StreamReader streamReader = null;

        // A file named after the level in persistentDataPath takes precedence over the built-in
        // Resources text asset of the same name.
        if (File.Exists(Application.persistentDataPath + "/" + PlayerPrefs.GetString("currentLevel") + ".txt"))
        {
            streamReader = File.OpenText(Application.persistentDataPath + "/" + PlayerPrefs.GetString("currentLevel") + ".txt");
            tileString = streamReader.ReadToEnd();
            streamReader.Close();
        }
        else
        {
            TextAsset txt = Resources.Load(PlayerPrefs.GetString("currentLevel")) as TextAsset;
            tileString = txt.text;
        }

        // A checkpoint counts as reached only when the stored value is exactly the string True. An
        // absent key or any other value starts from the beginning.
        string checkPoint = PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel"));

        // If the text ends with a newline, the split keeps an empty last entry. That entry yields
        // one empty column, no tile and an empty row list.
        levelArray = tileString.Split('\n');
        // A reached checkpoint skips the first 66 layout rows. row and minusCount move together,
        // so PopulateRows starts at index Length - 67.
        row = (checkPoint == "True") ? 66 : 0;
        minusCount = (checkPoint == "True") ? 66 : 0;
        rowCount = levelArray.Length - 1;

        // Fourteen rows are built up front whether or not a checkpoint was reached. moveCamera
        // adds later rows one at a time.
        int spawn = (checkPoint == "True") ? 14 : 14;

        // level26 goes through PopulateEndbossRows, but this first call never loads a phase file
        // because that needs a request of exactly one row.
        if(PlayerPrefs.GetString("currentLevel") == "level26")
        {
            PopulateEndbossRows(spawn);
        }
        else
        {
            PopulateRows(spawn);
        }

        // start camera at first spawn
        camera.transform.position = new Vector3(horizontalCamOffset, 5, row - 2 - rows.Count);
        // After the first fill, row - rows.Count is the z of the first spawned row. Without a
        // checkpoint that is 14 - 14 = 0, so the camera sits at z = -2 looking at z = 0. With a
        // checkpoint it is 80 - 14 = 66, so the camera sits at 64.
        camera.transform.LookAt(new Vector3(horizontalCamOffset, 0, row - rows.Count));

        // sets first person camera fov
        float screenRatio = (float)Screen.height / Screen.width;
		// Height-to-width ratios of 0.75 or more, such as 4:3, get 70 degrees. Ratios below 0.6,
		// such as 16:9 at 0.5625, get 58. Ratios in between keep the camera's existing field of
		// view.
		if (screenRatio >= 0.75f)
		{
			camera.fieldOfView = 70;
		}
		else if (screenRatio < 0.6f)
		{
			camera.fieldOfView = 58;
		}

        int spawnRow = rows.Count;
        levelLength = levelArray.Length;

        // Balls and handles go to startRow - spawnRow. Without a checkpoint that is 14 - 14 = 0,
        // the first row. With one it is 80 + 4 - 14 = 70, four rows past the first spawned row at
        // 66.
        int startRow = (checkPoint == "True") ? row + 4 : row;

        leftBall = Instantiate(Resources.Load("Ball")) as GameObject;
        leftBall.transform.GetChild(0).gameObject.SetActiveRecursively(false);
        // The balls spawn 5 units up on their lanes, left at x = 3 and right at x = -2. The
        // transition in Update then lowers them toward y = 0.5.
        leftBall.transform.position = new Vector3(3, 5, startRow - spawnRow);
        leftBall.renderer.material.SetColor("_GlowColour", leftColor);
        balls.left = leftBall;

        rightBall = Instantiate(Resources.Load("Ball")) as GameObject;
        rightBall.transform.GetChild(0).gameObject.SetActiveRecursively(false);
        rightBall.transform.position = new Vector3(-2, 5, startRow - spawnRow);
        rightBall.renderer.material.SetColor("_GlowColour", rightColor);
        balls.right = rightBall;

        leftHandle = Instantiate(Resources.Load("ShockHandleLeft")) as GameObject;
        // Handles sit half a unit behind the ball at y = 0.6. From the first LateUpdate, moveBall
        // puts each ball 1.5 units ahead of its handle, one unit further than its spawn z.
        leftHandle.transform.position = new Vector3(3, 0.6f, startRow - 0.5f - spawnRow);
        leftHandle.transform.GetChild(0).gameObject.renderer.material.SetColor("_GlowColour", leftColor);
        handles.left = leftHandle;

        rightHandle = Instantiate(Resources.Load("ShockHandleRight")) as GameObject;
        rightHandle.transform.position = new Vector3(-2, 0.6f, startRow - 0.5f - spawnRow);
        rightHandle.transform.GetChild(0).gameObject.renderer.material.SetColor("_GlowColour", rightColor);
        handles.right = rightHandle;

        // ---- load correct level ---- //

        GameObject currentLevel = GameObject.Find(PlayerPrefs.GetString("currentLevel"));

        // jump to checkpoint
        string levelNumberRaw = PlayerPrefs.GetString("currentLevel").Replace("level", string.Empty);
        // A suffix longer than two characters is not parsed and leaves levelNumber at 0. level7
        // gives 7 and level26 gives 26; a non-numeric short suffix makes int.Parse throw.
        bool isLongLevel = levelNumberRaw.Length > 2;

        int levelNumber = 0;

        if(!isLongLevel)
        {
            levelNumber = int.Parse(levelNumberRaw);
        }

        if (currentLevel)
        {
            currentLevel.SetActiveRecursively(true); 
        }

        // Destroys every level0 to level26 object except the one for levelNumber. For a long name
        // levelNumber is 0, so level0 is spared; that level's own object was activated above and
        // is not among these names.
        for (int i = 0; i <= TOTAL_LEVELS; i++)
        {
            if (i == levelNumber)
            {
                continue;
            }

            currentLevel = GameObject.Find("level" + i);

            if (currentLevel)
            {
                Destroy(currentLevel);
            }
        }

        // ---- END load correct level ---- //

        if (!GameplayManager.instance.countdownEnded && GameplayManager.instance.clickedStart)
        {
            // Clearing clickedStart keeps Update's copy of this check idle until clickedStart is
            // set again.
            GameplayManager.instance.startCountdown = true;
            GameplayManager.instance.clickedStart = false;
        }
    }

    private void ToggleGodMode()
    {
    }

    /// <summary>
    /// The transition, cursor fade, effects and dead-ball camera drift run every frame. Steering
    /// and tutorial hints come last and are skipped whenever the time scale is not exactly 1.
    /// </summary>
    void Update()
    {
        //When clicked on start it start counting down
        if (!GameplayManager.instance.countdownEnded && GameplayManager.instance.clickedStart)
        {
            GameplayManager.instance.startCountdown = true;
        }

        //At the end of the Coundowntimer they start moving 
        if(GameplayManager.instance.countdownEnded && Finish.Finished == false)
        {
            // These are switched off once play starts, but the transition block below reactivates
            // them on every frame where ballTransition is true. They therefore stay off only after
            // ballTransition becomes false.
            LeftFadeHandle.SetActiveRecursively(false);
            RightFadeHandle.SetActiveRecursively(false);
        }

        //Moving the Cursor with the hands and defining he position to the ball
        LeftFadeHandle.transform.position = leftHandle.transform.position;
        RightFadeHandle.transform.position = rightHandle.transform.position;
        // Ball positions are cached once here and reused by every effect placement and transition
        // target below.
        leftPosX = leftBall.transform.position.x;
        leftPosZ = leftBall.transform.position.z;
        rightPosX = rightBall.transform.position.x;
        rightPosZ = rightBall.transform.position.z;
        newLeftPos = new Vector3(3, 0.5f, leftPosZ);
            newRightPos = new Vector3(-2, 0.5f, rightPosZ);
        // get part handleRenderer from main Handle
        Renderer[] leftHandleRenderer = leftHandle.GetComponentsInChildren<Renderer>();
        Renderer[] rightHandleRenderer = rightHandle.GetComponentsInChildren<Renderer>();
        // Before finish, a living ball is shown; after finish, both balls are hidden. A dead
        // ball's renderer is left as it is before finish.
        if(Finish.Finished == false)
        {
            if(leftBall.GetComponent<Ball>().alive)
            {   
                leftBall.renderer.enabled = true;
            }
            if(rightBall.GetComponent<Ball>().alive)
            {
                rightBall.renderer.enabled = true;
            }
        }
        else
        {
            leftBall.renderer.enabled = false;
            rightBall.renderer.enabled = false;
        }

        // here comes all conditions for the ballTransition ------------------------//
        if (ballTransition == true)
        {
            // Two one-shot effects share this flag. The intro effect needs start clicked and no
            // finish; the outro effect needs Finish.Finished. Each clears playEffect, so nothing
            // more spawns until it is set true again.
            if (playEffect == true)
            {
                //Stand-up  on the platform Effects, when countdown finish it Spawn more Effectss
                if (Finish.Finished == false && GameplayManager.instance.clickedStart)
                {
                    // The intro beams and holo paths go at fixed x values near the lanes and at
                    // each ball's current z. Both handles are then hidden while the intro plays.
                    GameObject HolopathLeft = Instantiate(Holopath) as GameObject;
                    HolopathLeft.transform.position = new Vector3(-2.03f, 0.7f, leftPosZ-1.5f);
                    GameObject HolopathRight = Instantiate(Holopath) as GameObject;
                    HolopathRight.transform.position = new Vector3(2.965f, 0.7f, rightPosZ-1.5f);
                    GameObject BeamDownLeft = Instantiate(BeamDown) as GameObject;
                    BeamDownLeft.transform.position = new Vector3(-2f, 1.5f, leftPosZ);
                    GameObject BeamDownRight = Instantiate(BeamDown) as GameObject;
                    BeamDownRight.transform.position = new Vector3(3, 1.5f, rightPosZ);

                    playEffect = false;
                    foreach (Renderer rendering in leftHandleRenderer)
                    {
                        rendering.enabled = false;
                    }
                    foreach (Renderer rendering in rightHandleRenderer)
                    {
                        rendering.enabled = false;
                    }
                }
                //FInish the level and Start the effects For the platform-> Stand On Click on end surface
                if (Finish.Finished == true)
                {
                    // The outro versions follow each ball's current x. The balls are hidden, so
                    // only the beams stay visible.
                    GameObject HolopathLeft = Instantiate(Holopath) as GameObject;
                    HolopathLeft.transform.position = new Vector3(leftPosX - 0.03f, 0.7f, leftPosZ - 0.72f);
                    GameObject HolopathRight = Instantiate(Holopath) as GameObject;
                    HolopathRight.transform.position = new Vector3(rightPosX - 0.35f, 0.7f, rightPosZ - 0.72f);
                    GameObject BeamUpLeft = Instantiate(BeamUp) as GameObject;
                    BeamUpLeft.transform.position = new Vector3(leftPosX, 0.5f, leftPosZ + 0.5f);
                    GameObject BeamUpRight = Instantiate(BeamUp) as GameObject;
                    BeamUpRight.transform.position = new Vector3(rightPosX, 0.5f, rightPosZ + 0.5f);

                    playEffect = false;

                    foreach (Renderer rendering in leftHandleRenderer)
                    {
                        rendering.enabled = false;
                    }
                    foreach (Renderer rendering in rightHandleRenderer)
                    {
                        rendering.enabled = false;
                    }
                    //disable the balls independence in the end of the level cos the camera will move to the target Smoothly is just for effect
                    leftBall.renderer.enabled = false;
                    rightBall.renderer.enabled = false;
                }
            }
        //Animation Hand Fade Cursos
        LeftFadeHandle.SetActiveRecursively(true);
        RightFadeHandle.SetActiveRecursively(true);
        // These run on every transition frame. Alpha then climbs 0.005 per frame until it passes
        // 0.65, about 130 frames from zero, and after finish falls by the same step until it is
        // below -0.9. The step is per frame, not per second.
        LeftHandleFade.renderer.enabled = true;
        RightHandleFade.renderer.enabled = true;
        LeftShadowFade.renderer.enabled = true;
        RightShadowFade.renderer.enabled = true;

        //Fade in and Out Animation for the cursor
        if (LHfadeColor.a < 0.65 && Finish.Finished == false )
        {LHfadeColor.a += 0.005f ;}
        //Fade Out on Level Finish For Fade Out and Crazy effects on the Cursor
        if (LHfadeColor.a > -0.9 && Finish.Finished == true)
        {LHfadeColor.a -= 0.005f ;}

        //Effect To animate the Ball motion on the platform on The Level Start
        leftBall.rigidbody.useGravity = false;
        rightBall.rigidbody.useGravity = false;
        
        // Each ball moves a deltaTime share of the remaining gap, so y eases from 5 toward 0.5
        // without quite reaching it. At 60 fps the first frame drops about 4.5 × 0.0167 ≈ 0.075.
        // Staying above 0.4 keeps moveBall treating the ball as alive on its handle.
        leftBall.transform.position = Vector3.Lerp(leftBall.transform.position, newLeftPos, Time.deltaTime * smooth);
        rightBall.transform.position = Vector3.Lerp(rightBall.transform.position, newRightPos, Time.deltaTime * smooth);
    }

    // Runs every frame once the transition ends: handles are shown again and gravity is restored
    // to both balls.
    if (ballTransition == false)
    {
            foreach (Renderer rendering in leftHandleRenderer)
            {
                rendering.enabled = true;
            }
            foreach (Renderer rendering in rightHandleRenderer)
            {
                rendering.enabled = true;
            }
            leftBall.rigidbody.useGravity = true;
            rightBall.rigidbody.useGravity = true;
        }

        if (playEffect == false && PlaySecondEffect == true)
        {
            GameObject EffectEnd = Instantiate(Explosion) as GameObject;
            EffectEnd.transform.position = new Vector3(leftPosX, 0.7f, leftPosZ );
            PlaySecondEffect = false;
        }
        // put alpha value into cursor fade
        LeftHandleFade.renderer.material.color = LHfadeColor;
        // One shared alpha drives all four cursor materials, so they fade together.
        RightHandleFade.renderer.material.color = LHfadeColor;
        LeftShadowFade.renderer.material.color = LHfadeColor;
        RightShadowFade.renderer.material.color = LHfadeColor;
        // END alpha value

        if (EMPEffect == true)
        {
            // Each effect flag is a one-shot request. On the frame it is seen, one instance per
            // ball is spawned and the flag is cleared.
            EMPparticleEffect1 = Instantiate(EMP) as GameObject;
            EMPparticleEffect2 = Instantiate(EMP) as GameObject;

            EMPEffect = false;
        }
        // Unity's null comparison is also true for a destroyed object, so a removed effect stops
        // being repositioned.
        if (EMPparticleEffect1 != null)
        {
            EMPparticleEffect1.transform.position = new Vector3(leftPosX, 0.0f, leftPosZ );
        }
        if (EMPparticleEffect2 != null)
        {
            EMPparticleEffect2.transform.position = new Vector3(rightPosX, 0.0f, rightPosZ );
        }

        if (ShieldEffect1 == true)
        {
            ShieldparticleEffect1 = Instantiate(Shield1) as GameObject;
            ShieldparticleEffect2 = Instantiate(Shield1) as GameObject;

            ShieldEffect1 = false;
        }
        if (ShieldparticleEffect1 != null)
        {
            ShieldparticleEffect1.transform.position = new Vector3(leftPosX, 1.0f, leftPosZ );
        }
        if (ShieldparticleEffect2 != null)
        {
            ShieldparticleEffect2.transform.position = new Vector3(rightPosX, 1.0f, rightPosZ );
        }

        if (ShieldEffect2 == true)
        {
            ShieldparticleEffect3 = Instantiate(Shield2) as GameObject;
            ShieldparticleEffect4 = Instantiate(Shield2) as GameObject;

            ShieldEffect2 = false;
        }
        if (ShieldparticleEffect3 != null)
        {
            ShieldparticleEffect3.transform.position = new Vector3(leftPosX, 1.0f, leftPosZ );
        }
        if (ShieldparticleEffect4 != null)
        {
            ShieldparticleEffect4.transform.position = new Vector3(rightPosX, 1.0f, rightPosZ );
        }
        if (PowerUpEffect == true)
        {
            PowerUpparticleEffect1 = Instantiate(PowerUp) as GameObject;
            PowerUpparticleEffect2 = Instantiate(PowerUp) as GameObject;

            PowerUpEffect = false;
        }
        if (PowerUpparticleEffect1 != null)
        {
            PowerUpparticleEffect1.transform.position = new Vector3(leftPosX, 0.0f, leftPosZ );
        }
        if (PowerUpparticleEffect2 != null)
        {
            PowerUpparticleEffect2.transform.position = new Vector3(rightPosX, 0.0f, rightPosZ );
        }

        if (SlowEffect == true)
        {
            SlowparticleEffect1 = Instantiate(Slow) as GameObject;
            SlowparticleEffect2 = Instantiate(Slow) as GameObject;

            SlowEffect = false;
        }
        if (SlowparticleEffect1 != null)
        {
            SlowparticleEffect1.transform.position = new Vector3(leftPosX, 0.5f, leftPosZ );
        }
        if (SlowparticleEffect2 != null)
        {
            SlowparticleEffect2.transform.position = new Vector3(rightPosX, 0.5f, rightPosZ );
        }

        if (SpeedEffect == true)
        {
            SpeedparticleEffect1 = Instantiate(Speed) as GameObject;
            SpeedparticleEffect2 = Instantiate(Speed) as GameObject;
            SpeedEffect = false;
        }
        if (SpeedparticleEffect1 != null)
        {
            SpeedparticleEffect1.transform.position = new Vector3(leftPosX, 0.5f, leftPosZ );
            
        }
        if (SpeedparticleEffect2 != null)
        {
            SpeedparticleEffect2.transform.position = new Vector3(rightPosX, 0.5f, rightPosZ );
        }
        // Deactivation destroys only the speed and slow pairs. EMP, shield and power-up instances
        // are not touched here.
        if (DeactivateEffect == true)
        {
            if (SpeedparticleEffect1 != null)
            {
                Destroy(SpeedparticleEffect1);
            }
            if (SpeedparticleEffect2 != null)
            {
                Destroy(SpeedparticleEffect2);
            }

            if (SlowparticleEffect1 != null)
            {
                Destroy(SlowparticleEffect1);
            }
            if (SlowparticleEffect2 != null)
            {
                Destroy(SlowparticleEffect2);
            }

            DeactivateEffect = false;
        }

        // move camera horizontal when one ball dead
        if (balls.right.GetComponent<Ball>().alive == false)
        {
            // With the right ball dead, the camera slides at 2 units per second toward x = -1 and
            // the field of view shrinks 10 degrees per second down to 55. From 0.5 it reaches -1
            // in 0.75 s. If both balls are dead, only this branch runs.
            horizontalCamOffset -= 1.0f * ((Time.deltaTime) * 2.0f);
            horizontalCamOffset = Mathf.Clamp(horizontalCamOffset, -1.0f, 0.5f);

            float newFOVRight = Camera.mainCamera.fieldOfView - (10f * Time.deltaTime);
            Camera.mainCamera.fieldOfView = Mathf.Clamp(newFOVRight, 55f, 100f);

            // While a ball is dead, a click or space press stores restart as the loading type and
            // starts the loading coroutine. Each press starts another coroutine.
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                PlayerPrefs.SetString("loadingType", "restart");
                StartCoroutine(GameplayManager.instance.LoadingProgress());
            }
        }else if (balls.left.GetComponent<Ball>().alive == false){
            // With the left ball dead, this mirrors the right-ball case, sliding toward x = 1.5.
            // From 0.5 it takes 0.5 s.
            horizontalCamOffset += 1.0f * ((Time.deltaTime) * 2.0f);
            horizontalCamOffset = Mathf.Clamp(horizontalCamOffset, 0.5f, 1.5f);
            
            float newFOVLeft = Camera.mainCamera.fieldOfView - (10f * Time.deltaTime);
            Camera.mainCamera.fieldOfView = Mathf.Clamp(newFOVLeft, 55f, 100f);

            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                PlayerPrefs.SetString("loadingType", "restart");
                StartCoroutine(GameplayManager.instance.LoadingProgress());
            }
        }

        // A time scale of 0, or any slowed value, skips steering, touch and tutorial hints.
        // Everything above has already run this frame.
        if (Time.timeScale != 1.0f)
        {
            return;
        }

        // After finish, no input moves the handles.
        if (Finish.Finished == false)
        {
            // Arrow keys steer the left handle and ball, A and D the right ones; the left stick
            // steers the right handle and the right stick the left one.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                moveHandleLeft(handles.left, balls.left);
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                moveHandleRight(handles.left, balls.left);
            }
            if (Input.GetKey(KeyCode.A))
            {
                moveHandleLeft(handles.right, balls.right);
            }
            if (Input.GetKey(KeyCode.D))
            {
                moveHandleRight(handles.right, balls.right);
            }
            if(Input.GetKey(KeyCode.G))
            {
                ToggleGodMode();
            }
            // Any non-zero stick value moves the handle by the value times 0.12 per frame, so 0.5
            // moves 0.06 units.
            if(Input.GetAxis("LeftStickHorizontal") < 0 || Input.GetAxis("LeftStickHorizontal") > 0)
            {
                moveHandleByStick(handles.right, Input.GetAxis("LeftStickHorizontal"));
            }
            if(Input.GetAxis("RightStickHorizontal") < 0 || Input.GetAxis("RightStickHorizontal") > 0)
            {
                moveHandleByStick(handles.left, Input.GetAxis("RightStickHorizontal"));
            }

            // Up to two touches are read. Began, Ended and Canceled go to whichHandle to grab or
            // release a handle, Moved drags through moveHandle, and Stationary does nothing.
            if (Input.touchCount > 0 && Finish.Finished == false)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase != TouchPhase.Moved && touch.phase != TouchPhase.Stationary)
                {
                    whichHandle(touch.position, touch.phase);
                }
                else
                {
                    if (touch.phase == TouchPhase.Moved)
                    {
                        moveHandle(null, touch.position);
                    }
                }
                if (Input.touchCount > 1)
                {
                    Touch secondTouch = Input.GetTouch(1);
                    if (secondTouch.phase != TouchPhase.Moved && secondTouch.phase != TouchPhase.Stationary)
                    {
                        whichHandle(secondTouch.position, secondTouch.phase);
                    }
                    else
                    {
                        if (secondTouch.phase == TouchPhase.Moved)
                        {
                            moveHandle(null, secondTouch.position);
                        }
                    }
                }
            }
        }

        // Same parse as in Start: level1 to level6 give 1 to 6 and enable the hints, while
        // suffixes longer than two characters give 0 and no hints.
        string levelNumberRaw = PlayerPrefs.GetString("currentLevel");
        levelNumberRaw = levelNumberRaw.Replace("level", string.Empty);

        bool isLongLevel = levelNumberRaw.Length > 2;

        int levelNumber = 0;

        if (!isLongLevel)
        {
            levelNumber = int.Parse(levelNumberRaw);
        }

        // level is between 1 and 6 hide warning if handles are moved the first time
        if (Finish.Finished == false && levelNumber > 0 && levelNumber <= 6)
        {
            // With both handles held, Warning2 hides and Warning is left to moveHandle. Otherwise
            // Warning2 shows and Warning hides.
            if (holdingLeftHandle && holdingRightHandle)
            {
                if (Warning2 != null)
                {
                    Warning2.renderer.enabled = false;
                }
            }
            else
            {
                if (Warning2 != null)
                {
                    Warning2.renderer.enabled = true;
                }
                if (Warning != null)
                {
                    Warning.renderer.enabled = false;
                }
            }
        }
        else
        {
            if (Warning2 != null)
            {
                Warning2.renderer.enabled = false;
            }
            if (Warning != null)
            {
                Warning.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs after Update, so handle x values steered this frame are in place before balls and
    /// camera follow them. Handles advance only after the countdown, while balls and camera track
    /// them from the first frame.
    /// </summary>
    void LateUpdate()
    {
        if (GameplayManager.instance.countdownEnded)
        {
            moveHandles();
        }

        //Moving Balls and Camera away for some seconds before the countdown Starts
        moveBalls();
        moveCamera();
        setCameraHeight();
    }
    /// <summary>
    /// Acts only when the ray hits a Handle-tagged collider. Hits right of x = 0.5, the midpoint
    /// between lanes 3 and -2, belong to the left handle and the rest to the right. Began sets that
    /// side's flag; any other phase passed in clears it.
    /// </summary>
    private void whichHandle(Vector3 pos, TouchPhase touchPhase)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(pos), out hit))
        {
            if (hit.collider.gameObject.tag == "Handle")
            {
                float x = hit.point.x;
                if (x > 0.5f)
                {
                    if (touchPhase == TouchPhase.Began)
                    {
                        holdingLeftHandle = true;
                    }
                    else
                    {
                        holdingLeftHandle = false;
                    }
                }
                else
                {
                    if (touchPhase == TouchPhase.Began)
                    {
                        holdingRightHandle = true;
                    }
                    else
                    {
                        holdingRightHandle = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves a handle to the touch's world x. The ray may hit a handle or any point on the side
    /// whose handle is already held, so a finger sliding off the handle keeps dragging it. The side
    /// is chosen by hit x, and that side's holding flag is set.
    /// </summary>
    private void moveHandle(GameObject h, Vector3 pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(pos), out hit))
        {
            if (hit.collider.gameObject.tag == "Handle" || (hit.point.x > 0.5f && holdingLeftHandle) || (hit.point.x < 0.5f && holdingRightHandle))
            {
                float x = hit.point.x;
                float y = pos.y;

                if (x > 0.5f)
                {
                    holdingLeftHandle = true;
                    // if handle is on left ball
                    handles.left.transform.position = new Vector3(x, handles.left.transform.position.y, handles.left.transform.position.z);
                }
                else
                {
                    holdingRightHandle = true;
                    // if handle is on right ball
                    handles.right.transform.position = new Vector3(x, handles.right.transform.position.y, handles.right.transform.position.z);
                }

                string levelNumberRaw = PlayerPrefs.GetString("currentLevel");
                levelNumberRaw = levelNumberRaw.Replace("level", string.Empty);

                bool isLongLevel = levelNumberRaw.Length > 2;

                int levelNumber = 0;

                if (!isLongLevel)
                {
                    levelNumber = int.Parse(levelNumberRaw);
                }

                // Touch y is measured from the screen bottom. On a 700 px tall screen the
                // threshold is 200 px, so in levels 1 to 6 a touch at 300 px shows Warning and one
                // at 150 px hides it.
                if (y > Screen.height/3.5f && levelNumber > 0 && levelNumber <= 6)
                {
                    // level is between 1 and 6 and player held bottom of handle
                    if (Warning != null)
                    {
                        Warning.renderer.enabled = true;
                    }
                }
                else
                {
                    if (Warning != null)
                    {
                        Warning.renderer.enabled = false;
                    }
                }
            }
        }
    }

	/// <summary>
	/// World units per frame for key steering, and the multiplier for stick input. It is not scaled
	/// by deltaTime.
	/// </summary>
	private const float HANDLE_SPEED = 0.12f;
    
    private void moveHandleByStick(GameObject h, float sideSpeed)
    {
        h.transform.position = new Vector3(h.transform.position.x + (sideSpeed * HANDLE_SPEED), h.transform.position.y, h.transform.position.z);
    }

    private void moveHandleLeft(GameObject h, GameObject o)
    {
        h.transform.position = new Vector3(h.transform.position.x - HANDLE_SPEED, h.transform.position.y, h.transform.position.z);
    }
    private void moveHandleRight(GameObject h, GameObject o)
    {
        h.transform.position = new Vector3(h.transform.position.x + HANDLE_SPEED, h.transform.position.y, h.transform.position.z);
    }
    /// <summary>
    /// Rotates about the local y axis by one degree per call; rotateBallRight turns the other way.
    /// </summary>
    private void rotateBallLeft(GameObject o)
    {
        o.transform.Rotate(new Vector3(0, 1, 0), -1);
    }
    private void rotateBallRight(GameObject o)
    {
        o.transform.Rotate(new Vector3(0, 1, 0), 1);
    }
    // shake the screen on HitByEnemy Enemy and bomb
    private void setCameraHeight()
    {
		// Height is set to 7 every frame, plus CameraShake.Shake while HitShake is positive, and x
		// to horizontalCamOffset. This replaces the height moveCamera wrote just before.
		if(CameraShake.HitShake > 0)
		{
            camera.transform.position = new Vector3(horizontalCamOffset, CameraShake.Shake + 7, camera.transform.position.z);
        }
		else
		{
            camera.transform.position = new Vector3(horizontalCamOffset, 7, camera.transform.position.z);
        }
    }

    private void moveHandles()
    {
        // These calls use the one-argument overload, which advances z, not the touch-drag
        // moveHandle.
        moveHandle(handles.left);
        moveHandle(handles.right);
    }

    /// <summary>
    /// Keeps the camera's z on the left handle and streams rows. Once z passes lastRow + 1.4, the
    /// oldest row is destroyed and the method returns. Once z passes lastSpawnRow + 1.0, one row is
    /// added. Both thresholds start at 0, so after a checkpoint start the first two frames each
    /// take one catch-up step.
    /// </summary>
    private void moveCamera()
    {
        camera.transform.position = new Vector3(horizontalCamOffset, camera.transform.position.x, handles.left.transform.position.z);

        if(rows.Count > 0)
        {
            // From a start at z = -0.5, crossing 1.4 drops row 0 and sets lastRow to 1. A later
            // frame above 1.0 + lastSpawnRow spawns one row and sets lastSpawnRow to 1. After that
            // roughly one row leaves and one arrives per unit of travel, holding the buffer near
            // fourteen rows.
            if(camera.transform.position.z > (1.4f + lastRow))
            {
                // This local is the oldest row list; inside this block it hides the row counter
                // field.
                List<GameObject> row = rows[0];
                foreach (GameObject tileController in row)
                {
                    if (tileController != null)
                    {
						// Checkpoint-tagged tiles stay in the scene even though their row leaves
						// the list, so nothing here destroys them later.
						if(tileController.tag != "Checkpoint")
						{
                        	Destroy(tileController);
						}
                    }    
                }
                rows.RemoveAt(0);
                lastRow = (int)camera.transform.position.z;
                return;
            }
        }

        // If every row has been removed, this test fails and no more rows spawn.
        if (rows.Count > 0)
        {
            if (camera.transform.position.z > (1.0f + lastSpawnRow))
            {
                if(PlayerPrefs.GetString("currentLevel") == "level26")
                {
                    PopulateEndbossRows(1);
                }
                else
                {
                    PopulateRows(1);
                }
                
                lastSpawnRow = (int)camera.transform.position.z;
            }
        }
    }

    /// <summary>
    /// Advances the handle along z at GameplayManager.speed units per second; ball and camera
    /// follow its z.
    /// </summary>
    private void moveHandle(GameObject h)
    {
        h.transform.position = new Vector3(h.transform.position.x, h.transform.position.y, h.transform.position.z + (GameplayManager.speed * Time.deltaTime));
    }

    private void moveBalls()
    {
        moveBall(handles.left, balls.left);
        moveBall(handles.right, balls.right);
    }

    /// <summary>
    /// A living ball above y = 0.4 is locked to its handle's x and 1.5 units ahead in z, keeps its
    /// own height, and rolls about z at speed × 80 degrees per second. Speed 5 at 60 fps gives
    /// about 6.7 degrees a frame. Sparks show only between 0.4 and 0.8. A dead ball, or one at or
    /// below 0.4, is not moved here and its sparks are off.
    /// </summary>
    private void moveBall(GameObject h, GameObject o)
    {
        Ball ball = o.GetComponent<Ball>();
        if (ball.alive)
        {
            if (o.transform.position.y > 0.4f)
            {
                if(o.transform.position.y > 0.8f)
                {
                    h.transform.FindChild("SparkContainer").gameObject.SetActiveRecursively(false);
                }
                else
                {
                    h.transform.FindChild("SparkContainer").gameObject.SetActiveRecursively(true);
                }

                o.transform.position = new Vector3(h.transform.position.x, o.transform.position.y, h.transform.position.z + 1.5f);
                o.transform.Rotate(new Vector3(0, 0, 1), -GameplayManager.speed * Time.deltaTime * 80); // rotates balls
                return;
            }
        }

        h.transform.FindChild("SparkContainer").gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Called once at level start: clears the powerup flag and both stored powerup strings, and
    /// writes 0 under music.
    /// </summary>
    private void ResetPlayerPrefs()
    {
        GameplayManager.powerupActivated = false;
        PlayerPrefs.SetInt("music", 0);
        PlayerPrefs.SetString("powerup", string.Empty);
        PlayerPrefs.SetString("activepowerup", string.Empty);
    }

    /// <summary>
    /// Fill width scales with left-handle z over the layout line count. On a 1200 px wide screen
    /// the holder is about 218 px wide at x = 60 and the fill is up to 200 px at x ≈ 71, so z = 50
    /// of 100 lines draws 100 px. The fill is drawn first so the holder lies on top, and the ratio
    /// is not clamped.
    /// </summary>
    void OnGUI()
    {
		if(PauseMenu.pauseMenuMid == false)
		{
	        if (levelLength > 0 && Finish.Finished == false && GameplayManager.instance.fightingEndboss == false)
	        {
	            float progressPercent = (handles.left.transform.position.z / levelLength);

	            GUI.DrawTexture(new Rect(Screen.width/17f, Screen.height/26, (Screen.width / 6f) * progressPercent, Screen.width/20), fullProgressBar);
	            GUI.DrawTexture(new Rect(Screen.width / 20f, Screen.height / 26, Screen.width / 5.5f, Screen.width / 20), emptyProgressBar);
	        }
		}
    }

    /// <summary>
    /// Returns six uppercase hex digits in red, green, blue order and drops alpha, so (255, 128, 0)
    /// gives FF8000.
    /// </summary>
    private string ColorToHex(Color32 color)
    {
         string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
         return hex;
    }

    /// <summary>
    /// Removes any #, reads the first six hex digits as red, green and blue, and always uses alpha
    /// 255; fewer than six digits throws. It serves the colour part of L1 entries, such as
    /// L1_90_2_FF8000.
    /// </summary>
    private Color HexToColor(string hex)
    {
        hex = hex.Replace ("#", string.Empty);
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r,g,b, 255);
    }

    /// <summary>
    /// Works like PopulateRows, except for a one-row request made after every loaded line is used
    /// (minusCount at least Length). That request first prepends the next phase file, named level
    /// plus -phase plus currentPhase, from persistentDataPath or Resources. With 100 lines used and
    /// a 40-line phase file, the array grows to 140 and the next row comes from index 39, the phase
    /// file's last line.
    /// </summary>
    void PopulateEndbossRows(int amount)
    {
        if(amount == 1 && ((levelArray.Length - (minusCount + amount)) < 0))
        {
            if(currentPhase == 5)
            {
                // At phase 5 the method returns before PopulateRows, so no row is built and
                // minusCount does not grow.
                return;
            }

            string tileString = string.Empty;
            StreamReader streamReader = null;

            if (File.Exists(Application.persistentDataPath + "/" + PlayerPrefs.GetString("currentLevel") + "-phase" + currentPhase + ".txt"))
            {
                streamReader = File.OpenText(Application.persistentDataPath + "/" + PlayerPrefs.GetString("currentLevel") + "-phase" + currentPhase + ".txt");
                tileString = streamReader.ReadToEnd();
                streamReader.Close();
            }
            else
            {
                TextAsset txt = Resources.Load(PlayerPrefs.GetString("currentLevel") + "-phase" + currentPhase) as TextAsset;
                tileString = txt.text;
            }

            string[] bossArray = tileString.Split('\n');

            // The phase lines go in front, so lines are still read backwards and the phase plays
            // after everything already loaded.
            levelArray = AddToStrings(levelArray, bossArray);

            // when last phase is done trigger in bossphase3 will set current Phase to 5
            // so no 1 strings are added
            if(currentPhase == 4)
            {
                currentPhase = 5;
            }
        }

        PopulateRows(amount);
    }

    /// <summary>
    /// Returns newString followed by originString, each in its original order. Inserting new items
    /// at index 0 from last to first rebuilds their order, so [a, b] with [x, y] gives [x, y, a,
    /// b].
    /// </summary>
    string[] AddToStrings(string[] originString, string[] newString)
    {
        System.Collections.ArrayList arrayListString = new System.Collections.ArrayList();

        for(int n=0; n < originString.Length; n++)
        {
            arrayListString.Add(originString[n]);
        }
        for(int m=newString.Length - 1;m>=0;m--)
        {
            arrayListString.Insert(0, newString[m]);
        }

        string[] resultString = new string[arrayListString.Count];
        for(int i=0; i < resultString.Length;i++)
        {
            resultString[i] = (string)arrayListString[i];
        }

        return resultString;
    }

    /// <summary>
    /// Reads layout lines backwards from index Length - 1 - row down to Length - minusCount. With
    /// 100 lines, row and minusCount at 0 and amount 14, it reads indexes 99 to 86 and leaves row
    /// at 14; a following call with 1 reads index 85. Every line read adds a row list, even one
    /// without tiles, and raises row by one. Past the start of the array no row is built, but
    /// minusCount still grows.
    /// </summary>
    void PopulateRows(int amount)
    {
        string line = string.Empty;
        minusCount = minusCount + amount;

        rowCount = levelArray.Length - row - 1;

        for (int i = rowCount; i >= (levelArray.Length - minusCount) && i >= 0; i--)
        {
            line = levelArray[i];
            if (line != null)
            {
                // Each comma-separated column becomes one tile at x = column - 5, so an 11-column
                // line spans x = -5 to 5. Within a column, the underscore-separated parts are the
                // tile code, its arguments and any pickup words.
                string[] colQuery = line.Split(',');
                List<GameObject> newList = new List<GameObject>();
                for (int j = 0; j < colQuery.Length; j++)
                {

                    // A code matched by no branch leaves this null. The column gets no tile and is
                    // left out of the row list, but it still uses up its x slot.
                    GameObject tileController = null;
                    string[] tilePart = colQuery[j].Split('_');
                    if(tilePart.Length<=1) tilePart[0] = colQuery[j];

                    if(tilePart[0] == "E1")
                    {
                        tileController = Instantiate(Resources.Load("Enemies/TurretEnemy")) as GameObject;
                    }
                    else if(tilePart[0] == "E2")
                    {
                        tileController = Instantiate(Resources.Load("Enemies/DancerEnemy")) as GameObject;
                        DancerEnemy dancerEnemy = tileController.GetComponent<DancerEnemy>();
                        // E2_1.5 sets the dancer's RoundPerSecond to 1.5; without a second part
                        // the prefab's value stays.
                        if (tilePart.Length > 1)
                        {
                            dancerEnemy.RoundPerSecond = float.Parse(tilePart[1]);
                        }
                    }
                    else if(tilePart[0] == "E3")
                    {
                        tileController = Instantiate(Resources.Load("Enemies/BombEnemy")) as GameObject;
                    }
                    else if(tilePart[0] == "L1")
                    {
                        tileController = Instantiate(Resources.Load("Tiles/Lamp1")) as GameObject;
                        // L1 takes yaw in degrees, then light intensity, then a hex colour. Each
                        // is optional, but only in that order.
                        if(tilePart.Length > 1)
                        {
                            tileController.transform.rotation = Quaternion.Euler(0f, float.Parse(tilePart[1]), 0f);
                        }
                        if(tilePart.Length > 2)
                        {
                            Light light = tileController.transform.GetChild(0).GetChild(0).GetComponent<Light>();
                            light.intensity = float.Parse(tilePart[2]);
                            if(tilePart.Length > 3)
                            {
                                light.color = HexToColor(tilePart[3]);
                            }
                        }
                    }
                    else if(tilePart[0] == "12")
                    {
                        // Parts 1 and 2 are integer horizontal and vertical distances, followed by
                        // an optional toggle flag, trigger key and red, green and blue bytes, as
                        // in 12_2_0_true_door1_255_0_0.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        MovingTile mt = tileController.GetComponent<MovingTile>();
                        mt.tileDistHorizontal = int.Parse(tilePart[1]);
                        mt.tileDistVertical = int.Parse(tilePart[2]);
                        // Colour bytes that are not given stay 0.
                        byte r = 0;
                        byte g = 0;
                        byte b = 0;

                        if(tilePart.Length > 3)
                        {
                            mt.interactionToggled = bool.Parse(tilePart[3]);
                        }
                        if(tilePart.Length > 4)
                        {
                            GameplayManager.AddTriggerTarget(tilePart[4], mt);
                        }
                        if(tilePart.Length > 5)
                        {
                            r = byte.Parse(tilePart[5]);
                        }
                        if(tilePart.Length > 6)
                        {
                            g = byte.Parse(tilePart[6]);
                        }
                        if(tilePart.Length > 7)
                        {
                            b = byte.Parse(tilePart[7]);
                        }

                        // The five crack colour keys pulse one colour through alpha 0, 125, 255,
                        // 125, 0.
                        Transform cracks = tileController.transform.FindChild("glowingcracks");
                        ParticleAnimator pa = cracks.GetComponent<ParticleAnimator>();
                        Color[] colorAnims = pa.colorAnimation;
                        colorAnims[0] = new Color32(r, g, b, 0);
                        colorAnims[1] = new Color32(r, g, b, 125);
                        colorAnims[2] = new Color32(r, g, b, 255);
                        colorAnims[3] = new Color32(r, g, b, 125);
                        colorAnims[4] = new Color32(r, g, b, 0);
                        pa.colorAnimation = colorAnims;
                    }
                    else if(tilePart[0] == "13")
                    {
                        // Parts 1 and 2 are floats for rotationY and waitingTime, followed by the
                        // same optional toggle, key and colour parts as code 12.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        RotatingTile rt = tileController.GetComponent<RotatingTile>();
                        rt.rotationY = float.Parse(tilePart[1]);
                        rt.waitingTime = float.Parse(tilePart[2]);
                        byte r = 0;
                        byte g = 0;
                        byte b = 0;
                        if (tilePart.Length > 3)
                        {
                           rt.interactionToggled = bool.Parse(tilePart[3]);
                        }
                        if (tilePart.Length > 4)
                        {
                            GameplayManager.AddTriggerTarget(tilePart[4], rt);
                        }
                        if (tilePart.Length > 5)
                        {
                            r = byte.Parse(tilePart[5]);
                        }
                        if (tilePart.Length > 6)
                        {
                            g = byte.Parse(tilePart[6]);
                        }
                        if (tilePart.Length > 7)
                        {
                            b = byte.Parse(tilePart[7]);
                        }

                        // Same colour pulse as the moving tile.
                        Transform cracks = tileController.transform.FindChild("glowingcracks");
                        ParticleAnimator pa = cracks.GetComponent<ParticleAnimator>();
                        Color[] colorAnims = pa.colorAnimation;
                        colorAnims[0] = new Color32(r, g, b, 0);
                        colorAnims[1] = new Color32(r, g, b, 125);
                        colorAnims[2] = new Color32(r, g, b, 255);
                        colorAnims[3] = new Color32(r, g, b, 125);
                        colorAnims[4] = new Color32(r, g, b, 0);
                        pa.colorAnimation = colorAnims;
                    }
                    else if(tilePart[0] == "14")
                    {
                        // Part 1 is the key this trigger registers under. Its colour bytes follow
                        // directly in parts 2 to 4, not from part 5 as in codes 12 and 13.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        TriggerTile triggerTile = tileController.GetComponent<TriggerTile>();
                        triggerTile.triggerKey = tilePart[1];
                        GameplayManager.AddTrigger(tilePart[1], triggerTile);
                        byte r = 0;
                        byte g = 0;
                        byte b = 0;
                        if(tilePart.Length > 2)
                        {
                            r = byte.Parse(tilePart[2]);
                        }
                        if(tilePart.Length > 3)
                        {
                            g = byte.Parse(tilePart[3]);
                        }
                        if(tilePart.Length > 4)
                        {
                            b = byte.Parse(tilePart[4]);
                        }

                        Transform cracks = tileController.transform.FindChild("glowingcracks");
                        ParticleAnimator pa = cracks.GetComponent<ParticleAnimator>();
                        Color[] colorAnims = pa.colorAnimation;
                        colorAnims[0] = new Color32(r, g, b, 0);
                        colorAnims[1] = new Color32(r, g, b, 125);
                        colorAnims[2] = new Color32(r, g, b, 255);
                        colorAnims[3] = new Color32(r, g, b, 125);
                        colorAnims[4] = new Color32(r, g, b, 0);
                        pa.colorAnimation = colorAnims;
                    }
                    else if(tilePart[0] == "9")
                    {
                        // Codes 9 and 15 take an optional yaw in degrees as part 1.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        if(tilePart.Length > 1)
                        {
                            tileController.transform.rotation = Quaternion.Euler(0f, float.Parse(tilePart[1]), 0f);
                        }
                    }
                    else if(tilePart[0] == "15")
                    {
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        if(tilePart.Length > 1)
                        {
                            tileController.transform.rotation = Quaternion.Euler(0f, float.Parse(tilePart[1]), 0f);
                        }
                    }
                    else if(tilePart[0] == "19")
                    {
                        // Part 1 is the toggle flag, part 2 the trigger key and parts 3 to 5 the
                        // colour bytes, each optional.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        GateTile gt = tileController.GetComponent<GateTile>();
                        byte r = 0;
                        byte g = 0;
                        byte b = 0;

                        if(tilePart.Length > 1)
                        {
                            gt.interactionToggled = bool.Parse(tilePart[1]);
                        }
                        if(tilePart.Length > 2)
                        {
                            GameplayManager.AddTriggerTarget(tilePart[2], gt);
                        }
                        if(tilePart.Length > 3)
                        {
                            r = byte.Parse(tilePart[3]);
                        }
                        if(tilePart.Length > 4)
                        {
                            g = byte.Parse(tilePart[4]);
                        }
                        if(tilePart.Length > 5)
                        {
                            b = byte.Parse(tilePart[5]);
                        }

                        Transform cracks = tileController.transform.FindChild("glowingcracks");
                        ParticleAnimator pa = cracks.GetComponent<ParticleAnimator>();
                        Color[] colorAnims = pa.colorAnimation;
                        colorAnims[0] = new Color32(r, g, b, 0);
                        colorAnims[1] = new Color32(r, g, b, 125);
                        colorAnims[2] = new Color32(r, g, b, 255);
                        colorAnims[3] = new Color32(r, g, b, 125);
                        colorAnims[4] = new Color32(r, g, b, 0);
                        pa.colorAnimation = colorAnims;
                    }
                    else if(tilePart[0] == "1" || tilePart[0] == "2" || tilePart[0] == "3" || tilePart[0] == "4"
                        || tilePart[0] == "5" || tilePart[0] == "6" || tilePart[0] == "7" || tilePart[0] == "8"
                        || tilePart[0] == "9" || tilePart[0] == "10" || tilePart[0] == "11" || tilePart[0] == "17"
                        || tilePart[0] == "18")
                    {
                        // Plain tiles load the prefab Tiles/Cube followed by the code, so Cube1
                        // for code 1.
                        tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                    }
                    else if(tilePart[0] == "16")
                    {
                        // The checkpoint tile uses its _on prefab once this level's checkpoint has
                        // been reached.
                        string cp = PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel"));
                        if(cp == "True")
                        {
                            tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0] + "_on")) as GameObject;
                        }
                        else
                        {
                            tileController = Instantiate(Resources.Load("Tiles/Cube" + tilePart[0])) as GameObject;
                        }
                    }
                    else if(tilePart[0] == "S")
                    {
                        tileController = Instantiate(Resources.Load("Tiles/Start")) as GameObject;
                    }
                    else if(tilePart[0] == "F")
                    {
                        tileController = Instantiate(Resources.Load("Tiles/Finish")) as GameObject;
                    }

                    // Only direct children with a renderer are tinted: columns above 5 take
                    // leftColor and the rest rightColor.
                    if (tileController != null)
                    {
                        for (int l = 0; l < tileController.transform.childCount; l++)
                        {
                            GameObject childPart = tileController.transform.GetChild(l).gameObject;
                            if (childPart.renderer)
                            {
                                childPart.renderer.material.SetColor("_GlowColour", j > 5 ? leftColor : rightColor);
                            }
                        }

                        // Tiles take the row counter as z, matching the ball and handle z values
                        // computed in Start.
                        tileController.transform.position = new Vector3(j - 5, 0, row);
                        // Requires a scene object named tiles, which is looked up for each tile.
                        tileController.transform.parent = GameObject.Find("tiles").transform;
                        // Scans from part 1 and the first pickup word found wins, so 3_shield puts
                        // a shield pickup on a Cube3. Only AL1 lights are parented to the tile, so
                        // dropping a row leaves the other pickups in the scene.
                        for(int k = 1; k < tilePart.Length; k++)
                        {
                            if(tilePart[k] == "shield")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/ShieldPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.GetComponent<Powerup>().powerupType = "Shield";
                                break;
                            }
                            else if(tilePart[k] == "emp")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/EMPPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.GetComponent<Powerup>().powerupType = "EMP";
                                break;
                            }
                            else if(tilePart[k] == "slow")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/SlowPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.GetComponent<Powerup>().powerupType = "Slow";
                                break;
                            }
                            else if(tilePart[k] == "speed")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/SpeedPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.GetComponent<Powerup>().powerupType = "Speed";
                                break;
                            }
                            else if(tilePart[k] == "laser")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/LaserPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.GetComponent<Powerup>().powerupType = "Laser";
                                break;
                            }
                            else if(tilePart[k] == "orb")
                            {
                                // Orb and star pickups get no powerupType here.
                                GameObject powerup = Instantiate(Resources.Load("Pickups/OrbPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                break;
                            }
                            else if(tilePart[k] == "star")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Pickups/StarPickup")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                break;
                            }
                            else if(tilePart[k] == "AL1")
                            {
                                GameObject powerup = Instantiate(Resources.Load("Tiles/FloodLight")) as GameObject;
                                powerup.transform.position = tileController.transform.position;
                                powerup.transform.parent = tileController.transform;
                                // AL1 may be followed by a yaw for the flood light, as in AL1_45.
                                if(tilePart.Length > k+1)
                                {
                                    powerup.transform.rotation = Quaternion.Euler(0f, float.Parse(tilePart[k+1]), 0f);
                                }
                                break;
                            }
                        }
                        // Only created tiles are added, so a row list can be shorter than its
                        // column count.
                        newList.Add(tileController);
                    }
                }
                rows.Add(newList);
            }
            row += 1;
        }
    }
}
