/*
 * Drives a level-select screen with two camera views: near x 0 the main camera shows five zone
 * tiles, and near x 20.2 it shows the level tiles of the chosen zone. Update reads taps through a
 * physics raycast; picking an unlocked zone sets ZoneSelected and LevelMoving, and later frames
 * then slide that zone's levels in and the zone tiles out one after another. The back button
 * reverses this, or loads the menu scene from the zone view. A mouse drag scrolls this object
 * along z within limits set by the current view, and releasing starts a glide that decays to rest.
 * Every movement is a per-frame Vector3.Lerp, so objects reach their targets only as long as
 * Update keeps running.
 */
using UnityEngine;
using System.Collections;

public class ZoneSelection : MonoBehaviour {
	
	public float DragCounter;
	
	public TextMesh Star;
	
	/// <summary>
	/// Camera x as read in the last Update; static, so other classes and instances share one value.
	/// Below 0.1 is the zone view, above 19.9 the level view, and anything between means the camera
	/// is still travelling.
	/// </summary>
	public static float CurPositionx;
	private float CurPositionz;
	/// <summary>
	/// Zone chosen by the last tap, 1 to 5; static, so it outlives this object. It starts at the
	/// default 0, where no zone-specific camera target or level slide applies, and values above 6
	/// are reset to 1 each Update.
	/// </summary>
	public static int ZoneSelected;
	/// <summary>
	/// Lerp rate: each frame an object covers Time.deltaTime * 3 of its remaining distance, about
	/// 5% at 60 frames per second, so motion eases out rather than stopping at a fixed time.
	/// </summary>
	private int smooth = 3;
	/// <summary>
	/// Every handler here sets these two flags to opposite values; A aims the camera at x 0
	/// (zones), B at x 20.2 (levels).
	/// </summary>
	private bool CameraPositionA = true;
	private bool CameraPositionB = false;
	/// <summary>
	/// Stagger timer that changes by 10 per second. Counting down from 6 while levels come in, each
	/// drop below 5, 4, 3, 2 and 1 adds one more tile, 0.1 s apart. Counting up while they leave,
	/// it sends zone tiles home in turn. Starting at 6 with LevelMoving false means the scene opens
	/// with the zones heading home and the levels being parked.
	/// </summary>
	private float LevelCounter = 6f;
	
	private Vector3 newPosition;
	private Vector3 newZonePosition;
	private Vector3 newLevelPosition;
	/// <summary>
	/// Set once a held press moves vertically; a release while it is true does not count as a tap.
	/// StopDragging clears it 0.01 s after release.
	/// </summary>
	public bool isDragging = false;
	/// <summary>
	/// Gates mouse-drag handling; false for the first second and briefly after each release.
	/// </summary>
	private bool readyForDrag = false;
	/// <summary>
	/// speed is the z change per frame kept from the last drag step; after release it is applied
	/// each frame and shrunk until it falls under 0.01.
	/// </summary>
	private bool transitionToZeroSpeed = false;
	private float speed = 0.0f;
	/// <summary>
	/// Scroll limits from the latest dragCamera call, reused by the glide so it stops at the same
	/// edges.
	/// </summary>
	private float currentCapLow = 0.0f;
	private float currentCapHigh = 0.0f;
	public bool CameraMoving = false;
	private bool LevelMoving = false;
	/// <summary>
	/// Nine level slots at x 23.2, 4.75 apart on z from -64 to -26; zone N fills slots starting at
	/// slot N, so each zone's row sits one spacing further along, the same 4.75 step as its camera
	/// target. levelPositionB is the parking spot at z -90.
	/// </summary>
	private Vector3 levelPositionA1 = new Vector3(23.2f,3f,-64f);
	private Vector3 levelPositionA2 = new Vector3(23.2f,3f,-59.25f);
	private Vector3 levelPositionA3 = new Vector3(23.2f,3f,-54.5f);
	private Vector3 levelPositionA4 = new Vector3(23.2f,3f,-49.75f);
	private Vector3 levelPositionA5 = new Vector3(23.2f,3f,-45f);
	private Vector3 levelPositionA6 = new Vector3(23.2f,3f,-40.25f);
	private Vector3 levelPositionA7 = new Vector3(23.2f,3f,-35.5f);
	private Vector3 levelPositionA8 = new Vector3(23.2f,3f,-30.75f);
	private Vector3 levelPositionA9 = new Vector3(23.2f,3f,-26f);
	private Vector3 levelPositionB = new Vector3(23.2f,3f,-90f);
	/// <summary>
	/// Home slots of the five zone tiles, at the z of the first five level slots but at x 3;
	/// zonePositionB is where they slide while a zone's levels are shown.
	/// </summary>
	private Vector3 zonePositionA1 = new Vector3(3f,3f,-64f);
	private Vector3 zonePositionA2 = new Vector3(3f,3f,-59.25f);
	private Vector3 zonePositionA3 = new Vector3(3f,3f,-54.5f);
	private Vector3 zonePositionA4 = new Vector3(3f,3f,-49.75f);
	private Vector3 zonePositionA5 = new Vector3(3f,3f,-45f);
	private Vector3 zonePositionB = new Vector3(3f,3f,-10f);
	
