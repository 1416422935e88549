/*
 * A touch-driven tile editor attached to a camera: Start builds a palette of items and a row of
 * start tiles, OnGUI draws the palette in a two-column scroll view, and Update pans, pinch-zooms,
 * drags tiles onto the grid or paints them. OnGUI records each icon's screen rect and whether a
 * press began on the palette, and Update reads those flags in the same frame. Placement snaps to
 * whole x/z cells, accepts x in -4..5 except 0 and 1 with z above 2, and a placed tile replaces
 * any tile already at that position.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadEditor : MonoBehaviour
{
	public GUISkin guiskin;
	
	/// <summary>
	/// Palette entries; their order sets the grid layout, two icons per row.
	/// </summary>
	private List<item> items = new List<item>();
	private List<Tile> Tiles = new List<Tile>();
	
	public int speed = 50;
	public float minPinchSpeed = 5.0f;
	/// <summary>
	/// Added to touchDelta before the comparison with 1, so it shifts the threshold between zooming
	/// in and zooming out.
	/// </summary>
	public float varianceInDistances;
	
	private float touchDelta = 0.0f;
	private float speedTouch0 = 0.0f;
	private float speedTouch1 = 0.0f;
	
	private Vector2 prevDist = new Vector2(0, 0);
	private Vector2 curDist = new Vector2(0, 0);
	
	/// <summary>
	/// Screen point where the current press began; dragScrollView moves its y forward after each
	/// scroll step.
	/// </summary>
	private Vector3 hit_position = Vector3.zero;
	private Vector3 current_position = Vector3.zero;
	/// <summary>
	/// Camera position at press start; panning offsets are applied to this, not to the live
	/// position.
	/// </summary>
	private Vector3 camera_position = Vector3.zero;
	
	/// <summary>
	/// Changed only by dragScrollView, because the value BeginScrollView returns is not stored.
	/// </summary>
	private Vector2 scrollPosition = new Vector2(0, 10.0f);
	
	private bool isDragStartedOnGUI = false;
	
	/// <summary>
	/// Set by dragScrollView when a drag that began on the palette is mostly horizontal; cleared on
	/// release.
	/// </summary>
	private bool isDragNewObject = false;
	private Tile draggableObject = null;
	
	private bool isMouseOnGUI = false;
	
	public float longpressseconds = 0.3f;
	private bool isPaintMode = false;
	private item PaintObject = null;

	
	private Rect scrollRect = new Rect();
	
	private float touchTime = 0;
	private bool isLongTouchAttempt = false;
	
	private void Start()
	{
		guiskin.verticalScrollbar = GUIStyle.none;
		guiskin.horizontalScrollbar = GUIStyle.none;
		
		
		
		// An item with a null object path, added below, makes tiles with no GameObject, so
		// dropping or painting it removes the occupant of a cell and adds nothing.
		items.Add(new item("F", "Finish_icon","Finish"));
		items.Add(new item("1", "Cube1_icon","Cube1"));
		items.Add(new item("2", "Cube2_icon","Cube2"));
		items.Add(new item("3", "Cube3_icon","Cube3"));
		items.Add(new item("4", "Cube4_icon","Cube4"));
		items.Add(new item("5", "Cube5_icon","Cube5"));
		items.Add(new item("6", "Cube6_icon","Cube6"));
		items.Add(new item("9", "Cube9_icon","Cube9"));
		
		items.Add(new item("999", "Destory_icon",null));
		
		item StartItem = new item("S", "Start_icon","Start");
		
		// x from -4 to 5 without 0 and 1 gives 8 start tiles at z=2, outside the z>2 area that
		// drops and paints can change.
		for(int x=-4; x<=5; x++){
			if(x==0 || x==1)continue;
			
			Tile t = StartItem.createTile();
			t.Obj.transform.position = new Vector3(x,0,2);
			Tiles.Add(t);
		}
	}
	
	private void Update()
	{
		
		if(Input.touchCount == 2){
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(Input.GetTouch(1).phase == TouchPhase.Moved){
					curDist = Input.GetTouch(0).position - Input.GetTouch (1).position;
					// The previous frame's finger positions are rebuilt by subtracting each
					// touch's deltaPosition.
					prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
					touchDelta = curDist.magnitude - prevDist.magnitude;
					speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
					speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;
					
					if(touchDelta + varianceInDistances <= 1 && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed){
						// Each qualifying frame changes the field of view by speed degrees a
						// second, clamped to 15..90.
						camera.fieldOfView = Mathf.Clamp(camera.fieldOfView + 1 * speed * Time.deltaTime, 15, 90);
					}
					
					// Example: touchDelta 3 with variance 0 is above 1, so with speed 50 and a
					// 0.02 s frame the field of view narrows by 1 degree.
					if(touchDelta + varianceInDistances > 1 && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed){
						camera.fieldOfView = Mathf.Clamp(camera.fieldOfView - 1 * speed * Time.deltaTime, 15, 90);
					}
				}
			}		
		}
		
		if(Input.touchCount == 1){
				if(Input.GetMouseButtonDown(0)){
					hit_position = Input.mousePosition;
					camera_position = transform.position;	
				}
				
				// Panning is skipped when the press began on the palette or while paint mode is
				// on.
				if(!isDragStartedOnGUI && Input.GetMouseButton(0) && !isPaintMode){
					current_position = Input.mousePosition;
					dragCamera();	
				}
				
				
				if(Input.GetMouseButton(0) && isDragNewObject && !isMouseOnGUI){
					
					// The tile is created on the first held frame, from the icon under the press
					// start; y is flipped because icon rects use GUI coordinates with the origin
					// at the top.
					if(draggableObject == null){
						foreach(item i in items){
							if(i.IconPos.Contains(new Vector2(hit_position.x,Screen.height-hit_position.y))){
								draggableObject = i.createTile();
								break;
							}
							
						}
					}
					if(draggableObject != null){
						current_position = Input.mousePosition;
						// ScreenToWorldPoint treats z as distance from the camera; the result is
						// snapped to whole x and z on the y=0 plane.
						current_position.z = 7.2f;
						Vector3 nVec = camera.ScreenToWorldPoint(current_position);
						nVec.x = Mathf.Round(nVec.x);
						nVec.z = Mathf.Round(nVec.z);
						nVec.y = 0;
						if(draggableObject.Obj != null){
							draggableObject.Obj.transform.position = nVec;
						}
					}
				}
				
				if(Input.GetMouseButtonUp(0) && isDragNewObject){
					isDragNewObject = false;
					
					
					if(draggableObject != null){
						// The drop point is projected at the same depth as the preview, 7.2.
						current_position.z = 7.2f;
						Vector3 nVec = camera.ScreenToWorldPoint(current_position);
						nVec.x = Mathf.Round(nVec.x);
						nVec.z = Mathf.Round(nVec.z);
						nVec.y = 0;
						
						float x = nVec.x;
						float z = nVec.z;
						
						// Example: a drop at world (2.6, 0, 4.4) rounds to (3, 0, 4) and is kept;
						// one rounding to x=0 is rejected and its tile destroyed.
						if(x != 0 && x != 1 && x >= -4  && x <= 5 && z > 2){
							List<Tile> ntiles = new List<Tile>();
							foreach(Tile t in Tiles){
								if(t.Obj.transform.position == nVec){
									// The occupant of the cell is replaced by the dropped tile.
									t.destroy();
								}else{
									ntiles.Add(t);
								}
							}
							
							Tiles = ntiles;
							
							// Tiles of the erase item have no object, so they only clear the cell.
							if(draggableObject.Obj != null){
								Tiles.Add ( draggableObject );
							}
						}else{
							draggableObject.destroy();
						}

						// Reset so the next palette drag creates a fresh tile.
						draggableObject = null;
					}
				}
				
				// While held, every frame destroys the tile in the cell under the finger and
				// places a new instance of PaintObject, even if it is the same item.
				if(!isDragStartedOnGUI && isPaintMode){
					if(Input.GetMouseButton(0) || Input.GetMouseButtonDown(0)){
						
						current_position = Input.mousePosition;
						current_position.z = 7.2f;
						Vector3 nVec = camera.ScreenToWorldPoint(current_position);
					
						nVec.x = Mathf.Round(nVec.x);
						nVec.z = Mathf.Round(nVec.z);
						nVec.y = 0;
						float x =(nVec.x);
						float z =(nVec.z);
						
						if(x != 0 && x != 1 && x >= -4 && x <= 5 && z > 2){
							
							List<Tile> ntiles = new List<Tile>();
							foreach(Tile t in Tiles){
								if(t.Obj.transform.position == nVec){
									t.destroy();
								}else{
									ntiles.Add(t);
								}
							}
							
							Tiles = ntiles;
							
							// PaintObject is set together with isPaintMode during a long press, so
							// it is not null here.
							Tile tt = PaintObject.createTile();
							if(tt.Obj != null){
								tt.Obj.transform.position = nVec;
								Tiles.Add ( tt );
							}
							
						}
					}
				}
		}

	}
	
	private void OnGUI() {
		GUILayout.BeginHorizontal(GUI.skin.box);
		GUILayout.BeginScrollView(scrollPosition, false, false);
			
		// The loop advances i inside the body to place a second icon per row; with 9 items the
		// fifth row holds one icon and a flexible space.
		for(int i=0; i<items.Count; i++){
			GUILayout.BeginHorizontal();
				GUILayout.Box(items[i].Icon);
				Rect r = GUILayoutUtility.GetLastRect();
				// Rects at x or y of 0 are skipped, which keeps the placeholder rect GUILayout
				// reports during its layout pass from overwriting stored positions.
				if(r.x>0 && r.y>0)
					items[i].IconPos = r;
				if(i+1<items.Count){
					i++;
					GUILayout.Box(items[i].Icon);
					r = GUILayoutUtility.GetLastRect();
					if(r.x>0 && r.y>0)
						items[i].IconPos = r;
				}else{
					GUILayout.FlexibleSpace();
				}
			GUILayout.EndHorizontal();
		}
			
		GUILayout.EndScrollView();
		scrollRect = GUILayoutUtility.GetLastRect();
		GUILayout.EndHorizontal();
		Rect r1 = GUILayoutUtility.GetLastRect();
		if(Input.GetMouseButtonDown(0)){
			if(r1.Contains(Event.current.mousePosition)){
				isDragStartedOnGUI = true;	
				hit_position = Input.mousePosition;
			
				// Pressing on the palette leaves paint mode.
				isPaintMode = false;
			}else{
				isDragStartedOnGUI = false;
			}
		}
		
		
		if(Input.touchCount == 1){
			Touch touch = Input.GetTouch(0);
			
			if(touch.phase == TouchPhase.Began)
			{
				touchTime = Time.time;
				isLongTouchAttempt = true;
			}
			else if(touch.phase == TouchPhase.Stationary)
			{
				// A touch held still longer than longpressseconds checks the icons once; if none
				// is under it, paint mode is left as it was.
				if((Time.time - touchTime) > longpressseconds && isLongTouchAttempt)
				{
					foreach(item i in items){
						if(i.IconPos.Contains(new Vector2(touch.position.x,Screen.height-touch.position.y))){
							PaintObject = i;
							isPaintMode = true;
							break;
						}
					}
					
					
					isLongTouchAttempt = false;
				}
			}
			else isLongTouchAttempt = false;
			
			
					
			
			
		}
		
		
		if(Input.GetMouseButton(0) && isDragStartedOnGUI){
			current_position = Input.mousePosition;
			dragScrollView();
		}
		
		// Nothing is laid out after the outer box, so this tests the same rect as r1.
		isMouseOnGUI = GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition);
	}
	
	private class item {
		public string ID;
		public GUIContent Icon;
		
		public Rect IconPos;
		
		public string ObjPath;
		
		public item(string id, string iconpath, string objpath){
			this.ID = id;
			this.Icon = new GUIContent((Texture2D)Resources.Load(iconpath, typeof(Texture2D)));
			this.IconPos = new Rect();
			this.ObjPath = objpath;
		}
		
		
		
		public Tile createTile(){
			return new Tile(this);
		}
		
		/// <summary>
		/// Linear search returning the first item with a matching ID, or null.
		/// </summary>
		public static item getItemByID(string id, List<item> list){
			foreach(item i in list){
				if(i.ID.Equals(id)){
					return i;
				}
			}
			return null;
		}
	}
	private class Tile
	{
		public string ID;
		public GameObject Obj;
	    public Tile(item i)
	    {
			ID = i.ID;
			
			// Prefabs load from the Tiles resources folder; a null path leaves Obj null.
			Obj = i.ObjPath != null ? Instantiate(Resources.Load("Tiles/"+i.ObjPath)) as GameObject : null;
	    }
		public void destroy(){
			if(Obj != null)
				Destroy(Obj);
		}
	}
	
	/// <summary>
	/// Keeps the world point under the finger fixed: the negated world-space drag, with depth set
	/// to the camera height, is added to the start position, height is kept and z is clamped to 0
	/// or more.
	/// </summary>
	private void dragCamera()
	{
		current_position.z = hit_position.z = camera_position.y;
		
		Vector3 distance = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		distance*=-1;
		
		Vector3 nPos = camera_position + distance;
		nPos.y = camera_position.y;
		if(nPos.z<0)
			nPos.z = 0;
		transform.position= nPos;
	}
	
	private void dragScrollView(){
		float contentHeight = scrollRect.height;
		if(contentHeight>1){
			// Screen y grows upward, so from hit y 300 to current y 320, h is -20 and a scroll
			// offset of 10 becomes 30, clamped to 0..contentHeight.
			float h = hit_position.y-current_position.y;
			float h1 = hit_position.x-current_position.x;
			
			if(Mathf.Abs(h)>Mathf.Abs(h1)){
				float y = scrollPosition.y-h;
				if(y<0)
					y = 0;
				
				if(y>contentHeight)
					y=contentHeight;
				
				
				
				// Moving the reference point makes each frame scroll only by the new movement.
				hit_position.y = current_position.y;
				scrollPosition.y = y;
			}else{
				isDragNewObject = true;
			}
		}
	}
}
