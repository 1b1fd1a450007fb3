/*
 * Turns what is in front of and behind the player into UI buttons and object actions. Each physics
 * step, FixedUpdate casts a short ray forward and one backward, and turns the tag it hits into
 * isDetecting flags and the sprite shown on the action image. Trigger colliders store the object
 * the player stands at and set isInPosition, while the UI calls ButtonPressed or RearButtonPressed
 * to set isActivated. Update then combines these flags to swap the forward button for the action
 * button and to message the stored object's controller. Start copies its button references from
 * UIButtonListeners.instance, so that object must already exist when Start runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ActionDetector : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts can reach the player through it from their own Start; if
	/// several ActionDetectors exist, the last one to wake holds it.
	/// </summary>
	public static ActionDetector instance;

	/// <summary>
	/// Becomes true only at the end of SetAnimControllerOli; until then the magic arms are hidden
	/// at Start and their animator is left alone by PutAwayArms and ReturnArms.
	/// </summary>
	public bool oliUnlocked;
	/// <summary>
	/// Toggled by CollectKey and DropTheKey; the key door branch in Update opens the door only
	/// while this is true.
	/// </summary>
	public bool keyObtained;
	/// <summary>
	/// Holds the last enemy hit by the forward ray and is not cleared when the ray later misses.
	/// </summary>
	public GameObject currentEnemy;
	/// <summary>
	/// The button and image references are overwritten in Start from UIButtonListeners, so values
	/// set in the inspector are replaced.
	/// </summary>
	public GameObject actionButton; 
	public GameObject rearActionButton; 
	public GameObject forwardButton;
	public GameObject backwardButton;
	public GameObject monsterButton;
	public GameObject actionImage;
	public GameObject rearActionImage;
	/// <summary>
	/// Filled in Start by searching children by exact name; it keeps its inspector value if no
	/// child matches.
	/// </summary>
	public GameObject weaponRef;
	/// <summary>
	/// These object references are written by OnTriggerEnter according to the trigger's tag;
	/// elevatorDoorRef receives any of the three elevator tags, so the elevator switch branches
	/// read it too.
	/// </summary>
	public GameObject healthPotionRef;
	public GameObject oliCageRef;
	public GameObject doorRef;
	public GameObject elevatorDoorRef;
	public GameObject elevatorSwitchRef;
	public GameObject hagsElevatorSwitchRef;
	public GameObject dungeonSwitchRef;
	public GameObject castleChestRef;
	public GameObject leverSwitchRef;
	public GameObject eventSwitchRef;
	public GameObject shipRef;
	public GameObject moonSwordArmsRef;
	public Animator moonSwordArmsAnimator;
	public GameObject magicArmsRef;
	public Animator magicArmsAnimator;
	public GameObject crystalBallRef;
	public GameObject elfActorGO;
	public GameObject oliCHAR;
	public GameObject Camera_PlayerView;
	public GameObject Camera_RotatingVersion;
	/// <summary>
	/// Both rays use this distance and myLayerMask, so an object more than 0.65 units from the
	/// player's pivot is not detected.
	/// </summary>
	public float raycastLength = 0.65f;
	/// <summary>
	/// Gates only the sword swing against a detected monster; no other action checks it.
	/// </summary>
	public bool PressableButton = true;
	public Sprite doorSprite, stairSprite, fightSprite, healthPotionSprite, 
	switchSprite, chestSprite, crystalBallSprite, monsterSprite, lockSprite, shipSprite, keyDoorSprite;
	/// <summary>
	/// FixedUpdate writes the isDetecting and facing flags each physics step, the triggers write
	/// isInPosition, and ButtonPressed writes isActivated. isWarned tracks whether the quit warning
	/// is already showing, so that a second Escape quits.
	/// </summary>
	public bool isActivated, isRearActivated, isFacingObject, isRearFacingObject, isInPosition,
	isInPositionStair, isDetectingAMonster, 	isDetectingACage, isDetectingAHag, isDetectingADoor, isDetectingKeyDoor, isDetectingAStair, 
	isDetectingAStairBehind, isDetectingAPotion, isDetectingAWall, isDetectingASwitch, isDetectingAChest, 
	isDetectingALever, isDetectingElevatorDoor, isDetectingElevatorSwitch, isDetectingHagsElevatorSwitch, 
	isDetectingCrystalBall, isDetectingAShip, isDetectingANote, isDetectingAPainting, isWarned;
	/// <summary>
	/// Records the last tag the rays recognised, or "NotDetecting" when the forward ray misses; the
	/// rear ray writes "Stair" over it.
	/// </summary>
	public string debugTagName;
	/// <summary>
	/// CompareTag matches these strings exactly, so they must equal the tag names defined in the
	/// project.
	/// </summary>
	private string chestTag = "Chest",
	doorTag = "Door",
	stairTag = "Stair",
	enemyTag = "Enemy",
	wallTag = "Wall",
	groundTag = "Ground",
	potionTag = "Potion",
	oliCageTag = "OliCage",
	switchTag = "Switch",
	crystalBallTag = "Crystalball",
	leverTag = "Lever",
	elevatorDoorTag = "ElevatorDoor",
	elevatorSwitchTag = "ElevatorSwitch",
	shipTag = "Ship",
	hagsElevatorSwitchTag = "HagsElevatorSwitch",
	keyDoorTag = "KeyDoor",
	noteTag = "Note",
	paintingTag = "Painting";

	/// <summary>
	/// Layers outside this mask are ignored by both rays, so a tagged object on an excluded layer
	/// is never detected.
	/// </summary>
	public LayerMask myLayerMask;
	public bool monsterIsInPositionStair;
	/// <summary>
	/// animController1 is the normal magic-arm controller; animController2 is swapped in for five
	/// seconds by ActivateMagicArms.
	/// </summary>
	public RuntimeAnimatorController animController1;
	public RuntimeAnimatorController animController2;

	void Awake(){
		instance = this;
	}

	void Start() {
		// Setting for access in other scripts
		UIButtonListeners.instance.Camera_PlayerViewRef = Camera_PlayerView;
		UIButtonListeners.instance.Camera_RotatingVersionRef = Camera_RotatingVersion;
		// Assign buttons
		actionButton = UIButtonListeners.instance.ButtonActionGO;
		rearActionButton = UIButtonListeners.instance.ButtonRearActionGO;
		actionImage = UIButtonListeners.instance.ImageActionGO;
		rearActionImage = UIButtonListeners.instance.ImageActionRearGO;
		forwardButton = UIButtonListeners.instance.ButtonForwardGO;
		backwardButton = UIButtonListeners.instance.ButtonBackwardGO;
		monsterButton = UIButtonListeners.instance.ButtonMonsterGO;
		// Registers this object as the player with StateManager.manager, which must exist before
		// this Start runs.
		StateManager.manager.Player = this.gameObject;

		// RefMain
		moonSwordArmsAnimator = moonSwordArmsRef.GetComponent<Animator> ();
		// Local values
		isActivated = false;
		isFacingObject = false;
		isRearFacingObject = false;
		isInPosition = false;
		isInPositionStair = false;
		// Oli Elf
		Transform[] ts = transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t.gameObject.name == "ElfROOT"){
				elfActorGO = t.gameObject;
				elfActorGO.SetActive(false);
			}
		}

		// Oli weapon
		Transform[] tss = transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in tss){
			if(t.gameObject.name == "Moonsword"){
				weaponRef = t.gameObject;
			}
		}

		// Oli Character
		Transform[] tsss = transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in tsss){
			if(t.gameObject.name == "CHAR_Oli"){
				oliCHAR = t.gameObject;
			}
		}

		// Oli Arms
		Transform[] tssss = transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in tssss){
			if(t.gameObject.name == "Magic_Arms"){
				magicArmsRef = t.gameObject;
			}
		}
		// The magic arms are optional in the hierarchy: a player without Magic_Arms has none to
		// set up or hide.
		if (magicArmsRef != null) {
			magicArmsAnimator = magicArmsRef.GetComponent<Animator> ();
			magicArmsAnimator.runtimeAnimatorController = animController1;
		}

		// A player who has not yet unlocked Oli starts with the magic arms hidden; ShowMagicArms
		// or ActivateMagicArms reveal them later.
		if (!oliUnlocked && magicArmsRef != null) {
			HideMagicArms ();
		}
	}

	/// <summary>
	/// Runs in a fixed order: Escape handling, then default buttons when nothing is faced, then
	/// each detection branch. A later branch that activates the action button wins over the
	/// defaults within the same frame.
	/// </summary>
	void Update() {
		// Trace: on the first Escape, isWarned is false, so the game pauses, the warning shows and
		// isWarned becomes true; on the next Escape, QuitGame runs and the rest of the frame is
		// skipped by the return.
		if (isWarned && Input.GetKeyDown (KeyCode.Escape)) {
			UIButtonListeners.instance.QuitGame ();
			isWarned = false;
			return;
		} else if (!isWarned && Input.GetKeyDown (KeyCode.Escape)) {
			UIButtonListeners.instance.SwitchPause ();
			UIButtonListeners.instance.QuitWarning ();
			isWarned = true;
		}
		if (isFacingObject == false) 
		{
			actionButton.SetActive (false);
			forwardButton.SetActive (true);
		}
		if (isRearFacingObject == false) 
		{
			rearActionButton.SetActive (false);
			backwardButton.SetActive (true);
		}

		// Clearing isDetectingACage stops OpenTheCage from being sent on every frame; the next
		// FixedUpdate sets it again while the ray still hits the cage.
		if (isInPosition && isDetectingACage) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				oliCageRef.GetComponent<OliCageControl> ().SendMessage ("OpenTheCage");
				isDetectingACage = false;
			}						 
		}

		if (isInPosition && isDetectingADoor) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				// A door may carry either controller, so both are checked and each one present
				// receives OpenTheDoor.
				if (doorRef.GetComponent<Arch3_DoorControl>()) {
					doorRef.GetComponent<Arch3_DoorControl>().SendMessage("OpenTheDoor");
				}
				if (doorRef.GetComponent<Arch4_DemonDoorControl>()) {
					doorRef.GetComponent<Arch4_DemonDoorControl>().SendMessage("OpenTheDoor");
				}
				isDetectingADoor = false;
			}						 
		}

		if (isInPosition && isDetectingKeyDoor) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && keyObtained && doorRef.GetComponent<DungeonDoor_Lock_Control>()) {
				doorRef.GetComponent<DungeonDoor_Lock_Control>().SendMessage("OpenTheDoor");
				DropTheKey ();
			}
			// Without the key, isActivated is cleared so that DoorLockFail is sent once per press,
			// not on every frame.
			if (isActivated && !keyObtained) {
				isActivated = false;
				doorRef.GetComponent<DungeonDoor_Lock_Control>().SendMessage ("DoorLockFail");
			}
		}

		if (isInPosition && isDetectingElevatorDoor) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				// The string form of GetComponent returns null when the named component is absent,
				// which chooses between the two elevator types.
				if(elevatorDoorRef.GetComponent("Elevator_Control_Plus") != null){
					elevatorDoorRef.GetComponent<Elevator_Control_Plus> ().SendMessage ("OpenElevatorDoor");
				}
				if(elevatorDoorRef.GetComponent("Hags_Elevator_Control") != null){
					elevatorDoorRef.GetComponent<Hags_Elevator_Control> ().SendMessage ("OpenElevatorDoor");
				}
				isDetectingElevatorDoor = false;
			}						 
		}  

		if (isInPosition && isDetectingElevatorSwitch) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				elevatorDoorRef.GetComponent<Elevator_Control_Plus> ().SendMessage ("OpenElevatorSwitch");
			}						 
		}

		if (isInPosition && isDetectingHagsElevatorSwitch) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				elevatorDoorRef.GetComponent<Hags_Elevator_Control> ().SendMessage ("OpenElevatorSwitch");
			}						 
		}

		// Monster

		if (isDetectingAMonster)
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && PressableButton) {
				weaponRef.GetComponent<MoonSword_Control> ().SendMessage ("SwingAway");
			}						 
		}

		// Stairs

		if (isFacingObject && isDetectingAStair && isInPosition == false)
		{
			actionButton.SetActive (true);forwardButton.SetActive (false);}

		if (isRearFacingObject && isDetectingAStairBehind && isInPosition == false) 
		{
			rearActionButton.SetActive (true);
			backwardButton.SetActive (false);
		}

		// The potion branch likewise only shows the action button and sends no message.
		if (isInPosition && isDetectingAPotion)
		{actionButton.SetActive (true);forwardButton.SetActive (false);}


		// Dungeon switch

		if (isFacingObject && isInPosition && isDetectingASwitch) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && dungeonSwitchRef.GetComponent<Portcullis_DoorControl>().doorOpen == false) {
				dungeonSwitchRef.GetComponent<Portcullis_DoorControl>().SendMessage ("OpenPortcullisDoor");
			}
			if (isActivated && dungeonSwitchRef.GetComponent<Portcullis_DoorControl>().doorOpen == true) {
				dungeonSwitchRef.GetComponent<Portcullis_DoorControl>().SendMessage ("ClosePortcullisDoor");
			}
		} 

		// Prison lever switch 

		if (isFacingObject && isInPosition && isDetectingALever) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && leverSwitchRef.GetComponent<PrisonDoorControl>().doorOpen == false) {
				leverSwitchRef.GetComponent<PrisonDoorControl>().SendMessage ("OpenPrisonDoor");
			}
			if (isActivated && leverSwitchRef.GetComponent<PrisonDoorControl>().doorOpen == true) {
				leverSwitchRef.GetComponent<PrisonDoorControl>().SendMessage ("ClosePrisonDoor");
			}
		} 

		// Painting

		if (isFacingObject && isInPosition && isDetectingAPainting) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				eventSwitchRef.GetComponent<PaintingControl>().SendMessage ("RotatePainting");
			}
		} 

		// CastleChest

		if (isFacingObject && isInPosition && isDetectingAChest) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && castleChestRef.GetComponent<ChestControl>().chestOpen == false) {
				castleChestRef.GetComponent<ChestControl>().SendMessage ("OpenChest");
			}
		} 

		// Crystal Ball

		if (isFacingObject && isInPosition && isDetectingCrystalBall) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated && crystalBallRef.GetComponent<CrystalBall_Control>().crystalOn == false) {
				crystalBallRef.GetComponent<CrystalBall_Control>().SendMessage ("ActivateCrystalBall");
			}
		} 

		// Ship

		if (isFacingObject && isInPosition && isDetectingAShip) 
		{
			actionButton.SetActive (true);
			forwardButton.SetActive (false);
			if (isActivated) {
				shipRef.GetComponent<ShipControl>().SendMessage ("activateShip");
			}
		} 
	}

	// Only the action targets' triggers put the player in position; a stair's or a pad's does not,
	// so the stair button (shown only while not in position) still appears on a stair.
	void OnTriggerEnter(Collider target) {
		// The first matching tag wins; door and key door share doorRef. Any other tag, such as a
		// stair, returns early and leaves isInPosition unchanged.
		if (target.CompareTag(doorTag) || target.CompareTag(keyDoorTag)) {
			doorRef = target.gameObject;
		} else if (target.CompareTag(oliCageTag)) {
			oliCageRef = target.gameObject;
		} else if (target.CompareTag(elevatorDoorTag) || target.CompareTag(elevatorSwitchTag) || target.CompareTag(hagsElevatorSwitchTag)) {
			elevatorDoorRef = target.gameObject;
		} else if (target.CompareTag(switchTag)) {
			dungeonSwitchRef = target.gameObject;
		} else if (target.CompareTag(leverTag)) {
			leverSwitchRef = target.gameObject;
		} else if (target.CompareTag(paintingTag)) {
			eventSwitchRef = target.gameObject;
		} else if (target.CompareTag(chestTag)) {
			castleChestRef = target.gameObject;
		} else if (target.CompareTag(crystalBallTag)) {
			crystalBallRef = target.gameObject;
		} else if (target.CompareTag(shipTag)) {
			shipRef = target.gameObject;
		} else if (target.CompareTag(potionTag)) {
			healthPotionRef = target.gameObject;
		} else {
			return;
		}
		isInPosition = true;
	}

	/// <summary>
	/// Leaving any trigger clears isInPosition, even if the player still overlaps another action
	/// trigger.
	/// </summary>
	void OnTriggerExit() {
		isInPosition = false;
	}

	/// <summary>
	/// Repeated calls are ignored once the key is held, so the key icon is shown only on the first
	/// pickup.
	/// </summary>
	public void CollectKey(){
		if (!keyObtained) {
			keyObtained = true;
			UIButtonListeners.instance.ShowTheKey ();
		}
	}

	public void DropTheKey(){
		if (keyObtained) {
			keyObtained = false;
			UIButtonListeners.instance.HideTheKey ();
		}
	}

	/// <summary>
	/// Only sets isActivated; the Update branches act on it on the following frames, and they put
	/// the action button back while the object is still detected.
	/// </summary>
	public void ButtonPressed() {
		isActivated = true;
		actionButton.SetActive (false); 
		forwardButton.SetActive (true);	
	}

	public void RearButtonPressed() {
		isRearActivated = true;
		rearActionButton.SetActive (false); 
		backwardButton.SetActive (true);	
	}

	// Oli Elf stuff
	public void Show_Elf_Actor(){
		elfActorGO.SetActive (true);
	}

	public void Hide_Elf_Actor(){
		elfActorGO.SetActive (false);
	}

	// Arms...

	public void PutAwayArms(){
		moonSwordArmsAnimator.SetBool("isSwordSheathed", true);
		if(oliUnlocked)
			magicArmsAnimator.SetBool("isHandDropped", true);
	}

	public void PutAwaySwordArm(){
		moonSwordArmsAnimator.SetBool("isSwordSheathed", true);
	}

	public void ReturnArms(){
		moonSwordArmsAnimator.SetBool("isSwordSheathed", false);
		if(oliUnlocked)
			magicArmsAnimator.SetBool("isHandDropped", false);
	}

	public void ShowMagicArms()
	{
		magicArmsRef.GetComponent<Animator>().runtimeAnimatorController = animController1;
		magicArmsRef.SetActive(true);
	}

	public void HideMagicArms()
	{
		magicArmsRef.SetActive(false);
	}

	/// <summary>
	/// Trace: the arms show with animController2 and the Oli mesh hides; five seconds later the
	/// coroutine restores animController1, shows the mesh, adds 100 mana and sets oliUnlocked.
	/// </summary>
	public void ActivateMagicArms()
	{
		magicArmsRef.SetActive(true);
		// We need to flip on a seperate character-mesh for Oli's hand.
		oliCHAR.SetActive(false);
		magicArmsRef.GetComponent<Animator>().runtimeAnimatorController = animController2;
		StartCoroutine(SetAnimControllerOli(5.0f));
	}

	public IEnumerator SetAnimControllerOli(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		magicArmsRef.GetComponent<Animator>().runtimeAnimatorController = animController1;
		oliCHAR.SetActive(true);
		HealthManager.instance.IncrementMana(100);
		oliUnlocked = true;
	}

	// We fire a ray in front of Oli, whenever the collider hits a monster's capsule collider activate the 'fight' button
	// whenever the colliders intersect, do our 'hit-detection' that engages our hit animation sequence.
	// Note : Enemy capsule collider makes raycast hit a enemy.
	void FixedUpdate() {
		// The ray starts at the player's position along its local forward axis, and only the
		// nearest collider on myLayerMask counts. Each tag check sets its own flag or clears it,
		// so one hit raises the flags of one tag. isFacingObject is cleared only by a wall or
		// ground hit or by a miss.
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		if (Physics.Raycast(transform.position, fwd, out hit, raycastLength, myLayerMask)) {
			if (hit.collider.CompareTag(doorTag)) {
					isFacingObject = true;
					isDetectingADoor = true;
					actionImage.GetComponent<Image> ().sprite = doorSprite;
					debugTagName = "Door";
			} else {
					isDetectingADoor = false;
			}
			if (hit.collider.CompareTag(stairTag)) {
					isFacingObject = true;
					isDetectingAStair = true;
					actionImage.GetComponent<Image> ().sprite = stairSprite;
					debugTagName = "Stair";
			} else {
					isDetectingAStair = false;
			}
			if (hit.collider.CompareTag(paintingTag)) {
					isFacingObject = true;
					isDetectingAPainting = true;
					actionImage.GetComponent<Image> ().sprite = switchSprite;
					debugTagName = "Painting";
			} else {
					isDetectingAPainting = false;
			}
			// A note sets only its flag; it does not change isFacingObject or the action image.
			if (hit.collider.CompareTag(noteTag)) {
					isDetectingANote = true;
					debugTagName = "Note";
			} else {
					isDetectingANote = false;
			}
			if (hit.collider.CompareTag(keyDoorTag)) { 
					isFacingObject = true;
					isDetectingKeyDoor = true;
					actionImage.GetComponent<Image> ().sprite = keyDoorSprite;
					debugTagName = "KeyDoor";
			} else {
					isDetectingKeyDoor = false;
			}
			if (hit.collider.CompareTag(enemyTag)) { 
					isFacingObject = true;
					isDetectingAMonster = true;
					actionImage.GetComponent<Image> ().sprite = fightSprite;
					debugTagName = "Enemy";
					currentEnemy = hit.collider.gameObject;
			} else {
					isDetectingAMonster = false;
			} 
			// A wall or ground hit clears most detection flags and marks isDetectingAWall; the
			// checks below it still run on the same hit.
			if (hit.collider.CompareTag(wallTag) || hit.collider.CompareTag(groundTag)) { 
					isFacingObject = false;
					isDetectingADoor = false;
					isDetectingAMonster = false;
					isDetectingAStair = false;
					isDetectingAPotion = false;
					isDetectingElevatorSwitch = false;
					isDetectingElevatorDoor = false;
					isDetectingAWall = true;
					isDetectingCrystalBall = false;
					isDetectingACage = false;
					isDetectingANote = false;
					debugTagName = "Wall";
			}
			if (hit.collider.CompareTag(potionTag)) 
			{ 
					isFacingObject = true;
					isDetectingAPotion = true;
					actionImage.GetComponent<Image> ().sprite = healthPotionSprite;
					debugTagName = "HealthPotion";
			} else {
					isDetectingAPotion = false;
			}
			if (hit.collider.CompareTag(oliCageTag)) 
			{ 
					isFacingObject = true;
					isDetectingACage = true;
					actionImage.GetComponent<Image> ().sprite = lockSprite;
					debugTagName = "Oli_Cage";
			} else {
					isDetectingACage = false;
			}	
			if (hit.collider.CompareTag(switchTag)) 
			{ 
					isFacingObject = true;
					isDetectingASwitch = true;
					actionImage.GetComponent<Image> ().sprite = switchSprite;
					debugTagName = "Switch";
			} else {
					isDetectingASwitch = false;
			}	
			if (hit.collider.CompareTag(chestTag)) 
			{ 
					isFacingObject = true;
					isDetectingAChest = true;
					actionImage.GetComponent<Image> ().sprite = chestSprite;
					debugTagName = "Chest";
			} else {
					isDetectingAChest = false;
			}
			if (hit.collider.CompareTag(crystalBallTag)) 
			{ 
					isFacingObject = true;
					isDetectingCrystalBall = true;
					actionImage.GetComponent<Image> ().sprite = crystalBallSprite;
					debugTagName = "CrystalBall";
			} else {
					isDetectingCrystalBall = false;
			}	
			if (hit.collider.CompareTag(leverTag)) 
			{ 
					isFacingObject = true;
					isDetectingALever = true;
					actionImage.GetComponent<Image> ().sprite = switchSprite;
					debugTagName = "Lever";
			} else {
					isDetectingALever = false;
			}
			if (hit.collider.CompareTag(elevatorDoorTag)) 
			{ 
					isFacingObject = true;
					isDetectingElevatorDoor = true;
					actionImage.GetComponent<Image> ().sprite = doorSprite;
					debugTagName = "ElevatorDoor";
			} else {
					isDetectingElevatorDoor = false;
			}	
			if (hit.collider.CompareTag(elevatorSwitchTag)) 
			{ 
					isFacingObject = true;
					isDetectingElevatorSwitch = true;
					isDetectingAWall = false;	
					actionImage.GetComponent<Image> ().sprite = switchSprite;
					debugTagName = "ElevatorSwitch";
			} else {
					isDetectingElevatorSwitch = false;
			}
			// The ship check sets no debugTagName, so the previous value stays.
			if (hit.collider.CompareTag(shipTag)) 
			{ 
					isFacingObject = true;
					isDetectingAShip = true;
					actionImage.GetComponent<Image> ().sprite = shipSprite;
			} else {
					isDetectingAShip = false;
			}

			if (hit.collider.CompareTag(hagsElevatorSwitchTag)) 
			{ 
				isFacingObject = true;
				isDetectingHagsElevatorSwitch = true;
				isDetectingAWall = false;	
				actionImage.GetComponent<Image> ().sprite = switchSprite;
				debugTagName = "HagsElevatorSwitch";
			} else {
				isDetectingHagsElevatorSwitch = false;
			}

		} else {
			// When the forward ray hits nothing, every forward flag is cleared, including
			// isDetectingAWall.
			isFacingObject = false; 
			isDetectingAMonster = false;
			debugTagName = "NotDetecting";
			isDetectingADoor = false;
			isDetectingAWall = false;
			isDetectingAStair = false;
			isDetectingAPotion = false;
			isDetectingASwitch = false;
			isDetectingHagsElevatorSwitch = false;
			isDetectingAChest = false;
			isDetectingALever = false;
			isDetectingElevatorDoor = false;
			isDetectingElevatorSwitch = false;
			isDetectingCrystalBall = false;
			isDetectingACage = false;
			isDetectingAShip = false;
			isDetectingKeyDoor = false;
			isDetectingANote = false;
			isDetectingAPainting = false;
		}

		// The rear ray recognises only stairs; any other hit or a miss clears both rear flags, so
		// Update restores the backward button.
		Vector3 rearFwd = transform.TransformDirection(-Vector3.forward);
		RaycastHit rearHit;
		if (Physics.Raycast(transform.position, rearFwd, out rearHit, raycastLength, myLayerMask)) {
			if (rearHit.collider.CompareTag (stairTag)) {
				isRearFacingObject = true;
				isDetectingAStairBehind = true;
				rearActionImage.GetComponent<Image> ().sprite = stairSprite;
				debugTagName = "Stair";
			} else {
				isRearFacingObject = false;
				isDetectingAStairBehind = false;
			}		
		} else {
			isRearFacingObject = false;
			isDetectingAStairBehind = false;
		}
	}

}