	/// <summary>
	/// Drag anchors: mouse position and this object's position at press time, plus the latest mouse
	/// position while held.
	/// </summary>
	private Vector3 hit_position = Vector3.zero;
	private Vector3 current_position = Vector3.zero;
	private Vector3 camera_position = Vector3.zero;
	
	/// <summary>
	/// Taps are matched by the hit collider's GameObject name, not against these fields; the fields
	/// are used only to move the tiles.
	/// </summary>
	public Transform Zone1;
	public Transform Zone2;
	public Transform Zone3;
	public Transform Zone4;
	public Transform Zone5;
	/// <summary>
	/// Levels 1-6 belong to zone 1, 7-12 to zone 2, 13-18 to zone 3, 19-24 to zone 4 and 25-26 to
	/// zone 5, going by which ones Update slides in for each ZoneSelected.
	/// </summary>
	public Transform Level1;
	public Transform Level2;
	public Transform Level3;
	public Transform Level4;
	public Transform Level5;
	public Transform Level6;
	public Transform Level7;
	public Transform Level8;
	public Transform Level9;
	public Transform Level10;
	public Transform Level11;
	public Transform Level12;
	public Transform Level13;
	public Transform Level14;
	public Transform Level15;
	public Transform Level16;
	public Transform Level17;
	public Transform Level18;
	public Transform Level19;
	public Transform Level20;
	public Transform Level21;
	public Transform Level22;
	public Transform Level23;
	public Transform Level24;
	public Transform Level25;
	public Transform Level26;

	void Start () {
		StartCoroutine(GetReadyToDrag());
	}
	
