/*
 * Drives a tk2dCamera whose local position is treated as an offset from the character object
 * scObject. In each LateUpdate it picks a target offset from facing, crouching, conversation,
 * map-view and chase state, then clamps that offset to the map bounds. It eases the camera toward
 * the target, then repositions the parallax layers and applies shake. Zoom works by moving the
 * camera's native resolution height toward destinationZoom. resetMaxes rebuilds every bound and
 * target offset from that height, so it has to run whenever the height changes. State is shared
 * both ways through the static globals class, including canMove, sCatMaxVelocity,
 * preppedBackgrounds and the shake flags.
 */
using UnityEngine;
using System;
using System.Linq;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// tk2dCamera on this same GameObject, fetched in Start. Its nativeResolutionHeight and
    /// nativeResolutionWidth are the zoom level, and every bound below is derived from them.
    /// </summary>
    tk2dCamera camera;
    /// <summary>
    /// Map storage entry for the current index. Start only reads its chase settings, mapDirection
    /// and cellsAcross.
    /// </summary>
    MapStorageInfo thisMap;
    MobileInput mi;
    GameObject tally;

    /// <summary>
    /// Created in Start and parented to the camera. It is placed above the view and left
    /// transparent.
    /// </summary>
    public GameObject SpotlightBox;
    public GameObject SpotlightConvo;
    /// <summary>
    /// Map-view markers instantiated in Start. placeMapArrow gives them an alpha only while the map
    /// is shown; otherwise they are tinted Color.clear.
    /// </summary>
    GameObject arrowU;
    GameObject arrowD;
    GameObject arrowT;
    GameObject arrowB;
    GameObject arrowExit;
    GameObject arrowLep;
    GameObject arrowBos;
    GameObject arrowGlu;
    GameObject circleLep;
    GameObject circleBos;
    GameObject circleGlu;
    /// <summary>
    /// Targets cached on the first frame of map view and cleared when it closes, so each marker
    /// keeps pointing at the same object while the map stays open.
    /// </summary>
    GameObject closestU;
    GameObject closestD;
    GameObject closestT;
    GameObject closestB;
    GameObject closestGlu;
    GameObject closestLep;
    GameObject closestBos;
    GameObject closestExit;
    /// <summary>
    /// Real screen width divided by height, read once in Start. Native width is always height times
    /// this ratio: 1920 by 1080 gives about 1.778, so a height of 960 gives a width of 1706.
    /// </summary>
    float realScreenRatio;

    /// <summary>
    /// Read from globals when the component is constructed. prepareBackgrounds compares the screen
    /// ratio against OverrideScreenWidth / OverrideScreenHeight to build cameraOffset.
    /// </summary>
    float OverrideScreenWidth = globals.OverrideScreenWidth;
    float OverrideScreenHeight = globals.OverrideScreenHeight;
    float zoomRatio = 1f;

    public bool isDeadLocal = false;
    public GameObject scObject;

    public float cameraSpeed = 1200f;
    public float maxCameraSpeed = 1200f;
    /// <summary>
    /// Starting shake amplitudes in world units. shakeCamera lowers the amplitude by one each
    /// frame, so maxShake1 lasts 20 frames.
    /// </summary>
    float maxShake1 = 20f;
    float maxShake2 = 30f;
    float maxShake3 = 40f;

    /// <summary>
    /// Alpha of the conversation spotlight. It rises at 2 per second during a centred conversation
    /// and falls at the same rate afterwards. A value of exactly 0 at the start of a conversation
    /// restarts the pan and zoom easing.
    /// </summary>
    public float convoSpotAlpha = 0f;
    /// <summary>
    /// Copied from the map info in getBackgroundNames. A value of 1 or 2 makes prepareBackgrounds
    /// darken and shrink the distant layers.
    /// </summary>
    public int dimDistanceLevel = 0;
    public bool addShadows = false;
    /// <summary>
    /// Becomes true once mi.forceRunAtStart is seen. Until then resetChase leaves the bounds and
    /// chaser alone.
    /// </summary>
    public bool startedChase = false;
    public bool firstChase = true;
    public bool chasing = false;
    /// <summary>
    /// Sign of the run: 1 when the chaser trails on the left and the character runs right, -1 for
    /// the mirror case.
    /// </summary>
    public float chaseDirection = 1f;
    /// <summary>
    /// Speed, in units per second, at which the trailing bound closes in during a chase. It grows
    /// by 30 per second from chaseTimeReset up to chaseTimeMax; 500 to 800 takes 10 seconds.
    /// </summary>
    public float chaseTime = 500f;
    public float chaseTimeReset = 500f;
    public float chaseTimeMax = 800f;
    /// <summary>
    /// While looping before the run, a character more than chaseLoopPoint past chaseStartPoint is
    /// moved back by chaseLoopDistance. bgLoop shifts by the same amount so the parallax layers
    /// keep their place.
    /// </summary>
    public float chaseLoopPoint = 2560f;
    public float chaseLoopDistance = 1024f;
    /// <summary>
    /// Set when the camera passes the finish threshold in chase. From then on the chaser retreats
    /// and the bound only follows the camera.
    /// </summary>
    public bool madeIt = false;
    /// <summary>
    /// True during the pre-run phase, in which the character is looped in place and the chaser
    /// slides in.
    /// </summary>
    public bool chaseLoopUntilReady = false;
    /// <summary>
    /// Two-second countdown started when looping begins. While it is above 1 the chaser is drawn
    /// pulled back from the camera.
    /// </summary>
    float chaseStartTimer = 0f;
    bool forcedEnd = false;
    public float chaseStartPoint = 0f;
    public GameObject chaser;
    float chaserBob = 0f;
    float chaserBobTimer = 0f;
    float chaserX = 0f;
    float chaserY = 0f;
    float chaseCheckpoint = 0f;
    /// <summary>
    /// Target native height that zoom() eases toward. The other zoom fields are the heights chosen
    /// for normal play, wosons on screen, conversations and map view.
    /// </summary>
    float destinationZoom = 768f;
    float defaultZoom = 960f;
    float bosonZoom = 960f;
    float convoZoom = 768f;
    float mapZoom = 1536f;
    int maxZoomSpeed = 10;
    /// <summary>
    /// Z coordinate given to the camera whenever its position is rebuilt from a stored point.
    /// </summary>
    int defaultZ = -100;
    /// <summary>
    /// Last seen globals.convoCameraCenter. When it differs from the global, UpdateCameraPosition
    /// restarts both easing timers.
    /// </summary>
    Vector2 convoCenter = Vector2.zero;
    /// <summary>
    /// Easing fractions from 0 to 1. Each frame the camera covers that fraction of the remaining
    /// distance, so resetting one to 0 gives a slow start that speeds up.
    /// </summary>
    public float zoomTimer = 1f;
    public float panTimer = 1f;

    RaycastCharacterController RCC;
    /// <summary>
    /// Local offsets of the camera from scObject. The code treats the camera position as the
    /// lower-left corner of the view, since placeMapArrow tests targets between position and
    /// position plus native width and height. A negative x therefore puts the character that far
    /// into the screen.
    /// </summary>
    public Vector3 targetPosRight;
    public Vector3 targetPosLeft;
    public Vector3 targetPosCenter;
    public Vector3 targetPos;
    public Vector3 movement;
    public Vector3 tempTransform;
    public Vector3 localTransform;
    public Vector3 parentTransform;
    /// <summary>
    /// Character position captured on the first frame of death or poison, with z set to defaultZ.
    /// Vector3.zero means no position is recorded.
    /// </summary>
    public Vector3 deathTransform;
    public bool SCFacingRight;
    public bool ignoreCameraSpeed;
    public bool isXCentered;
    public bool isYCentered;
    public bool isPC;
    /// <summary>
    /// Remaining shake amplitude, counted down by one per frame in shakeCamera.
    /// </summary>
    float cameraShake = 0f;
    float targetY;
    float targetYCrouch;
    float targetYCenter;
    /// <summary>
    /// World-space limits for the camera's lower-left corner, set in resetMaxes and moved during
    /// chases. maxLeft and maxRight both being 0 marks the camera as not yet initialised in
    /// UpdateCameraPosition.
    /// </summary>
    float maxLeft;
    float maxRight;
    float maxTop;
    float maxBottom;
    float centerX;
    /// <summary>
    /// Offsets used while viewing the map, chosen by the sign of the input axes.
    /// </summary>
    float mapUp;
    float mapDown;
    float mapCenterY;
    float mapLeft;
    float mapRight;
    float mapCenterX;
    int zoomSpeed;
    /// <summary>
    /// Target x from the previous frame. It is reused while the character is airborne so horizontal
    /// motion in the air does not drag the camera.
    /// </summary>
    float lastTargetPosX;

    public bool viewingMap = false;
    /// <summary>
    /// Previous map-view state, so viewMap restarts the timers only when the state actually
    /// changes.
    /// </summary>
    bool wasViewingMap = false;
    /// <summary>
    /// Previous crouch state, so panTimer restarts only on entering or leaving a crouch rather than
    /// every frame.
    /// </summary>
    bool wasCrouching = false;
    bool testingControls = false;
    bool noCave = false;
    bool localPoisoned = false;

    /// <summary>
    /// Layer objects created by prepareBackgrounds. A null name from the map info means that layer
    /// is absent, and moveBackgrounds skips it.
    /// </summary>
    GameObject BGC;
    GameObject BG0;
    GameObject BG1;
    GameObject BG2;
    GameObject MG;
    GameObject FG;
    string BG0Name;
    string BG1Name;
    string BG2Name;
    string MGName;
    string FGName;
    Color BGColor = Color.black;
    /// <summary>
    /// Cleared when the target is clamped to a bound. moveBGx also gates the airborne lock on x.
    /// </summary>
    bool moveBGx = true;
    bool moveBGy = true;
    /// <summary>
    /// Seconds accumulated every frame. moveOneBackground multiplies it by the layer factor and
    /// DriftFactor to scroll drifting layers.
    /// </summary>
    public float bgDrift;
    public float bgDriftStop;
    /// <summary>
    /// Added to each layer's x in moveOneBackground, weighted by one minus the layer factor. Chase
    /// loops shift it by chaseLoopDistance, and returning to life in a chase zeroes it.
    /// </summary>
    public float bgLoop; // cue for reverting camera to origin point to loop BG
    /// <summary>
    /// Parallax multipliers. A layer with factor f follows f of the camera's motion, so 0.3 looks
    /// far away. MG at 1 stays fixed in the world, and FG at 1.5 moves faster than the camera.
    /// </summary>
    float BG0factor = 0.7f;
    float BG1factor = 0.5f;
    float BG2factor = 0.3f;
    float MGfactor = 1f;
    float FGfactor = 1.5f;
    /// <summary>
    /// Drift speed multiplier. getBackgroundNames sets it to 50 plus Random.Range(0, 50), giving 50
    /// to 99, only for maps that drift; otherwise it keeps its existing value.
    /// </summary>
    float DriftFactor;
    /// <summary>
    /// Set in prepareBackgrounds from the gap between the real and override aspect ratios.
    /// moveOneBackground subtracts it from the camera position when wrapping layers.
    /// </summary>
    Vector2 cameraOffset = Vector2.zero; // values larger than half the broader dimension results in a gap
    /// <summary>
    /// Camera world position captured at the start of moveBackgrounds and shared by every layer
    /// move that frame.
    /// </summary>
    float stopPosX;
    float stopPosY;


    // Use this for initialization
    void Start()
    {



        // Both spotlights are parented to the camera, so the local positions given in the first
        // UpdateCameraPosition keep them fixed on screen.
        SpotlightBox = (GameObject)Instantiate(Resources.Load("InGameObjects/BOX_Spotlight") , Vector3.zero , Quaternion.identity);
        SpotlightConvo = (GameObject)Instantiate(Resources.Load("InGameObjects/LQ_Spotlight"), Vector3.zero, Quaternion.identity);

        SpotlightBox.transform.parent = transform;
        SpotlightConvo.transform.parent = transform;

        string zone = null;
        // globals.currentZone must be non-null and non-empty here, because its first character is
        // indexed.
        if (globals.currentZone[0] == 'L') zone = "LEP";
        if (globals.currentZone[0] == 'G') zone = "GLU";
        if (globals.currentZone[0] == 'B') zone = "BOS";


        // The three enemy markers share one prefab. placeMapArrow positions, rotates and tints all
        // of these each frame while the map is open.
        arrowU = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Up"), Vector3.zero, Quaternion.identity);
        arrowD = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Down"), Vector3.zero, Quaternion.identity);
        arrowT = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Top"), Vector3.zero, Quaternion.identity);
        arrowB = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Bottom"), Vector3.zero, Quaternion.identity);
        arrowLep = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Blue"), Vector3.zero, Quaternion.identity);
        arrowGlu = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Blue"), Vector3.zero, Quaternion.identity);
        arrowBos = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_ArrowThin_Blue"), Vector3.zero, Quaternion.identity);
        circleLep = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_CircleLep"), Vector3.zero, Quaternion.identity);
        circleGlu = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_CircleGlu"), Vector3.zero, Quaternion.identity);
        circleBos = (GameObject)Instantiate(Resources.Load("UI/PROMPTS/Map_CircleBos"), Vector3.zero, Quaternion.identity);

        // Read once. Every later width is this ratio times the native height.
        realScreenRatio = (float)Screen.width / (float)Screen.height;
        Debug.Log("Real screen ratio = " + realScreenRatio);

        BGC = null;
        BG0 = null;
        BG1 = null;
        BG2 = null;
        MG = null;
        FG = null;
        BG0Name = null;
        BG1Name = null;
        BG2Name = null;
        MGName = null;
        FGName = null;

        // Provisional offsets built from the initial destinationZoom of 768, for example targetY =
        // -ceil(768 * 0.25) = -192. resetMaxes replaces them with values from the real native
        // height on the first update.
        targetY = -Mathf.Ceil(destinationZoom * 0.25f);
        targetYCrouch = -Mathf.Ceil(destinationZoom * 0.65f);
        targetPosRight = new Vector3(-Mathf.Ceil(destinationZoom * realScreenRatio * 0.15f), targetY, 0);
        targetPosLeft = new Vector3(-Mathf.Ceil(destinationZoom * realScreenRatio * 0.85f), targetY, 0);
        targetPosCenter = new Vector3(-Mathf.Ceil(destinationZoom * realScreenRatio * 0.5f), targetY, 0);
        // scObject must be assigned before Start runs. RCC is read later for the airborne state
        // and comboOverrideDome.
        RCC = scObject.GetComponent<RaycastCharacterController>();

        globals.foundCatAtStart = false;
        isXCentered = false;
        isPC = globals.isPC;

        SpotlightConvo.transform.localScale = new Vector3(3, 3, 1);

        camera = gameObject.GetComponent<tk2dCamera>();
        // globals.currentMapStorageInfoIndex must index a valid entry here.
        thisMap = globals.mapStorageInfos[globals.currentMapStorageInfoIndex];

        // A non-null chase string marks a chase map and sets globals.chaseLevel. A map direction
        // of "R" starts at x 0; any other value starts at the right edge, cellsAcross * 16 *
        // tileSize. For example, 10 cells with tileSize 256 gives 40960.
        if (thisMap.chase != null)
        {
            globals.chaseLevel = true;
            chasing = true;
            chaseTimeReset = 500f;
            if (thisMap.mapDirection == "R")
            {
                chaseDirection = 1f;
                chaseStartPoint = 0f;
            }
            else
            {
                chaseDirection = -1f;
                chaseStartPoint = thisMap.cellsAcross * 16 * globals.tileSize;
            }

            // The chaser prefab is chosen by the chase string, and that choice also sets
            // chaseStartPoint regardless of mapDirection. TAUON starts from 0, while BOSON and
            // STRANGELETS start from the right edge.
            if (thisMap.chase.Equals("TAUON"))
            {
                chaser = (GameObject)Instantiate(Resources.Load("Enemies/Tauon"), Vector3.zero, Quaternion.identity);
                chaseStartPoint = 0f;
            }
            else if (thisMap.chase.Equals("BOSON"))
            {
                chaser = (GameObject)Instantiate(Resources.Load("Enemies/BosonStampede"), Vector3.zero, Quaternion.identity);
                chaseStartPoint = thisMap.cellsAcross * 16 * globals.tileSize;
                Debug.Log("chaseStartPoint = " + chaseStartPoint);
            }
            else if (thisMap.chase.Equals("STRANGELETS"))
            {
                chaser = (GameObject)Instantiate(Resources.Load("Enemies/StrangeWave"), Vector3.zero, Quaternion.identity);
                chaseStartPoint = thisMap.cellsAcross * 16 * globals.tileSize;
                Debug.Log("chaseStartPoint = " + chaseStartPoint);
            }
            // Places the chaser one chaseLoopDistance behind the start point.
            resetChaserPosition();
        }
        else
        {
            chasing = false;
        }

        // Looks up the MobileInput under the object named "Character". Its direction and chase
        // flags are read every frame.
        mi = GameObject.Find("Character").GetComponentInChildren<MobileInput>();
    }

    /// <summary>
    /// Scans globals.quarksArray linearly for entries of type qtype and returns the one nearest to
    /// scObject by straight-line distance, or null if there is none. The initial distance of 99999
    /// also ignores any match that far away or farther. Every non-null entry is expected to carry
    /// QuarkActions.
    /// </summary>
    GameObject findClosestQuark(int qtype)
    {
        GameObject closestQuark = null;
        Vector3 closestPos;
        float closestDist = 99999;

        for (int i = 0; i < globals.quarksArray.Length; i++)
        {

            GameObject qO = globals.quarksArray[i];

            if (qO != null && qO.GetComponent<QuarkActions>().quarkType == qtype)
            {
                Vector3 distVect = scObject.transform.position - qO.transform.position;
                if (distVect.magnitude < closestDist)
                {
                    closestQuark = qO;
                    closestPos = qO.transform.position;
                    closestDist = distVect.magnitude;
                }
            }

        }

        return closestQuark;
    }

    /// <summary>
    /// Returns the nearest living enemy of the given group to scObject, or null. "GLU" matches
    /// GLUON, "LEP" matches ELECTRON or MUON, and "BOS" matches WOSON or ZOSON. Any other string
    /// matches nothing. Entries that are null or lack an EnemyScript are skipped.
    /// </summary>
    GameObject findClosestEnemy(string eType)
    {
        GameObject closestEnemy = null;
        Vector3 closestPos;
        float closestDist = 99999;

        for (int i = 0; i < globals.enemiesArray.Length; i++)
        {

            GameObject eO = globals.enemiesArray[i];

            if (eO != null)
            {
                EnemyScript eS = eO.GetComponent<EnemyScript>();

                if (eS != null && !eS.checkIfDead())
                {
                    if ((eType.Equals("GLU") && eS.enemyType == globals.enemyTypes.GLUON) || // glue
                        (eType.Equals("LEP") && (eS.enemyType == globals.enemyTypes.ELECTRON || eS.enemyType == globals.enemyTypes.MUON)) || // lep
                        (eType.Equals("BOS") && (eS.enemyType == globals.enemyTypes.WOSON || eS.enemyType == globals.enemyTypes.ZOSON))) // boz
                    {

                        Vector3 distVect = scObject.transform.position - eO.transform.position;
                        if (distVect.magnitude < closestDist)
                        {
                            closestEnemy = eO;
                            closestPos = eO.transform.position;
                            closestDist = distVect.magnitude;
                        }
                    }
                }
            }

        }

        return closestEnemy;
    }

    /// <summary>
    /// Puts a marker on the line from target to scObject, clipped to the view inset by 50 units
    /// (100 at the top). A null target just hides the marker. The alpha fades with zoom: 1 - (1536
    /// - height) / (1536 - 960), so a height of 1248 gives 0.5 and full map zoom gives 1.
    /// </summary>
    void placeMapArrow(GameObject target, GameObject arrow, bool circle = false)
    {
        if (target == null)
        {
            arrow.GetComponent<tk2dSprite>().color = Color.clear;
            return;
        }

        float alph = 1f - (((mapZoom) - camera.nativeResolutionHeight) / (mapZoom - defaultZoom));

        float arrowDistance = 50f;

        // direction points from the target toward the character. An on-screen target leaves the
        // marker 50 units from the target on that line.
        Vector3 direction = scObject.transform.position - target.transform.position;
        arrow.transform.position = target.transform.position + (direction.normalized * arrowDistance);
        Vector3 axisPos = new Vector3(target.transform.position.x,target.transform.position.y,-5); 
        float ratioX = 0f;
        // When the target lies beyond a side margin, ratioX is the fraction of direction at which
        // the line reaches that margin, and the marker moves there. axisPos instead clamps the
        // target straight onto the margin.
        if (target.transform.position.x < (transform.position.x + arrowDistance))
        {
            ratioX = ((transform.position.x + arrowDistance) - target.transform.position.x) / (direction.x);
            arrow.transform.position = target.transform.position + (direction * ratioX);
            axisPos.x = transform.position.x + arrowDistance;
        }
        else if (target.transform.position.x > (transform.position.x + camera.nativeResolutionWidth - arrowDistance))
        {
            ratioX = ((transform.position.x + camera.nativeResolutionWidth - arrowDistance) - target.transform.position.x) / (direction.x);
            arrow.transform.position = target.transform.position + (direction * ratioX);
            axisPos.x = transform.position.x + camera.nativeResolutionWidth - arrowDistance;
        }

        if (target.transform.position.y < (transform.position.y + arrowDistance))
        {
            float ratioY = ((transform.position.y + arrowDistance) - target.transform.position.y) / (direction.y);
            // A vertical crossing is used only when it comes later along the line, that is nearer
            // the character. That keeps the marker inside both margins when the target is off a
            // corner.
            if (ratioY > ratioX)
                arrow.transform.position = target.transform.position + (direction * ratioY);
            axisPos.y = transform.position.y + arrowDistance;
        }
        else if (target.transform.position.y > (transform.position.y + camera.nativeResolutionHeight - (2f * arrowDistance)))
        {
            float ratioY = ((transform.position.y + camera.nativeResolutionHeight - (2f * arrowDistance)) - target.transform.position.y) / (direction.y);
            if (ratioY > ratioX)
                arrow.transform.position = target.transform.position + (direction * ratioY);
            axisPos.y = transform.position.y + camera.nativeResolutionHeight - (2f * arrowDistance);
        }
        // Circles sit a further 100 units toward the character and at z -6, just in front of the
        // arrows at -5.
        if (circle)
        {
            arrow.transform.position = arrow.transform.position + (direction.normalized * 100f);
        }

        arrow.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, alph);
        // The exit label is not rotated and sits on axisPos, the target clamped onto the margin,
        // rather than on the line.
        if (arrow.Equals(arrowExit))
        {
            arrow.transform.position = axisPos;
        }
        else if (!circle)
        {
            // Rotates about z by the angle between up and the character-to-target vector, signed
            // by which side the target is on, so the sprite's up axis turns toward the target.
            float mult = -1f;
            if (direction.x > 0f) mult = 1f;
            arrow.transform.rotation = Quaternion.AngleAxis(mult * Vector3.Angle(-direction, Vector3.up), Vector3.forward);
            arrow.transform.position = new Vector3(arrow.transform.position.x, arrow.transform.position.y, -5f);
        }
        else
        {
            arrow.transform.position = new Vector3(arrow.transform.position.x, arrow.transform.position.y, -6f);
        }




    }

    /// <summary>
    /// Chooses the exit object to mark in map view. The target destination name comes from zone
    /// progress, then the first exit in globals.exitArray leading there is returned. With no target
    /// name, it returns the first exit not leading to globals.lastZone. It returns null when
    /// nothing matches.
    /// </summary>
    GameObject findExit()
    {
        string targetExit = null;

        // 1  search the map to find the name of the target map zone
        // newly discovered exit with no entrance
        if (globals.currentZone.Equals("ZOO"))
        {
            // In ZOO the first unfinished task in this fixed order decides the goal. Talking tasks
            // point to NUC1, and charm tasks point to the matching ZT*1 zone. If every task is
            // done, the target stays null.
            if (!globals.taskArray[globals.TASKspokenToZweigQuarks])
            {
                targetExit = "NUC1";
            }
            else if (!globals.taskArray[globals.TASKcharmGLUany])
            {
                targetExit = "ZTG1";
            }
            else if (!globals.taskArray[globals.TASKspokenToZweigGluons])
            {
                targetExit = "NUC1";
            }
            else if (!globals.taskArray[globals.TASKcharmLEPany])
            {
                targetExit = "ZTL1";
            }
            else if (!globals.taskArray[globals.TASKspokenToZweigLeptons])
            {
                targetExit = "NUC1";
            }
            else if (!globals.taskArray[globals.TASKcharmBOSany])
            {
                targetExit = "ZTB1";
            }
            else if (!globals.taskArray[globals.TASKspokenToZweigBosons])
            {
                targetExit = "NUC1";
            }
        }
        else if (globals.currentZone.Equals("TUT1"))
        {
            targetExit = "TUT2";
        }
        // 2 always return to last zone left
        else if (globals.currentZone.Equals(globals.lastZone))
        {
            // lastZone is manually set upon entry in the zone script, can differ from mapstorageinfo.previousMapStorageInfoIndex

            if (globals.currentZone[0] == 'G' ||
                globals.currentZone[0] == 'L' ||
                globals.currentZone[0] == 'B')
            {

                // Each zone chain leads forward to the next zone and finally to its ZT*3 entry.
                // For example, LEP2 leads to LEP3 and LEP4 leads to ZTL3.
                if (globals.currentZone == "GLU1") targetExit = "GLU2";
                if (globals.currentZone == "GLU2") targetExit = "GLU3";
                if (globals.currentZone == "GLU3") targetExit = "GLU4";
                if (globals.currentZone == "GLU4") targetExit = "ZTG3";
                if (globals.currentZone == "LEP1") targetExit = "LEP2";
                if (globals.currentZone == "LEP2") targetExit = "LEP3";
                if (globals.currentZone == "LEP3") targetExit = "LEP4";
                if (globals.currentZone == "LEP4") targetExit = "ZTL3";
                if (globals.currentZone == "BOS1") targetExit = "BOS2";
                if (globals.currentZone == "BOS2") targetExit = "BOS3";
                if (globals.currentZone == "BOS3") targetExit = "BOS4";
                if (globals.currentZone == "BOS4") targetExit = "BOS5";
                if (globals.currentZone == "BOS5") targetExit = "ZTB3";
            }
            else if (globals.currentZone[0] == 'Z')
            {
                if (globals.currentZone == "ZTQ1") targetExit = "ZOO";
                // Before the group's charm task is done, the ZT chains run forward into the
                // group's first zone. After it is done, they run back toward ZOO.
                if (globals.taskArray[globals.TASKcharmGLUany])
                {
                    if (globals.currentZone == "ZTG1") targetExit = "ZOO";
                    if (globals.currentZone == "ZTG2") targetExit = "ZTG1";
                    if (globals.currentZone == "ZTG3") targetExit = "ZTG2";
                }
                else
                {
                    if (globals.currentZone == "ZTG1") targetExit = "ZTG2";
                    if (globals.currentZone == "ZTG2") targetExit = "ZTG3";
                    if (globals.currentZone == "ZTG3") targetExit = "GLU1";
                }
                if (globals.taskArray[globals.TASKcharmLEPany])
                {
                    if (globals.currentZone == "ZTL1") targetExit = "ZOO";
                    if (globals.currentZone == "ZTL2") targetExit = "ZTL1";
                    if (globals.currentZone == "ZTL3") targetExit = "ZTL2";
                }
                else
                {
                    if (globals.currentZone == "ZTL1") targetExit = "ZTL2";
                    if (globals.currentZone == "ZTL2") targetExit = "ZTL3";
                    if (globals.currentZone == "ZTL3") targetExit = "LEP1";
                }
                if (globals.taskArray[globals.TASKcharmBOSany])
                {
                    if (globals.currentZone == "ZTB1") targetExit = "ZOO";
                    if (globals.currentZone == "ZTB2") targetExit = "ZTB1";
                    if (globals.currentZone == "ZTB3") targetExit = "ZTB2";
                }
                else
                {
                    if (globals.currentZone == "ZTB1") targetExit = "ZTB2";
                    if (globals.currentZone == "ZTB2") targetExit = "ZTB3";
                    if (globals.currentZone == "ZTB3") targetExit = "BOS1";
                }

            }

        }

        // 3 search all exits for a match, using lastZone as reference

        for (int i = 0; i < globals.exitArray.Length; i++)
        {
            // Exits without an ExitScript are skipped. The match is the first one in array order,
            // not the nearest.
            if (globals.exitArray[i] != null && globals .exitArray[i].GetComponent<ExitScript>() != null) {
                if (targetExit != null)
                {
                    Debug.Log("targetExit = " + targetExit);
                    if (globals.exitArray[i].GetComponent<ExitScript>().destination.Equals(targetExit))
                    {
                        return globals.exitArray[i];
                    }
                }
                else
                {
                    Debug.Log("targetExit = null, lastzone = " + globals.lastZone);
                    if (!globals.exitArray[i].GetComponent<ExitScript>().destination.Equals(globals.lastZone))
                    {
                        return globals.exitArray[i];
                    }

                }
            }
        }
        return null;
    }

    /// <summary>
    /// Shows or hides the map markers and is called every frame with the current map-view state.
    /// Hiding clears the caches, so each opening searches afresh.
    /// </summary>
    void showMapStuff(bool show)
    {


        float alph = 1f - (((mapZoom)- camera.nativeResolutionHeight) / (mapZoom - defaultZoom));

        // The searches run only while the quark and exit caches are all null, normally the first
        // frame of a map view. The exit label prefab is chosen by the exit's quadrant relative to
        // the character, with ties going to the west and south labels, and it is loaded from the
        // globals.language folder.
        if (show)
        {
            // on the first viewing, "remember" map positions
            if (closestU == null && closestD == null && closestT == null && closestB == null && closestExit == null)
            {
                // Find closest quarks in case the player wants to view the map
                closestU = findClosestQuark(globals.UpQ);
                closestD = findClosestQuark(globals.DownQ);
                closestT = findClosestQuark(globals.TopQ);
                closestB = findClosestQuark(globals.BottomQ);
                // Find closest enemies
                closestBos = findClosestEnemy("BOS");
                closestLep = findClosestEnemy("LEP");
                closestGlu = findClosestEnemy("GLU");

                closestExit = findExit();
                if (closestExit != null)
                {
                    Debug.Log("closest exit is not null");
                    if (closestExit.transform.position.x > scObject.transform.position.x)
                    {
                        if (closestExit.transform.position.y > scObject.transform.position.y)
                        {
                            arrowExit = (GameObject)Instantiate(Resources.Load("UI/" + globals.language + "/PROMPTS/Map_ExitNE"), Vector3.zero, Quaternion.identity);
                        }
                        else
                        {
                            arrowExit = (GameObject)Instantiate(Resources.Load("UI/" + globals.language + "/PROMPTS/Map_ExitSE"), Vector3.zero, Quaternion.identity);
                        }
                    }
                    else
                    {
                        if (closestExit.transform.position.y > scObject.transform.position.y)
                        {
                            arrowExit = (GameObject)Instantiate(Resources.Load("UI/" + globals.language + "/PROMPTS/Map_ExitNW"), Vector3.zero, Quaternion.identity);
                        }
                        else
                        {
                            arrowExit = (GameObject)Instantiate(Resources.Load("UI/" + globals.language + "/PROMPTS/Map_ExitSW"), Vector3.zero, Quaternion.identity);
                        }
                    }
                }

            }
            // Markers are placed only when an exit was found.
            if (closestExit != null)
            {

                placeMapArrow(closestU, arrowU);
                placeMapArrow(closestD, arrowD);
                placeMapArrow(closestT, arrowT);
                placeMapArrow(closestB, arrowB);
                placeMapArrow(closestBos, arrowBos);
                placeMapArrow(closestLep, arrowLep);
                placeMapArrow(closestGlu, arrowGlu);
                placeMapArrow(closestBos, circleBos, true);
                placeMapArrow(closestLep, circleLep, true);
                placeMapArrow(closestGlu, circleGlu, true);
                placeMapArrow(closestExit, arrowExit);

            }


        }
        else
        {
            // Hiding tints the reused markers clear but destroys the exit label, since a new label
            // is instantiated for the next quadrant.
            arrowU.GetComponent<tk2dSprite>().color = Color.clear;
            arrowD.GetComponent<tk2dSprite>().color = Color.clear;
            arrowT.GetComponent<tk2dSprite>().color = Color.clear;
            arrowB.GetComponent<tk2dSprite>().color = Color.clear;
            arrowBos.GetComponent<tk2dSprite>().color = Color.clear;
            arrowLep.GetComponent<tk2dSprite>().color = Color.clear;
            arrowGlu.GetComponent<tk2dSprite>().color = Color.clear;
            circleBos.GetComponent<tk2dSprite>().color = Color.clear;
            circleLep.GetComponent<tk2dSprite>().color = Color.clear;
            circleGlu.GetComponent<tk2dSprite>().color = Color.clear;
            Destroy(arrowExit);

            closestU = null;
            closestD = null;
            closestT = null;
            closestB = null;
            closestBos = null;
            closestGlu = null;
            closestLep = null;
            closestExit = null;


        }



    }

    /// <summary>
    /// Public toggle that sets the map-view flag and destination zoom and returns the new state.
    /// zoomTimer always restarts, while panTimer restarts only when the state actually changes.
    /// UpdateCameraPosition also recomputes destinationZoom from viewingMap every frame.
    /// </summary>
    public bool viewMap(bool letsView)
    {
        zoomTimer = 0f;
        viewingMap = letsView;
        if (viewingMap)
        {

            if (!wasViewingMap)
            {
               
                panTimer = 0;
                zoomTimer = 0;
                wasViewingMap = true;
            }

            destinationZoom = mapZoom;
        }
        else
        {
            if (wasViewingMap)
            {
                
                panTimer = 0;
                zoomTimer = 0;
                wasViewingMap = false;
            }
            destinationZoom = defaultZoom;
        }
        return viewingMap;
    }

    /// <summary>
    /// Runs while the character is dead or poisoned, and for one frame after the global flags
    /// clear, while the local flags are still set. The first frame records where the character was.
    /// Later frames wait.
    /// </summary>
    void scIsDead()
    {
        if (globals.isDead || globals.poisoned)
        {
            // Only the first frame records the position, so deathTransform stays on the spot where
            // death or poison began.
            if (deathTransform == Vector3.zero)
            {
                deathTransform = scObject.transform.position;
                deathTransform.z = defaultZ;
                if (globals.isDead) isDeadLocal = true;
                else if (globals.poisoned) localPoisoned = true;

                Debug.Log("Camera says: SC IS DEAD dt=" + deathTransform + "  lt=" + localTransform + " char=" + scObject.transform.position);
            }
            else
            {
                // wait for the exit portal to send us back where we need to be
                Debug.Log("Waiting to come back to life");
            }
        }
        else if (deathTransform != Vector3.zero) // catch a new death or an in process death and stop them
        {

            // When the flags clear after a death outside a chase, the camera's local offset is set
            // so that, relative to scObject's new position, it still sits at the death spot. It
            // then eases back to the character. Poison instead shifts the current offset by the
            // gap between the death spot and globals.lastSafePlace.
            if (!chasing)
            {
                if (isDeadLocal)
                {
                    localTransform = deathTransform - scObject.transform.position;
                    localTransform.z = defaultZ;
                    transform.localPosition = localTransform;
                } 
                else
                {
                    localTransform = deathTransform - globals.lastSafePlace;
                    localTransform.z = defaultZ;
                    transform.localPosition = new Vector3(transform.localPosition.x + localTransform.x
                        , transform.localPosition.y + localTransform.y, (float)defaultZ);
                }
                    
                

            } else
            {
                // In a chase the camera does not return to the spot. The parallax loop offset is
                // zeroed and movement is re-enabled instead.
                Debug.Log("Back to life!");
                bgLoop = 0;
                globals.canMove = true;
            }
            // All death state is cleared and both easing timers restart. resetMaxes rebuilds the
            // bounds, which also re-pins them through resetChase in a chase.
            deathTransform = Vector3.zero;
            globals.foundCatAtStart = false;
            isDeadLocal = false;
            localPoisoned = false;
            panTimer = 0;
            zoomTimer = 0;
            resetMaxes();
            Debug.Log("Camera says: SC IS ALIVE dt=" + deathTransform + "  lt=" + localTransform + " char=" + scObject.transform.position);
        }


    }

    /// <summary>
    /// Eases the native height toward destinationZoom. zoomTimer grows by the frame time up to at
    /// least 1, and each frame the height moves that fraction of the remaining gap, truncated to an
    /// integer. For example, 960 toward 1536 with zoomTimer 0.1 moves by 57, to 1017. Once
    /// zoomTimer reaches 1 the step equals the whole gap, so the height lands exactly.
    /// </summary>
    void zoom()
    {
        int triggerZoom = 0;

        if (zoomTimer < 1f)
        {
            zoomTimer += Time.deltaTime ;
        }
        // Zoom default case
        if (camera.nativeResolutionHeight < destinationZoom) 
        {
            triggerZoom = 1;  
        }

        if (camera.nativeResolutionHeight > destinationZoom)
        {
            triggerZoom = -1;
        }

        if (triggerZoom != 0)
        {

            // zoom math, nWidth = nHeight * screen ratio
            resetMaxes();
            // resetMaxes runs before this step, so the bounds in use this frame are built from the
            // height before the step.
            camera.nativeResolutionHeight += (int)(zoomTimer * (destinationZoom - camera.nativeResolutionHeight));
            camera.nativeResolutionWidth = (int)(camera.nativeResolutionHeight * realScreenRatio);


        }
        else
        {
            zoomSpeed = 0;

            // With no gap the height is set to the destination anyway, and width is always height
            // times realScreenRatio.
            camera.nativeResolutionHeight = (int)destinationZoom;
            camera.nativeResolutionWidth = (int)(camera.nativeResolutionHeight * realScreenRatio); 
        }
    }

    /// <summary>
    /// Rebuilds the bounds, the follow offsets and the map offsets from the current native height.
    /// In a chase, resetChase then overrides the bounds.
    /// </summary>
    void resetMaxes()
    {

        
        

        zoomRatio = (float)destinationZoom / (float)defaultZoom;
        maxLeft = 0f;
        // In ZOO the left bound is 15 * 256 = 3840 until the GLU charm task is done.
        if (globals.currentZone.Equals("ZOO") && !globals.taskArray[globals.TASKcharmGLUany]) maxLeft = 15 * 256;
        // Keeps the view's right edge one tile inside the map. For example, 100 tiles of 256 with
        // a width of 1706.7 gives 25600 - 1706.7 - 256 = 23637.3.
        maxRight = globals.mapWidth * globals.tileSize - (camera.nativeResolutionHeight * realScreenRatio) - (globals.tileSize);
        // The lower-left corner may rise no higher than one view height below 0, so the view's top
        // edge stops at y 0 and the map extends into negative y.
        maxTop = -camera.nativeResolutionHeight;
        // The bottom bound lets the view drop a quarter height below the map's last row, less half
        // a tile.
        maxBottom = -globals.mapHeight * globals.tileSize - (camera.nativeResolutionHeight * 0.25f) + (globals.tileSize / 2);

        // The character sits 25% up the view normally and 65% up when crouching, so a crouch shows
        // more below. Facing right puts it 25% across, and facing left 75% across.
        targetY = -Mathf.Ceil(camera.nativeResolutionHeight * 0.25f);
        targetYCrouch = -Mathf.Ceil(camera.nativeResolutionHeight * 0.65f);
        targetPosRight = new Vector3(-Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio * 0.25f), targetY, 0);
        targetPosLeft = new Vector3(-Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio * 0.75f), targetY, 0);
        targetPosCenter = new Vector3(-Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio * 0.5f), targetY, 0);

        // Map offsets: negative vertical input picks mapUp, placing the character 75% up the view,
        // and positive input picks mapDown at 15%. Horizontal input picks 85% (mapLeft) or 15%
        // (mapRight).
        mapUp = -Mathf.Ceil(camera.nativeResolutionHeight * 0.75f);
        mapDown = -Mathf.Ceil(camera.nativeResolutionHeight * 0.15f);
        mapCenterY = -Mathf.Ceil(camera.nativeResolutionHeight * 0.45f);
        mapRight = -Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio * 0.15f);
        mapLeft = -Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio * 0.85f);
        mapCenterX = -Mathf.Ceil(camera.nativeResolutionHeight * realScreenRatio* 0.5f);

        // Runs after the normal bounds are set, so chase bounds always win.
        if (chasing) resetChase();

    }

    // the camera follows the cat once it has moved this frame
    void LateUpdate()
    {
        // Called only here, after the character's movement for the frame.
        UpdateCameraPosition();
    }

    public void UpdateCameraPosition()
    {

        // Does nothing until the levels are loaded and the tile map exists.
        if (!globals.loadedAllLevels || !globals.tileMapCreated) return;

        // Builds the backgrounds here once a valid map index exists, except in the box. In the
        // box, or with index -1, the method returns each frame until preppedBackgrounds is set.
        if (!globals.preppedBackgrounds && !globals.thisIsTheBox  && globals.currentMapStorageInfoIndex != -1)
        {
            Debug.Log("backgrounds not prepared, currentMSIndex=" + globals.currentMapStorageInfoIndex);
            prepareBackgrounds();
        }
        else if (!globals.preppedBackgrounds)
        {
            return;
        }

        // Both bounds at 0 mark the first call. This call sets the bounds, places the spotlights
        // and moves the camera to the map's startCamera when it is non-zero, then returns without
        // panning. If the map size is still zero it keeps returning.
        if (maxLeft == 0f && maxRight == 0f)
        { // first time cameraUpdate is called

            if (globals.mapWidth != 0 && globals.mapHeight != 0 && camera != null)
            {

                resetMaxes();

                float yy = 100.6f;
                if (!globals.thisIsTheBox) yy = 100.6f;

                // SpotlightBox sits one and a half heights up, above the view. SpotlightConvo sits
                // 75% across and half-way up. Both start transparent.
                SpotlightBox.transform.localPosition = new Vector3(camera.nativeResolutionWidth / 2, camera.nativeResolutionHeight * 1.5f, yy);
                SpotlightBox.GetComponent<tk2dSprite>().color = Color.clear;

                SpotlightConvo.transform.localPosition = new Vector3(camera.nativeResolutionWidth * 0.75f, camera.nativeResolutionHeight * 0.5f, 100.6f);
                SpotlightConvo.GetComponent<tk2dSprite>().color = Color.clear;

                if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].startCamera != Vector3.zero)
                {
                    transform.position = new Vector3(globals.mapStorageInfos[globals.currentMapStorageInfoIndex].startCamera.x,
                        globals.mapStorageInfos[globals.currentMapStorageInfoIndex].startCamera.y, (float)defaultZ);
                    localTransform = transform.localPosition;
                }
                else
                {
                    localTransform = transform.localPosition;
                }

                
            }

            return;
        }

        // Zoom priority: map view first, then a conversation with a centre set, then any wosons on
        // screen, then the default. With the values shown, bosonZoom equals defaultZoom.
        float newDest = destinationZoom;
        if (viewingMap)
        {
            newDest = mapZoom;
        }
        else if (globals.inConversation && globals.convoCameraCenter != Vector2.zero)
        {
            newDest = convoZoom;
        }
        else if (globals.wosonsOnScreen > 0)
        {
            newDest = bosonZoom;
        }
        else
        {
            newDest = defaultZoom;
        }

        // Runs every frame. With the map closed it clears the markers and caches.
        showMapStuff(viewingMap);

       

        // A new zoom goal or a moved conversation centre restarts both timers, so the change eases
        // in.
        if (newDest != destinationZoom || convoCenter != globals.convoCameraCenter)
        {
            zoomTimer = 0f;
            panTimer = 0f;
            destinationZoom = newDest;
            convoCenter = globals.convoCameraCenter;
            
        }
        zoom();


        // mi.direction true means facing right. A change restarts panning so the camera swings
        // across gradually.
        bool updatedFacing = false;
        //Camera System Dictated by Map Storage Info
        if (SCFacingRight != mi.direction)
        {
            updatedFacing = true;
            panTimer = 0f;
            SCFacingRight = mi.direction;
        }

      

        // Drift time grows continuously, even when a layer does not drift.
        bgDrift += Time.deltaTime;

        moveBGx = true;
        moveBGy = true;

        // localTransform is the camera's current offset from scObject. parentTransform is
        // scObject's world position for the bound checks below.
        localTransform = transform.localPosition;
        parentTransform = scObject.transform.position;

        // The local flags keep scIsDead running for the frame after the global flags clear, which
        // is when it restores the camera.
        if ( globals.isDead || isDeadLocal || globals.poisoned || localPoisoned) scIsDead();

        if (viewingMap)
        {

            // GetAxisRaw means any nonzero input picks the extreme offset, and releasing it
            // returns to the centre.
            targetPos.x = mapCenterX;
            if (Input.GetAxisRaw("Horizontal") < 0)
            {
                targetPos.x = mapLeft;
            }
            if (Input.GetAxisRaw("Horizontal") > 0)
            {
                targetPos.x = mapRight;
            }

            targetPos.y = mapCenterY;
            if (Input.GetAxisRaw("Vertical") < 0)
            {
                targetPos.y = mapUp;
            }
            if (Input.GetAxisRaw("Vertical") > 0)
            {
                targetPos.y = mapDown;
            }
        }
        else
        {

            if (SCFacingRight)
            {
                
                targetPos = targetPosRight;
            } else
            {
                targetPos = targetPosLeft;
            }

            if (chasing)
            {


                // Runs before the crouch check and may move the character, chaser and bounds.
                // Crouch still sets targetPos.y afterwards, though the chase vertical bounds
                // override it.
                chase();



            }

            // The TTU and TUU combos lower the camera like a crouch.
            bool comboInUse = false;
            if (globals.comboInUse != null)
            {
                if (globals.comboInUse.Equals("TTU") || globals.comboInUse.Equals("TUU")) comboInUse = true;
            }
            if (globals.crouchPressed || comboInUse)
            {

                if (!wasCrouching)
                {
                    panTimer = 0;
                    wasCrouching = true;
                }
                targetPos.y = targetYCrouch;
            }
            else
            {
                if (wasCrouching)
                {
                    panTimer = 0;
                    wasCrouching = false;
                }
                targetPos.y = targetY;
                
            }



        }

        // A set conversation centre overrides the target x so the view's middle lines up with that
        // x. For example, a centre of 5000 with a width of 1706 gives 4147.
        if (globals.inConversation)
        {
            

            if (globals.convoCameraCenter != Vector2.zero)
            {

                targetPos.x = globals.convoCameraCenter.x - (camera.nativeResolutionWidth / 2);
                targetPos.y = targetY;

                // An alpha of exactly 0 marks the start of a fade-in, so both timers restart to
                // ease toward the conversation framing.
                if (convoSpotAlpha == 0)
                {
                    panTimer = 0f;
                    zoomTimer = 0f;
                }
                // Alpha climbs 2 per second and can end just above 1.
                if (convoSpotAlpha <= 1f)
                {
                    convoSpotAlpha += Time.deltaTime * 2f;
                    SpotlightConvo.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, convoSpotAlpha);
                }

                // In BOS4 both axes centre on the conversation point relative to scObject, and the
                // spotlight stays hidden.
                if (globals.currentZone.Equals("BOS4"))
                {
                    targetPos.x = globals.convoCameraCenter.x - scObject.transform.position.x - camera.nativeResolutionWidth / 2;
                    targetPos.y = globals.convoCameraCenter.y - scObject.transform.position.y - camera.nativeResolutionHeight / 2;
                    SpotlightConvo.GetComponent<tk2dSprite>().color = Color.clear;
                }

                // Spotlight scale is |centre.x| / 200 with a floor of 2.25. A centre at x 600
                // gives 3, and one at x 300 is raised to 2.25.
                float lt = Mathf.Abs(globals.convoCameraCenter.x) / 200f;
                if (lt < 2.25f) lt = 2.25f;
                SpotlightConvo.transform.localScale = new Vector3(lt, lt);


               
            }
        }
        else
        {
            // In BOS4 the alpha drops to 0 at once, so the fade-out below only runs for one frame.
            if (globals.currentZone.Equals("BOS4"))
            {
                convoSpotAlpha = 0;
            }
                

            // While fading out, any timer that has reached 1 restarts each frame, so the return to
            // the character eases. The fade ends once alpha goes negative.
            if (convoSpotAlpha >= 0)
            {
                if (panTimer >= 1) panTimer = 0;
                if (zoomTimer >= 1) zoomTimer = 0;
                convoSpotAlpha -= Time.deltaTime * 2f;

                SpotlightConvo.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, convoSpotAlpha);
            }
        }



        // Centred mode pins the camera's world x to centerX.
        if (isXCentered) {
            targetPos.x = centerX - parentTransform.x;
        }
        else
        {
            // Clamps so the camera's world x, parentTransform.x + targetPos.x, stays within
            // [maxLeft, maxRight]. Clamping also clears moveBGx.
            if ((parentTransform.x + targetPos.x) < maxLeft)
            {  // Restrict Camera to left and take down the Transform value
                targetPos.x = maxLeft - parentTransform.x;
                moveBGx = false;
            }
            else if ((parentTransform.x + targetPos.x) > maxRight)
            {
                targetPos.x = maxRight - parentTransform.x;
                moveBGx = false;
            }

            // Use last x pos if character is moving in the air, prevents camera from leaving Sc
            // only allow otherwise when in a combo and it allows it.  Otherwise, lock the camera back to the lastTargetPosx
            if (RCC.state == CharacterState.AIRBORNE && !chasing && !RCC.comboOverrideDome && moveBGx)
            {
                // The lock is skipped in a chase, during a dome combo, or when the target was just
                // clamped to a bound.
                targetPos.x = lastTargetPosX;
            }
        }


        // Top is checked before bottom, so if the bounds cross, the bottom bound wins. resetChase
        // relies on this to pin y within a one-unit band.
        if ((parentTransform.y + targetPos.y) > maxTop)
        {
            targetPos.y = maxTop - parentTransform.y;
            moveBGy = false;
        }
        if ((parentTransform.y + targetPos.y) < maxBottom)
        {
            targetPos.y = maxBottom - parentTransform.y;
            moveBGy = false;
        }

        bool setTransform = true;

        // Within one unit on both axes the camera jumps the rest of the way, the start-up follow
        // counts as done, and panning restarts.
        if (Mathf.Abs(localTransform.x - targetPos.x) < 1f && Mathf.Abs(localTransform.y - targetPos.y) < 1f)
        {
            globals.foundCatAtStart = true;
            movement = targetPos - localTransform;
            panTimer = 0f;
        }
        else
        {
            // panTimer grows by 0.08 per second normally, so after one second the camera covers 8%
            // of the remaining gap each frame. In map view or mid-zoom it grows by 1 per second.
            float maxPanSpeed = 0.08f;
            if (!globals.foundCatAtStart) maxPanSpeed = 0.08f;
            if (viewingMap || zoomTimer < 1f) maxPanSpeed = 1f;

            // If panning is less than 1, add time for pan
            if (panTimer < 1) 
            {
                panTimer += Time.deltaTime * maxPanSpeed;
            }
            // Cap panning at 1
            if (panTimer > 1)
            {
                panTimer = 1f;
            }

            // Once panTimer reaches 1, the camera lands on the target in a single frame.
            movement = (targetPos - localTransform) * panTimer;
        }


        // Z is left out so easing never changes the camera depth.
        movement.z = 0f;

        //create the position of the map as per the SC position
        tempTransform = transform.localPosition;
        tempTransform += movement;
        transform.localPosition = new Vector3(tempTransform.x, tempTransform.y,tempTransform.z);

        // After easing, the camera's world position is forced inside the bounds by writing local
        // values of bound minus parentTransform, which assumes the local offset adds directly to
        // scObject's position.
        if (transform.position.x < maxLeft) transform.localPosition = new Vector3(maxLeft - parentTransform.x, transform.localPosition.y, transform.localPosition.z);
        if (transform.position.x > maxRight) transform.localPosition = new Vector3(maxRight - parentTransform.x, transform.localPosition.y, transform.localPosition.z);
        if (transform.position.y < maxBottom) transform.localPosition = new Vector3(transform.localPosition.x, maxBottom - parentTransform.y, transform.localPosition.z);
        if (transform.position.y > maxTop) transform.localPosition = new Vector3(transform.localPosition.x, maxTop - parentTransform.y, transform.localPosition.z);

        // Layers are placed from the final unshaken position, and the shake offset is applied
        // afterwards.
        moveBackgrounds();

        // Remembered for the airborne lock on the next frame.
        lastTargetPosX = targetPos.x;

        // The shake offset stays in localPosition, so next frame's easing starts from the shaken
        // position and pulls back.
        shakeCamera();

      




    }

    /// <summary>
    /// Consumes at most one shake flag per frame, in the order 1, 2, 3. Any other set flag waits
    /// for a later frame and then replaces the remaining amplitude. While the amplitude is
    /// positive, the camera jumps by a random amount within ±amplitude on x and y, and the
    /// amplitude drops by one, so maxShake2 gives 30 frames of shrinking jitter.
    /// </summary>
    void shakeCamera()
    {

        if (globals.cameraShake1)
        {
            cameraShake = maxShake1;
            globals.cameraShake1 = false;
        } else if (globals.cameraShake2)
        {
            cameraShake = maxShake2;
            globals.cameraShake2 = false;
        }
        else if (globals.cameraShake3)
        {
            cameraShake = maxShake3;
            globals.cameraShake3 = false;
        }

        if (cameraShake > 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + UnityEngine.Random.Range(-cameraShake,cameraShake),
                transform.localPosition.y + UnityEngine.Random.Range(-cameraShake, cameraShake),
                transform.localPosition.z);
            cameraShake--;
        }
    }


    /// <summary>
    /// Builds the background stack once per map, from farthest to nearest by z: BGC 401, BG0 400,
    /// BG1 399, BG2 398, MG 210, FG -100. It also sets cameraOffset and raises
    /// globals.preppedBackgrounds so it is not repeated.
    /// </summary>
    void prepareBackgrounds()
    {
        Vector3 BGCpos = new Vector3(0f, 0f, 401f);
        Vector3 BG0pos = new Vector3(0f, 0f, 400f);
        Vector3 BG1pos = new Vector3(0f, 0f, 399f);
        Vector3 BG2pos = new Vector3(0f, 0f, 398f);
        Vector3 MGpos = new Vector3(0f, 0f, 210f);
        Vector3 FGpos = new Vector3(0f, 0f, -100f);

        // most distant to nearest
        float bg0Factor = 0.7f;
        float bg1Factor = 0.5f;
        float bg2Factor = 0.3f;
        float mgFactor = 1f;
        float fgFactor = 1f;

        getBackgroundNames();

        // BGC is a plain white sprite scaled 12 by 8, tinted with the map's BGColor, and parented
        // to the camera at local x 0, y 0, so it always sits behind the view.
        BGC = (GameObject)Instantiate(Resources.Load("Backgrounds/BGWhite"), BGCpos, Quaternion.identity);
        BGC.transform.localScale = new Vector3(12f, 8f, 1f);
        BGC.GetComponent<tk2dSprite>().color = BGColor;
        BGC.transform.parent = transform;
        BGC.transform.localPosition = new Vector3(0f, 0f, BGC.transform.localPosition.z);
        // Layers are created at world positions and not parented. moveBackgrounds places them
        // every frame.
        if (BG0Name != null)
        {
            BG0 = (GameObject)Instantiate(Resources.Load("Backgrounds/" + BG0Name), BG0pos, Quaternion.identity);
        }
        if (BG1Name != null)
        {
            BG1 = (GameObject)Instantiate(Resources.Load("Backgrounds/" + BG1Name), BG1pos, Quaternion.identity);
        }
        if (BG2Name != null)
        {
            BG2 = (GameObject)Instantiate(Resources.Load("Backgrounds/" + BG2Name), BG2pos, Quaternion.identity);
        }
        if (MGName != null)
        {
            MG = (GameObject)Instantiate(Resources.Load("Backgrounds/" + MGName), MGpos, Quaternion.identity);
        }
        if (FGName != null)
        {
            FG = (GameObject)Instantiate(Resources.Load("Backgrounds/" + FGName), FGpos, Quaternion.identity);
        }

        // ZTL3 greys the MG layer. A map tint that is not white, applied next, replaces it.
        if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("ZTL3"))
        {
            MG.GetComponent<tk2dTiledSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }

        Color BGtint = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].BGTint;
        if (BGtint != Color.white)
        {
            if (BG0Name != null) BG0.GetComponent<tk2dTiledSprite>().color = BGtint;
            if (BG1Name != null) BG1.GetComponent<tk2dTiledSprite>().color = BGtint;
            if (BG2Name != null) BG2.GetComponent<tk2dTiledSprite>().color = BGtint;
            if (MGName != null) MG.GetComponent<tk2dTiledSprite>().color = BGtint;
            if (FGName != null) FG.GetComponent<tk2dTiledSprite>().color = BGtint;
        }

        // The dim levels override any tint on the distant layers. Level 1 touches BG0 and BG1, and
        // level 2 touches BG0 to BG2, so those layers need names in the map info.
        if (dimDistanceLevel == 1)
        {
            BG0.GetComponent<tk2dTiledSprite>().color = new Color(.15f, .15f, .15f, 1);
            BG1.GetComponent<tk2dTiledSprite>().color = new Color(.2f, .2f, .2f, 1);
            BG1.transform.localScale *= 0.5f;

        }
        else if (dimDistanceLevel == 2)
        {
            BG0.GetComponent<tk2dTiledSprite>().color = new Color(.3f, .3f, .3f, 1);
            BG1.GetComponent<tk2dTiledSprite>().color = new Color(.4f, .4f, .4f, 1);
            BG2.GetComponent<tk2dTiledSprite>().color = new Color(.5f, .5f, .5f, 1);
            BG2.transform.localScale *= 0.75f;
        }

        // If the screen is wider than the override ratio, cameraOffset.x = (ar - 1) *
        // OverrideScreenWidth / 2. For example, an override of 1024 by 768 on a 16:9 screen gives
        // about 398. A narrower screen sets cameraOffset.y the same way from the height.
        float ar = (float)Screen.width / (float)Screen.height;

        if (ar > (OverrideScreenWidth / OverrideScreenHeight))
        {
            cameraOffset.x = ar * OverrideScreenWidth / 2f - OverrideScreenWidth / 2f;
        }
        if (ar < (OverrideScreenWidth / OverrideScreenHeight))
        {
            cameraOffset.y = ar * OverrideScreenHeight / 2f - OverrideScreenHeight / 2f;
        }
        
        // Once this flag is set, UpdateCameraPosition stops building backgrounds.
        globals.preppedBackgrounds = true;
    }

    void moveBackgrounds()
    {
        

        // Captured once so every layer uses the same camera position this frame.
        stopPosX = transform.position.x; 
        stopPosY = transform.position.y;

        if (BG0Name != null)
        {
            moveOneBackground(BG0, BG0factor);
        }
        if (BG1Name != null)
        {
            moveOneBackground(BG1, BG1factor);
        }
        if (BG2Name != null)
        {
            moveOneBackground(BG2, BG2factor);
        }
        if (MGName != null)
        {
            moveOneBackground(MG, MGfactor);
        }
        if (FGName != null)
        {
            moveOneBackground(FG, FGfactor);
        }

    }

    /// <summary>
    /// The layer x is bgLoop * (1 - f) + cameraX * f - bgDrift * f * DriftFactor, and y is cameraY
    /// * f. A factor of exactly 1 fixes the layer at world x bgLoop and y 0 with no drift. The
    /// result is then wrapped in steps of half the layer's rendered size, which keeps the image
    /// seamless only if its content repeats at that interval.
    /// </summary>
    void moveOneBackground(GameObject bgObject, float bgFactor)
    {
        float driftFactor = DriftFactor;
        Vector3 bgPos;

        if (bgFactor == 1f)
        {
            driftFactor = 0f;
            bgPos = new Vector3(bgLoop, 0, bgObject.transform.position.z);
        }
        else
        {
            bgPos = new Vector3(bgLoop * (1f - bgFactor) +
              stopPosX * bgFactor - (bgDrift * bgFactor * driftFactor), stopPosY * bgFactor,
              bgObject.transform.position.z);
            if (bgFactor > 1f)
                driftFactor = 0f;
        }
        
        // The loops move the layer in half-size steps until its x lies just below cameraX -
        // cameraOffset.x, within half a width. For example, f 0.5 at cameraX 4000 gives 2000; with
        // a half width of 1024 it steps up to 3024. The same is done for y.
        while (bgPos.x >= (stopPosX - cameraOffset.x))
        {
            bgPos = bgPos - new Vector3(bgObject.transform.renderer.bounds.size.x / 2f, 0);
            

        }
        while (bgPos.y >= (stopPosY - cameraOffset.y))
        {
            bgPos = bgPos - new Vector3(0, bgObject.transform.renderer.bounds.size.y / 2f);
           
        }
        while (bgPos.x <= (stopPosX - cameraOffset.x - (bgObject.transform.renderer.bounds.size.x / 2f)))
        {
            bgPos = bgPos + new Vector3(bgObject.transform.renderer.bounds.size.x / 2f, 0);
            
        }
        while (bgPos.y <= (stopPosY - cameraOffset.y - (bgObject.transform.renderer.bounds.size.y / 2f)))
        {
            bgPos = bgPos + new Vector3(0, bgObject.transform.renderer.bounds.size.y / 2f);

        }
        // A single assignment after all the stepping, so the layer never renders at an
        // intermediate spot.
        bgObject.transform.position = bgPos;
        if (globals.currentZone.Equals("NUC3"))
        {
            
        }

    }



    /// <summary>
    /// Copies the current map's background settings into fields that prepareBackgrounds and
    /// moveBackgrounds read.
    /// </summary>
    void getBackgroundNames()
    {
        //BGC is always a white background at zero as there are native backgrounds at zero
        BGColor = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].BGColor;
        BG0Name = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].BG0Name;
        BG1Name = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].BG1Name;
        BG2Name = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].BG2Name;
        MGName = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].MGName;
        FGName = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].FGName;
        addShadows = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].addShadows;
        dimDistanceLevel = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].dimDistanceLevel;
        // DriftFactor is set only for drifting maps; on other maps it keeps its existing value, 0
        // on a new component.
        if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].bgDrifts)
        {
            DriftFactor = UnityEngine.Random.Range(0, 50) + 50;
        }
             
                    


    }


    void resetChaserPosition()
    {

        // The chaser starts one chaseLoopDistance behind the start point in the running direction:
        // 1024 left of it when running right, 1024 right of it otherwise.
        if (chaseDirection == 1f)
        {
            chaserX = chaseStartPoint - chaseLoopDistance;
        }
        else
        {
            chaserX = chaseStartPoint + chaseLoopDistance;
        }

        // A fixed height of -490 and z -0.5, and the bob restarts from 0.
        chaserY = -490;
        chaserBob = 0f;
        chaserBobTimer = 0f;

        chaser.transform.position = new Vector3(chaserX, chaserY, -0.5f);


    }

    /// <summary>
    /// Re-pins the chase bounds. It runs through resetMaxes on every zoom step and death recovery,
    /// but only after the chase has started.
    /// </summary>
    void resetChase()
    {
        // Resets the closing speed and the character's max velocity to the defaults.
        if (startedChase)
        {
            chaseTime = chaseTimeReset;
            globals.sCatMaxVelocity = globals.sCatMaxVelocityDefault;
            if (chaseDirection == 1f)
            {
                // The trailing bound is placed where the camera would sit with the character at
                // its facing-right offset. The leading bound is left as resetMaxes set it.
                maxLeft = scObject.transform.position.x + targetPosRight.x;
            }
            else
            {

                // For a leftward run, a start point of 0 is replaced by the map's right edge.
                maxRight = scObject.transform.position.x + targetPosLeft.x;
                if (chaseStartPoint == 0f)
                {
                    chaseStartPoint = globals.mapWidth * globals.tileSize;
                }
            }
            // The vertical bounds form a one-unit band, so the chase view does not scroll up or
            // down.
            maxTop = -camera.nativeResolutionHeight;
            maxBottom = -camera.nativeResolutionHeight - 1;

            resetChaserPosition();
        }



    }

    /// <summary>
    /// Runs each frame of a chase map from UpdateCameraPosition. The phases are: waiting or dead;
    /// looping before the run, while mi.forceRunAtStart is set; the run, in which the trailing
    /// bound closes in and hurts the character; and after the finish, when the chaser falls away.
    /// </summary>
    void chase()
    {
        // detect whether it is in the final stages of the game and dial back the speed and intensity
        // especially when it comes to the point where it has to return to the start position. 
        chaserBobTimer += Time.deltaTime * 3;
        // The chaser sways ±50 units on a sine, with a period of about 2.1 seconds.
        chaserBob = 50 * Mathf.Sin(chaserBobTimer);

        if (!madeIt)
        {
            Debug.Log("CHASE - Haven't made it");
            // Before the start, or while dead, nothing else runs here. A dead character's chaser
            // is moved 2000 units per second along chaseDirection.
            if (!startedChase || globals.isDead || isDeadLocal)
            {
                Debug.Log("startedChase=" + startedChase + "  globals.isDead=" + globals.isDead + "  localDead=" + isDeadLocal);
                // Seeing the forced start run is what marks the chase as started, which also lets
                // resetChase act.
                if (mi.forceRunAtStart) startedChase = true;

                // chase enemy needs to back up as the character is "dead"
                if (globals.isDead || isDeadLocal) chaser.transform.position += new Vector3(chaseDirection * 2000f * Time.deltaTime, 0f, 0f);
            }
            else if (mi.forceRunAtStart)
            {
                Debug.Log("mi.forcerun=" + mi.forceRunAtStart);
                // Entering the loop phase starts the 2-second timer, blocks the start input and
                // re-pins the bounds. On every entry but the first it also resets the UIQuarkCount
                // fadeIn.
                if (!chaseLoopUntilReady)
                {
                    Debug.Log("chaseLoopUntilReady=" + chaseLoopUntilReady);
                    if (!firstChase)
                        GameObject.Find("GUI").GetComponentInChildren<UIQuarkCount>().fadeIn = 0f;

                    firstChase = false;
                    chaseLoopUntilReady = true;
                    chaseStartTimer = 2f;
                    mi.allowedToStartChase = false;
                    resetMaxes();
                }
                else
                {
                    Debug.Log("chaseLoopUntilReady=" + chaseLoopUntilReady);
                    if (chaseDirection == 1f)
                    {
                        Debug.Log("chaseDirection =" + chaseDirection);
                        // Past the loop point, the character and the parallax base both move back
                        // by chaseLoopDistance, so the scene looks unchanged while the run stays
                        // short.
                        if (scObject.transform.position.x > (chaseStartPoint + (chaseLoopPoint)))
                        {
                            scObject.transform.position -= new Vector3(chaseLoopDistance, 0f);
                            bgLoop -= chaseLoopDistance;
                        }
                        chaserX = maxLeft;
                    }
                    else
                    {
                        Debug.Log("chaseDirection =" + chaseDirection);
                        Debug.Log("scObj < start-loop   " + scObject.transform.position.x + " < " + chaseStartPoint + " - " + chaseLoopPoint);
                        if (scObject.transform.position.x < (chaseStartPoint - (chaseLoopPoint)))
                        {
                            scObject.transform.position += new Vector3(chaseLoopDistance, 0f);
                            bgLoop += chaseLoopDistance;
                        }
                        chaserX = maxRight + (camera.nativeResolutionWidth);
                    }
                    // For the first second of the timer the chaser is drawn back by
                    // chaseLoopDistance * (timer - 1): 1024 at timer 2 and 512 at 1.5. It then
                    // sits on the camera x. The start input is allowed only after the timer ends.
                    if (chaseStartTimer > 0)
                    {
                        Debug.Log("chaseStartTimer > 0 =" + chaseStartTimer);
                        mi.allowedToStartChase = false;
                        chaseStartTimer -= Time.deltaTime;
                        if (chaseStartTimer > 1f)
                        {
                            chaserX = transform.position.x - ((chaseDirection) * (chaseLoopDistance * (chaseStartTimer - 1))); //move chaser back depending on when chaser boost is done
                        }
                        else
                        {
                            chaserX = transform.position.x; // set chaser back to the real place
                        }
                    }
                    else
                    {
                        Debug.Log("mi.allowed   " + mi.allowedToStartChase);
                        mi.allowedToStartChase = true;
                        chaserX = transform.position.x;
                    }

                    chaser.transform.position = new Vector3(chaserX + chaserBob, chaserY, -0.5f);
                }

            }
            else
            { // reset the camera if it was restarted
                Debug.Log("mi.forcerun=" + mi.forceRunAtStart);
                // The first run frame clears the speed prompts, re-pins the bounds, puts the
                // chaser on the trailing bound and resets the closing speed.
                if (chaseLoopUntilReady)
                {
                    Debug.Log("chaseLoopUntilReady=" + chaseLoopUntilReady);
                    GameObject.Find("GUI").GetComponentInChildren<UIQuarkCount>().speedPromptLeft = false;
                    GameObject.Find("GUI").GetComponentInChildren<UIQuarkCount>().speedPromptRight = false;
                    resetMaxes();
                    chaseLoopUntilReady = false;
                    if (chaseDirection == 1f)
                    {
                        chaserX = maxLeft;
                    }
                    else
                    {
                        chaserX = maxRight;
                    }

                    chaseTime = chaseTimeReset;
                }


                Debug.Log("chaseLoopUntilReady=" + chaseLoopUntilReady);
                // The closing speed grows 30 per second up to the max. The character's max
                // velocity is kept 75 above it, or at the default if that is higher: a closing
                // speed of 500 gives 575.
                if (chaseTime < chaseTimeMax) chaseTime += (Time.deltaTime * 30f);
                globals.sCatMaxVelocity = (int)(Mathf.Max(chaseTime + 75f, ((float)globals.sCatMaxVelocityDefault)));


                if (chaseDirection == 1f)
                {
                    // A rightward run finishes once the camera is within 4864 of the map's right
                    // edge; on a 25600-wide map that is x 20736. A leftward run finishes below
                    // 4096 minus the view width.
                    if (transform.position.x > ((globals.mapWidth * globals.tileSize) - 4864f))
                    {
                        madeIt = true;
                    }

                    if (madeIt)
                    {
                        // forcedEnd makes the forced end run fire only once.
                        if (!forcedEnd)
                        {
                            mi.forceRunAtEnd = true;
                            forcedEnd = true;
                        }

                    }
                    else
                    {
                        // Before the finish, the trailing bound moves in at the closing speed.
                        // Every frame it is past the character, the character takes 10 damage.
                        maxLeft += chaseTime * Time.deltaTime;
                        if (maxLeft > scObject.transform.position.x)
                        {
                            globals.hurtSC(10);
                        }
                    }
                }
                else
                {
                    if (transform.position.x < (4096 - (camera.nativeResolutionWidth)))
                    {
                        madeIt = true;
                    }


                    if (madeIt)
                    {

                        if (!forcedEnd)
                        {
                            mi.forceRunAtEnd = true;
                            forcedEnd = true;
                        }

                    }
                    else
                    {
                        // In a leftward run the bound is the camera's lower-left corner, so the
                        // character is hurt once it is within one view width of that bound.
                        maxRight -= chaseTime * Time.deltaTime;
                        if (maxRight < (scObject.transform.position.x - (camera.nativeResolutionWidth)))
                        {
                            globals.hurtSC(10);
                        }
                    }




                }




                // The chaser is drawn on the trailing bound. The log lines compare offsets only
                // and change nothing.
                if (chaseDirection == 1f)
                {
                    chaserX = maxLeft;
                    Debug.Log("LEft=" + targetPosLeft.x + "  Right=" + targetPosRight.x + "  Local=" + transform.localPosition.x);
                    if (targetPosRight.x < transform.localPosition.x)
                    {
                        Debug.Log("Almost Gotcha");
                    }
                    else
                    {
                        Debug.Log("Way Back");
                    }
                }
                else
                {
                    chaserX = maxRight;
                    Debug.Log("LEft=" + targetPosLeft.x + "  Right=" + targetPosRight.x + "  Local=" + transform.localPosition.x);
                    if (targetPosLeft.x < transform.localPosition.x)
                    {
                        Debug.Log("Almost Gotcha");
                    }
                    else
                    {
                        Debug.Log("Way Back");
                    }
                }

                // The bob is added last so it sways around the bound.
                chaserX += chaserBob;
                chaser.transform.position = new Vector3(chaserX, chaserY, -0.5f);
            }
        }
        else // made it
        {
            if (chaseDirection == 1f)
            {
                // After a rightward finish, the trailing bound follows the camera so it cannot
                // scroll back, until the camera is within 4096 of the right edge.
                if (transform.position.x < ((globals.mapWidth * globals.tileSize) - 4096f))
                {
                    maxLeft = transform.position.x;
                }
            }
            else
            {
                // After a leftward finish, the trailing bound follows the camera while it is right
                // of x 4096.
                if (transform.position.x > 4096f)
                {
                    maxRight = transform.position.x;
                }

                if (globals.currentZone.Equals("BOS5"))
                {
                    // In BOS5 the right bound is fixed and the MG layer fades with camera x: alpha
                    // = (x - xb) / (xc - xb), where xb = 3840 - width and xc = 4096 - width. For
                    // example, with a width of 1706, x 2262 gives 0.5. Dropping below xb latches
                    // alpha at 0 for the rest of the scene.
                    maxRight = 4096 - camera.nativeResolutionWidth;
                    float xa = 1f;
                    float xb = 15f * 256f - camera.nativeResolutionWidth;
                    if (transform.position.x < xb || noCave)
                    {
                        xa = 0f;
                        noCave = true;
                    }
                    else
                    {
                        float xc = 4096 - camera.nativeResolutionWidth;
                        xa = (transform.position.x - xb) / (xc - xb);
                    }
                    MG.GetComponent<tk2dTiledSprite>().color = new Color(1f, 1f, 1f, xa);
                }



            }

            // While within one view width of the camera, the chaser retreats at 200 units per
            // second against the run direction. A TauonScript chaser has startBanging turned off.
            if (Mathf.Abs(chaserX - transform.position.x) <= camera.nativeResolutionWidth)
            {
                chaserX -= Time.deltaTime * 200f * chaseDirection;
                chaser.transform.position = new Vector3(chaserX, chaserY, -0.5f);
                if (chaser.GetComponent<TauonScript>() != null) chaser.GetComponent<TauonScript>().startBanging = false;
            }
           
        }

    }



}
