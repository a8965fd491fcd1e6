/*
 * Runs the player. Start reads skill bits that set jump count, gliding, fire rate, shuriken count,
 * speed and extra objects. Update turns the jump button into flags, and FixedUpdate applies them
 * together with the forced run speed, fall recovery and game over. Animator changes go through
 * helpers that also queue them on the optional follower. SpeedDown, ScrollRestart and trigger hits
 * switch between running, boss fight, goal and death by writing speeds and enable flags, including
 * those on StageControl.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour {

	private bool jump;//ジャンプ状態
	private Transform groundCheck;//地面チェックを行う位置情報
	private bool grounded;//地面と設置してるかどうかのフラグ
	private int numJumps;//ジャンプ数
	/// <summary>
	/// press is true while the jump button is held after a jump.
	/// </summary>
	private bool press;
	private float pressStart;
	private bool musasabi;
	private StageControl stageControl;
	private Animator anim;
	/// <summary>
	/// With migawari, a fall or left-edge hit is survived at a cost of 3 hp; muteki survives it at
	/// no cost.
	/// </summary>
	public bool migawari;
	private Character character;
	private AudioControl audioControl;
	private GameObject option;
	private OptionControl optionControl;
    public Vector2[] shurikenDirection;
    public TrailRenderer trailRenderer;
    public bool muteki;
    public PlayerHp playerHp;
    private Score score;
    private SushiControl sushiControl;

	public float jumpForce = 500f;//高くジャンプするほど高くなる変数
	public int maxJumps = 2;//２段ジャンプを許可するための変数
	/// <summary>
	/// firstGrounded makes landing effects fire once per landing. firstExplode keeps the fatal fall
	/// branch from running twice.
	/// </summary>
	private bool firstGrounded = true;
	private bool firstExplode = true;

	[HideInInspector]
	public bool inputEnable = true;
	public bool musasabiEnable = true;
    public int shurikenNumber = 1;

	//移動
	public float walkForce = 30;//左右に移動する速さ
	public float maxWalkSpeed = 8;//左右にできる最大の速さ
	public float walkSpeed = 10;//今の速さ
	private float runSpeed = 8;	// the speed the scroll restarts at after a boss; 12 with the speed skill

    private void Awake() {
        groundCheck = transform.Find("groundCheck"); //地面の判定を入れる設定
        score = FindObjectOfType<Score>();
        sushiControl = FindObjectOfType<SushiControl>();
    }

	// Use this for initialization
	void Start () {
        Debug.Log("Stand by ready");
		stageControl = FindObjectOfType<StageControl>();
		character = GetComponent<Character>();
		audioControl = GetComponent<AudioControl>();
		// These are the defaults before skills; each set bit of the slot flag below overrides one
		// of them.
		maxJumps = 1;
		musasabiEnable = false;
		character.shotInterval = 0.2f;
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacles"), false);
		//DataCarrierが破壊される前にスキル情報を受け取る
		int skillSlot = FindObjectOfType<DataCarrier>().GetSkillSlotFlag();
		// Bit 9 enables the follower. It is checked first because bits 3 and 6 also configure the
		// follower.
		if ((skillSlot & (1 << 9)) != 0) {
			option = transform.Find("Option").gameObject;
			option.SetActive(true);
			optionControl = option.GetComponent<OptionControl>();
		}
		if ((skillSlot & (1 << 1)) != 0) {
			maxJumps = 2;
		}
		if ((skillSlot & (1 << 2)) != 0) {
			musasabiEnable = true;
		}
		if ((skillSlot & (1 << 3)) != 0) {
			character.shotInterval = 0.1f;
			if (option) {
				option.GetComponent<Character>().shotInterval = 0.1f;
			}
		}
		if ((skillSlot & (1 << 4)) != 0) {
			migawari = true;
		}
		if ((skillSlot & (1 << 5)) != 0) {
			// The Magnet object is looked up by tag in both branches, and FindWithTag only returns
			// active objects, so it has to be active when Start runs.
			GameObject.FindWithTag("Magnet").gameObject.SetActive(true);
		}else{
            GameObject.FindWithTag("Magnet").gameObject.SetActive(false);
        }
		if((skillSlot & (1 << 6)) != 0) {
			shurikenNumber = 3;
            if (optionControl) {
                optionControl.shurikenNumber = 3;
            }
		}
		if((skillSlot & (1 << 7)) != 0) {
            maxWalkSpeed = 12f;
            stageControl.maxMoveSpeed = 12f;
            runSpeed = 12f;
            trailRenderer.enabled = true;
		}
        if ((skillSlot & (1 << 8)) != 0){
            transform.Find("SlashingAttack").gameObject.SetActive(true);
        }
        StartCoroutine(Shoot());
        // Update and the animator helpers use anim, which is assigned last here.
        anim = GetComponentInChildren<Animator>();
	}

    IEnumerator Shoot() {
        while (true) {
            yield return new WaitForSeconds(character.shotInterval);
            if (character.shotEnable) {
                // shurikenDirection needs at least shurikenNumber entries, which is three with bit
                // 6.
                for (int i = 0; i < shurikenNumber; i++) {
                    GameObject gObj = character.Shot(transform, new Vector3(0.5f, 0, 0));
                    gObj.GetComponent<Shuriken>().SetVelocity(shurikenDirection[i]);
                }
            }
        }
    }

	void Update(){
		// A linecast from the body to the groundCheck child. Enemies and player attacks count as
		// ground too, so the player can stand on them and jump from them.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position,
            1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Enemies") | 1 << LayerMask.NameToLayer ("PlayerAttack"));
		// The !jump check keeps a jump queued this frame from being reset before FixedUpdate
		// applies it.
		if(grounded && !jump){
			numJumps = 0;
			if(firstGrounded){
				firstGrounded = false;
				character.Smoke(groundCheck.position, Quaternion.AngleAxis(270f, Vector3.right));
				SetAnimatorBool("Jump", false);
				SetAnimatorBool("Jump2", false);
				SetAnimatorBool("Musasabi", false);
			}
		}else{
			firstGrounded = true;
		}
		if(!inputEnable){
			press = false;
			SetAnimatorBool("Musasabi", false);
		}else if(Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")){
			// This is the first jump, from ground or air. The next branch allows extra jumps up to
			// maxJumps: maxJumps 2 allows one Jump2.
			if(numJumps < 1){
				press = true;
				numJumps += 1;
				jump = true;
				SetAnimatorBool("Jump", true);
				audioControl.PlayClip(0, true);
				if(grounded){
					character.Smoke(groundCheck.position, Quaternion.AngleAxis(270f, Vector3.right));
				}
			}else if(numJumps < maxJumps) {
				press = true;
				numJumps += 1;
				jump = true;
				SetAnimatorBool("Jump2", true);
				audioControl.PlayClip(1, true);
				// If the first jump's animation is still blending, the animator is sped up for
				// Jump2. PlayerAnimation resets the speed to 1 in the jump2 states.
				if(anim.IsInTransition(0)){
					anim.speed = 1.6f;
					if (optionControl) {
						StartCoroutine(optionControl.SetAnimatorSpeed(1.6f));
					}
					
				}
			}
        }else if(Input.GetMouseButtonUp(0) || Input.GetKeyUp("space")){
			press = false;
			SetAnimatorBool("Musasabi", false);
		}
		// Gliding is recomputed every frame. It holds only while the skill is on, all jumps are
		// used and the button has stayed down for more than 0.2 s.
		musasabi = false;
		if(!press){
			// While the button is not pressed, pressStart follows the clock, so once pressed it
			// keeps the moment of the press.
			pressStart = Time.time;
		}else{
			if(musasabiEnable && numJumps >= maxJumps && Time.time - pressStart > 0.2f){
				musasabi = true;
				SetAnimatorBool("Musasabi", true);
			}
		}
		
	}
	
	/// <summary>
	/// Stops the scroll and the player for a boss and sets the Boss animator flag on both bodies.
	/// Input and shooting stay off until PlayerAnimation sees the idle state.
	/// </summary>
	public bool SpeedDown(){
		maxWalkSpeed = 0;
		stageControl.maxMoveSpeed = 0;
		inputEnable = false;
		anim.SetBool("Boss", true);
		character.shotEnable = false;
		if (option) {
			option.GetComponent<Animator>().SetBool("Boss", true);
			option.GetComponent<Character>().shotEnable = false;
		}
		return true;
	}	

	public void ScrollRestart(){
		// runSpeed is 8, or 12 with bit 7. Input and shooting stay off here, and the follower's
		// delay drops to zero.
		maxWalkSpeed = runSpeed;
		stageControl.maxMoveSpeed = runSpeed;
		inputEnable = false;
		if (optionControl) {
			optionControl.delayTime = 0;
		}
		anim.SetBool("Boss", false);
		character.shotEnable = false;
		if (option) {
			option.GetComponent<Animator>().SetBool("Boss", false);
			option.GetComponent<Character>().shotEnable = false;
		}
	}
	
	void FixedUpdate () {
		// Below y -4.9 the player has fallen off the stage. With migawari or muteki the player
		// returns to y 5 with zero velocity, and obstacle collisions are off for 0.4 s;
		// firstExplode stays true, so this can repeat. Otherwise control stops once and the player
		// keeps falling toward -20.
		if(transform.position.y < -4.9 && firstExplode) {
			character.Explode(transform, Vector3.zero, 0);
            Camera.main.GetComponent<CameraShake>().Shake(0.3f, 0.3f);
            if(muteki || migawari) {
                audioControl.PlayClip(3, false);
                transform.position = new Vector3(transform.position.x, 5, transform.position.z);
                rigidbody2D.velocity = Vector2.zero;
				numJumps = 0;
				if(!muteki) {
	                StartCoroutine(playerHp.ChangeMaterial());
		            playerHp.DecreaseHp(3);
				}
                StartCoroutine(IgnoreCollision(0.4f));
			}else{
				maxWalkSpeed = 0;
				stageControl.maxMoveSpeed = 0;
				inputEnable = false;
				character.shotEnable = false;
				firstExplode = false;
			}
		}
		if (transform.position.y < -20) {
			stageControl.ShowGameOver(transform.position);
			gameObject.SetActive(false);
			return;
		}
		// Keeps the player near StageControl's x. More than 0.1 behind gives 1.1 times the speed
		// and more than 0.1 ahead reverses it: maxWalkSpeed 8 gives 8.8, -8.8 or 8.
		float diff = stageControl.transform.position.x - transform.position.x;
		float ad = 1;
		if (diff > 0.1f) {
			ad = 1.1f;
		} else if (diff < -0.1f) {
			ad = -1.1f;
		}
		rigidbody2D.velocity = new Vector2(maxWalkSpeed * ad, rigidbody2D.velocity.y);
		RaycastHit2D hit = Physics2D.Raycast(groundCheck.position, -Vector2.up, Mathf.Infinity,
            1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Enemies") | 1 << LayerMask.NameToLayer("PlayerAttack"));
		// Height is Infinity when nothing on those layers lies below.
		float height = hit.collider == null ? Mathf.Infinity : Mathf.Abs(hit.point.y - groundCheck.position.y);
		SetAnimatorFloat("Height", height);
		if(musasabi){
			// While gliding and falling, a lift of jumpForce/17 is added each step, about 29.4
			// with the default 500.
			if(rigidbody2D.velocity.y < 0){
				rigidbody2D.AddForce (new Vector2(0, jumpForce/17));
			}
		}
		if(jump){
			// Zeroing the vertical velocity first gives each jump the same height, whatever the
			// current fall speed.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
			rigidbody2D.AddForce (new Vector2(0, jumpForce));
			jump = false;
		}
		
		if (optionControl) {
			// The follower gets this step's position and applies it delayTime later.
			StartCoroutine(optionControl.SetPosition(transform.position));
		}
	}

    void OnTriggerEnter2D(Collider2D c) {
        if (c.gameObject.name == "Warning") {
            stageControl.StartWarning();
        } else if (c.gameObject.name.Contains("BossEmitter")) {
            SpeedDown();
		}else if(c.gameObject.name == "Goal"){
			inputEnable = false;
			character.shotEnable = false;
			if (option) {
				option.GetComponent<Character>().shotEnable = false;
			}
			Camera.main.GetComponent<CameraControl>().HomingFlag = false;
			StartCoroutine(stageControl.ShowCongratulation());
		}else if(c.gameObject.name == "Stopper"){
			stageControl.maxMoveSpeed = 0;
			maxWalkSpeed = 0;
		}else if(c.gameObject.name == "LeftEnd"){
			// Hits while x is below 3 are ignored.
			if(transform.position.x < 3){
				return;
			}
			character.Explode(transform, Vector3.zero, 0);
			Camera.main.GetComponent<CameraShake>().Shake(0.3f, 0.3f);
			if(migawari || muteki){
				audioControl.PlayClip(3, false);
				transform.position = new Vector3(transform.position.x, 5, transform.position.z);
				rigidbody2D.velocity = Vector2.zero;
				if(!muteki){
					StartCoroutine(playerHp.ChangeMaterial());
					playerHp.DecreaseHp(3);	
				}
				StartCoroutine(IgnoreCollision(0.4f));
			}else{
				maxWalkSpeed = 0;
				stageControl.maxMoveSpeed = 0;
				gameObject.SetActive(false);
				stageControl.ShowGameOver(transform.position);
			}
		}else if(c.gameObject.layer == (int)ObjectLayerInfo.layerID.Item) {
			ItemControl item;
			item = c.gameObject.GetComponent<ItemControl>();
			if(!item) return;
			// Moving the item to another layer first keeps a second trigger from collecting it
			// again.
			c.gameObject.layer = (int)ObjectLayerInfo.layerID.DestroyThis;
			c.gameObject.GetComponent<Animator>().SetBool("GetItem", true);
            if(item.type == ItemControl.Type.Coin) {
                score.AddPoint(item.point);
                // A coin worth 1 plays clip 4; any other value plays clip 5.
                if (item.point == 1) {
                    audioControl.PlayClip(4, true);
                } else {
                    audioControl.PlayClip(5, true);
                }
            } else if(item.type == ItemControl.Type.Sushi) {
                playerHp.RecoverHp(item.point);
                // The sushi id is the single digit right after the first underscore in the object
                // name. A name without an underscore makes IndexOf return -1, so the first
                // character is parsed instead, and a non-digit makes int.Parse throw.
                int id = int.Parse(c.gameObject.name.Substring(c.gameObject.name.IndexOf("_") + 1, 1));
                sushiControl.AddSushi(id);
                audioControl.PlayClip(6, true);
            } else if (item.type == ItemControl.Type.LuckyCoin) {
                transform.localScale = Vector3.one;
                score.AddLuckyCoin(item.point);
            }
        } 
    }



	/// <summary>
	/// Same as the first-jump branch of Update but without the jump-count check, so a jump is
	/// forced at any count.
	/// </summary>
	public void EnforceJump(){
		press = true;
		numJumps += 1;
		jump = true;
		SetAnimatorBool("Jump", true);
		audioControl.PlayClip(0, true);
		if(grounded){
			character.Smoke(groundCheck.position, Quaternion.AngleAxis(270f, Vector3.right));
		}
	}

	IEnumerator IgnoreCollision(float seconds){
		int playerLayerID = LayerMask.NameToLayer("Player");
		int obstaclesLayerID = LayerMask.NameToLayer("Obstacles");
		// This switches collision for the whole layer pair, not only for this player.
		Physics2D.IgnoreLayerCollision(playerLayerID, obstaclesLayerID, true);
		yield return new WaitForSeconds(seconds);
		Physics2D.IgnoreLayerCollision(playerLayerID, obstaclesLayerID, false);
	}

	/// <summary>
	/// Every animator change is mirrored to the follower after its delay.
	/// </summary>
	private void SetAnimatorBool(string name, bool value){
		anim.SetBool(name, value);
		if (optionControl) {
			StartCoroutine(optionControl.SetAnimatorBool(name, value));
		}
	}

	private void SetAnimatorFloat(string name, float value){
		anim.SetFloat(name, value);
		if (optionControl) {
			StartCoroutine(optionControl.SetAnimatorFloat(name, value));
		}
	}
}