	void Update () {
		
		// Tested before the refresh below, so this reflects the camera x from the previous frame.
		if (CurPositionx > 0.1f && CurPositionx < 19.9f) {
			CameraMoving = true;
		} else {
			CameraMoving = false;
		}
		
		if (ZoneSelected > 6) {
			ZoneSelected = 1;	
		}
		
		CurPositionx = Camera.main.transform.position.x;
		CurPositionz = Camera.main.transform.position.z;
		
		// Entering a zone: LevelCounter falls from 6 by 10 per second and stops near -10. The
		// first block runs at once, sending the zone's last level tile in and Zone5 out. Each
		// later threshold adds the next lower level and the next lower zone tile; for example, the
		// < 3 block starts just after 0.3 s. Zone 5 has only two levels, so from the < 4 block on
		// only zone tiles move for it.
		if (LevelMoving == true) {
			if (LevelCounter > -10f) {
				LevelCounter -= 1*Time.deltaTime*10;
			}
			
			if (LevelCounter < 60f) {
				if (ZoneSelected == 1) {
					Level6.transform.position = Vector3.Lerp(Level6.transform.position, levelPositionA6, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level12.transform.position = Vector3.Lerp(Level12.transform.position, levelPositionA7, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level18.transform.position = Vector3.Lerp(Level18.transform.position, levelPositionA8, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level24.transform.position = Vector3.Lerp(Level24.transform.position, levelPositionA9, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 5) {
					Level26.transform.position = Vector3.Lerp(Level26.transform.position, levelPositionA6, Time.deltaTime * smooth);
				}
				Zone5.transform.position = Vector3.Lerp(Zone5.transform.position, zonePositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter < 5f) {
				if (ZoneSelected == 1) {
					Level5.transform.position = Vector3.Lerp(Level5.transform.position, levelPositionA5, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level11.transform.position = Vector3.Lerp(Level11.transform.position, levelPositionA6, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level17.transform.position = Vector3.Lerp(Level17.transform.position, levelPositionA7, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level23.transform.position = Vector3.Lerp(Level23.transform.position, levelPositionA8, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 5) {
					Level25.transform.position = Vector3.Lerp(Level25.transform.position, levelPositionA5, Time.deltaTime * smooth);
				}
				Zone4.transform.position = Vector3.Lerp(Zone4.transform.position, zonePositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter < 4f) {
				if (ZoneSelected == 1) {
					Level4.transform.position = Vector3.Lerp(Level4.transform.position, levelPositionA4, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level10.transform.position = Vector3.Lerp(Level10.transform.position, levelPositionA5, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level16.transform.position = Vector3.Lerp(Level16.transform.position, levelPositionA6, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level22.transform.position = Vector3.Lerp(Level22.transform.position, levelPositionA7, Time.deltaTime * smooth);
				}
				Zone3.transform.position = Vector3.Lerp(Zone3.transform.position, zonePositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter < 3f) {
				if (ZoneSelected == 1) {
					Level3.transform.position = Vector3.Lerp(Level3.transform.position, levelPositionA3, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level9.transform.position = Vector3.Lerp(Level9.transform.position, levelPositionA4, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level15.transform.position = Vector3.Lerp(Level15.transform.position, levelPositionA5, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level21.transform.position = Vector3.Lerp(Level21.transform.position, levelPositionA6, Time.deltaTime * smooth);
				}
				Zone2.transform.position = Vector3.Lerp(Zone2.transform.position, zonePositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter < 2f) {
				if (ZoneSelected == 1) {
					Level2.transform.position = Vector3.Lerp(Level2.transform.position, levelPositionA2, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level8.transform.position = Vector3.Lerp(Level8.transform.position, levelPositionA3, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level14.transform.position = Vector3.Lerp(Level14.transform.position, levelPositionA4, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level20.transform.position = Vector3.Lerp(Level20.transform.position, levelPositionA5, Time.deltaTime * smooth);
				}
				Zone1.transform.position = Vector3.Lerp(Zone1.transform.position, zonePositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter < 1f) {
				if (ZoneSelected == 1) {
					Level1.transform.position = Vector3.Lerp(Level1.transform.position, levelPositionA1, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 2) {
					Level7.transform.position = Vector3.Lerp(Level7.transform.position, levelPositionA2, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 3) {
					Level13.transform.position = Vector3.Lerp(Level13.transform.position, levelPositionA3, Time.deltaTime * smooth);
				}
				if (ZoneSelected == 4) {
					Level19.transform.position = Vector3.Lerp(Level19.transform.position, levelPositionA4, Time.deltaTime * smooth);
				}
			}
		}
		
		// Leaving, or at scene start: while LevelCounter is under 25 (2.5 s from 0, 1.9 s from 6),
		// every level tile is pulled toward levelPositionB, after which they are no longer moved.
		// Zone tiles return once the counter passes 1 through 5, Zone1 first, so after the back
		// button sets it to 0 they come home 0.1 s apart.
		if (LevelMoving == false) {
			if (LevelCounter < 25f) {
				LevelCounter += 1*Time.deltaTime*10;
				Level1.transform.position = Vector3.Lerp(Level1.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level2.transform.position = Vector3.Lerp(Level2.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level3.transform.position = Vector3.Lerp(Level3.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level4.transform.position = Vector3.Lerp(Level4.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level5.transform.position = Vector3.Lerp(Level5.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level6.transform.position = Vector3.Lerp(Level6.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level7.transform.position = Vector3.Lerp(Level7.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level8.transform.position = Vector3.Lerp(Level8.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level9.transform.position = Vector3.Lerp(Level9.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level10.transform.position = Vector3.Lerp(Level10.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level11.transform.position = Vector3.Lerp(Level11.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level12.transform.position = Vector3.Lerp(Level12.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level13.transform.position = Vector3.Lerp(Level13.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level14.transform.position = Vector3.Lerp(Level14.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level15.transform.position = Vector3.Lerp(Level15.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level16.transform.position = Vector3.Lerp(Level16.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level17.transform.position = Vector3.Lerp(Level17.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level18.transform.position = Vector3.Lerp(Level18.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level19.transform.position = Vector3.Lerp(Level19.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level20.transform.position = Vector3.Lerp(Level20.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level21.transform.position = Vector3.Lerp(Level21.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level22.transform.position = Vector3.Lerp(Level22.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level23.transform.position = Vector3.Lerp(Level23.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level24.transform.position = Vector3.Lerp(Level24.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level25.transform.position = Vector3.Lerp(Level25.transform.position, levelPositionB, Time.deltaTime * smooth);
				Level26.transform.position = Vector3.Lerp(Level26.transform.position, levelPositionB, Time.deltaTime * smooth);
			}
			if (LevelCounter > 1f) {
				Zone1.transform.position = Vector3.Lerp(Zone1.transform.position, zonePositionA1, Time.deltaTime * smooth);
			}
			if (LevelCounter > 2f) {
				Zone2.transform.position = Vector3.Lerp(Zone2.transform.position, zonePositionA2, Time.deltaTime * smooth);
			}
			if (LevelCounter > 3f) {
				Zone3.transform.position = Vector3.Lerp(Zone3.transform.position, zonePositionA3, Time.deltaTime * smooth);
			}
			if (LevelCounter > 4f) {
				Zone4.transform.position = Vector3.Lerp(Zone4.transform.position, zonePositionA4, Time.deltaTime * smooth);
			}
			if (LevelCounter > 5f) {
				Zone5.transform.position = Vector3.Lerp(Zone5.transform.position, zonePositionA5, Time.deltaTime * smooth);
			}
		}
		
		// Camera target: x comes from the active view. z goes to the selected zone's row (55.25
		// plus 4.75 per zone after the first) only while the camera is between views; otherwise it
		// keeps the current z, so a finished drag or glide is not pulled back.
		if (CameraPositionA == true) {
			if (ZoneSelected == 1 && CameraMoving == true) {
				newPosition = new Vector3(0f,11.3f,55.25f);
			}
			if (ZoneSelected == 2 && CameraMoving == true) {
				newPosition = new Vector3(0f,11.3f,60f);
			}
			if (ZoneSelected == 3 && CameraMoving == true) {
				newPosition = new Vector3(0f,11.3f,64.75f);
			}
			if (ZoneSelected == 4 && CameraMoving == true) {
				newPosition = new Vector3(0f,11.3f,69.5f);
			}
			if (ZoneSelected == 5 && CameraMoving == true) {
				newPosition = new Vector3(0f,11.3f,74.25f);
			}
			if (CameraMoving == false) {
				newPosition = new Vector3(0f,11.3f,CurPositionz);
			}
		}
		if (CameraPositionB == true) {
			if (ZoneSelected == 1 && CameraMoving == true) {
				newPosition = new Vector3(20.2f,11.3f,55.25f);
			}
			if (ZoneSelected == 2 && CameraMoving == true) {
				newPosition = new Vector3(20.2f,11.3f,60f);
			}
			if (ZoneSelected == 3 && CameraMoving == true) {
				newPosition = new Vector3(20.2f,11.3f,64.75f);
			}
			if (ZoneSelected == 4 && CameraMoving == true) {
				newPosition = new Vector3(20.2f,11.3f,69.5f);
			}
			if (ZoneSelected == 5 && CameraMoving == true) {
				newPosition = new Vector3(20.2f,11.3f,74.25f);
			}
			if (CameraMoving == false) {
				newPosition = new Vector3(20.2f,11.3f,CurPositionz);
			}
		}
		
		// A press records the anchors, and a release starts StopDragging and the glide. dragCamera
		// also runs on the press frame, where the pointer offset is zero, so speed starts at 0.
		if (readyForDrag == true) {
			if (Input.GetMouseButtonDown(0)) {
				hit_position = Input.mousePosition;
				camera_position = transform.position;
			} else if (Input.GetMouseButtonUp(0)) {
				StartCoroutine(StopDragging());
				transitionToZeroSpeed = true;
			}
			if (Input.GetMouseButton(0)) {
				current_position = Input.mousePosition;
				dragCamera();
			}
		}
		
		// Glide: speed is added to z each frame and the result is clamped to the last limits.
		// speed then shrinks by its own size times deltaTime, losing about two thirds per second
		// at 60 fps. A starting value of 0.5 falls under the 0.01 stop in roughly four seconds.
		if (transitionToZeroSpeed == true) {
			Vector3 temp_position = transform.position;
			temp_position.z += speed;
			if (temp_position.z < currentCapLow) {
				temp_position.z = currentCapLow;
			} else if (temp_position.z > currentCapHigh) {
				temp_position.z = currentCapHigh;
			}
			transform.position = temp_position;
			
			speed -= speed * Time.deltaTime;
			if (Mathf.Abs(speed) < 0.01f) {
				speed = 0.0f;
				transitionToZeroSpeed = false;
			}
		}
		
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, newPosition, Time.deltaTime * smooth);
		// finds out which object/location was tapped on
		if (Input.GetMouseButtonUp(0) && !Camera.main.GetComponent<DragCamera>().isDragging) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit_info;
			if (Physics.Raycast (ray, out hit_info)) {
				
				// On the frame of a release that ends a drag, isDragging is still true because
				// StopDragging clears it 0.01 s later, so that release is not treated as a tap.
				// Taps are also ignored while the camera travels between views.
				if (!isDragging && CameraMoving == false) {
					
					// Every hit except the back button spawns the particle prefab at the hit point
					// at height 5.25, provided the resource loads.
					if (hit_info.collider.gameObject.name != "BackButton") {
						Object clickParticle = Resources.Load("Particles/8FB001");
						if (clickParticle != null) {
							GameObject clickEffect = Instantiate(clickParticle) as GameObject;
							clickEffect.transform.position = new Vector3(hit_info.point.x,5.25f,hit_info.point.z);
						}
					}
					
					// Zone1 is always open. Zone2 to Zone5 need the PlayerPrefs string for the
					// first level of that zone (7, 13, 19, 25) to equal True; otherwise the locked
					// sound plays. A successful pick resets LevelCounter to 6 to restart the
					// staggered slide and switches the camera to the level view.
					if (hit_info.collider.gameObject.name == "Zone1") {
						ZoneSelected = 1;
						LevelMoving = true;
						CameraPositionA = false;
						CameraPositionB = true;
						LevelCounter = 6f;
						PlayClickSound();
					}
					
					if (hit_info.collider.gameObject.name == "Zone2") {
						if (PlayerPrefs.GetString("unlocklevel7") == "True") {
							ZoneSelected = 2;
							LevelMoving = true;
							CameraPositionA = false;
							CameraPositionB = true;
							LevelCounter = 6f;
							PlayClickSound();
						} else {
							PlayLockedSound();
						}
					}
					
					if (hit_info.collider.gameObject.name == "Zone3") {
						if (PlayerPrefs.GetString("unlocklevel13") == "True") {
							ZoneSelected = 3;
							LevelMoving = true;
							CameraPositionA = false;
							CameraPositionB = true;
							LevelCounter = 6f;
							PlayClickSound();
						} else {
							PlayLockedSound();	
						}
					}
					
					if (hit_info.collider.gameObject.name == "Zone4") {
						if (PlayerPrefs.GetString("unlocklevel19") == "True") {
							ZoneSelected = 4;
							LevelMoving = true;
							CameraPositionA = false;
							CameraPositionB = true;
							LevelCounter = 6f;
							PlayClickSound();
						} else {
							PlayLockedSound();
						}
					}
					
					if (hit_info.collider.gameObject.name == "Zone5") {
						if (PlayerPrefs.GetString("unlocklevel25") == "True") {
							ZoneSelected = 5;
							LevelMoving = true;
							CameraPositionA = false;
							CameraPositionB = true;
							LevelCounter = 6f;
							PlayClickSound();
						} else {
							PlayLockedSound();
						}
					}
					
					// The back button acts according to the current view. From the level view it
					// plays the back click and sets LevelCounter to 0 so the zone tiles return in
					// turn. From the zone view it shows the loading HUD and loads the menu scene.
					if (hit_info.collider.gameObject.name == "BackButton") {
						Object clickParticle = Resources.Load("Particles/8FB001");
						if (clickParticle != null) {
							GameObject clickEffect = Instantiate(clickParticle) as GameObject;
							clickEffect.transform.position = new Vector3(hit_info.point.x,6.3f,hit_info.point.z);
						}
						if (CurPositionx > 19.9f) {
							AudioClip clickSound = Resources.Load("SoundEffects/click_back") as AudioClip;
							audio.clip = clickSound;
							audio.Play();
							LevelMoving = false;
							CameraPositionA = true;
							CameraPositionB = false;
							LevelCounter = 0f;
						}
						if (CurPositionx < 0.1f) {
							LoadingHUD.ShowLoadingHUD = true;
							Application.LoadLevel("menu");
						}
					}
					
				}

			}
		}
	}
	
	/// <summary>
	/// Moves this object along z only, following the pointer since the press. Both screen points
	/// get camera_position.y as their depth for ScreenToWorldPoint, and the world offset is negated
	/// so content follows the pointer. y and x are held fixed. speed keeps this step's z change for
	/// the glide. Nothing moves while the camera is between views.
	/// </summary>
	void dragCamera() {
		if (CameraMoving == false) {
			current_position.z = hit_position.z = camera_position.y;
			Vector3 change = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
			change *= -1.0f;
			Vector3 position = camera_position + change;
			position.y = camera_position.y;
			speed = position.z - transform.position.z;
			
			position.x = CurPositionx;
			
			// Zone-view limits are 55.25 to 74.25, the first and fifth zone camera targets.
			// isDragging is set only by vertical pointer movement, so a purely sideways swipe
			// still counts as a tap on release.
			if (position.x < 0.1f) {
				currentCapLow = 55.25f;
				currentCapHigh = 74.25f;
				
				if (position.z < 55.25f) {
					position.z = 55.25f;
				} else if (position.z > 74.25f) {
					position.z = 74.25f;
				}
				
				if (hit_position.y != Input.mousePosition.y) {
					isDragging = true;
				}
				
				transform.position = position;
			}
			// Level-view limits start at the zone's camera target; zones 1 to 4 allow 22.5 beyond
			// it and zone 5 only 4. Example: in zone 2, a drag aiming for z 90 is clamped to 82.5,
			// and that cap also bounds the glide afterwards.
			if (position.x > 19.9f) {
				if (ZoneSelected == 1) {
					currentCapLow = 55.25f;
					currentCapHigh = 77.75f;
					
					if (position.z < 55.25f) {
						position.z = 55.25f;
					} else if (position.z > 77.75f) {
						position.z = 77.75f;
					}
					
					if (hit_position.y != Input.mousePosition.y) {
						isDragging = true;
					}
					transform.position = position;
				}
				
				if (ZoneSelected == 2) {
					currentCapLow = 60f;
					currentCapHigh = 82.5f;
					
					if (position.z < 60f) {
						position.z = 60f;
					} else if (position.z > 82.5f) {
						position.z = 82.5f;
					}
					
					if (hit_position.y != Input.mousePosition.y) {
						isDragging = true;
					}
					transform.position = position;
				}
				
				if (ZoneSelected == 3) {
					currentCapLow = 64.75f;
					currentCapHigh = 87.25f;
					
					if (position.z < 64.75f) {
						position.z = 64.75f;
					} else if (position.z > 87.25f) {
						position.z = 87.25f;
					}
					
					if (hit_position.y != Input.mousePosition.y) {
						isDragging = true;
					}
					transform.position = position;
				}
				
				if (ZoneSelected == 4) {
					currentCapLow = 69.5f;
					currentCapHigh = 92f;
					
					if (position.z < 69.5f) {
						position.z = 69.5f;
					} else if (position.z > 92f) {
						position.z = 92.0f;
					}
					
					if (hit_position.y != Input.mousePosition.y) {
						isDragging = true;
					}
					transform.position = position;
				}
				
				if (ZoneSelected == 5) {
					currentCapLow = 74.25f;
					currentCapHigh = 78.25f;
					
					if (position.z < 74.25f) {
						position.z = 74.25f;
					} else if (position.z > 78.25f) {
						position.z = 78.25f;
					}
					
					if (hit_position.y != Input.mousePosition.y) {
						isDragging = true;
					}
					transform.position = position;
				}
			}
		}
	}
	
	/// <summary>
	/// Drops readyForDrag for 0.01 s, keeping isDragging true through the release frame so that
	/// release is not read as a tap. It then clears isDragging and re-enables drag input.
	/// </summary>
	IEnumerator StopDragging() {
		readyForDrag = false;
		yield return new WaitForSeconds(0.01f);
		isDragging = false;
		readyForDrag = true;
	}
	
	/// <summary>
	/// Started from Start: drag handling stays off for the first second, though taps are still
	/// processed.
	/// </summary>
	IEnumerator GetReadyToDrag() {
		yield return new WaitForSeconds(1f);
		readyForDrag = true;
	}
	
	/// <summary>
	/// Loads the clip from Resources on each call and plays it on this object's AudioSource,
	/// replacing any clip that source was playing.
	/// </summary>
	private void PlayLockedSound()
    {
		AudioClip sound = Resources.Load("SoundEffects/menu_locked") as AudioClip;
		audio.clip = sound;
		audio.Play();
	}
	
	/// <summary>
	/// Same steps as PlayLockedSound, with the click clip used for a successful zone pick.
	/// </summary>
	private void PlayClickSound()
    {
		AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;
		audio.clip = sound;
		audio.Play();
	}
	
	
}
