/*
 * Drag-and-drop editor for the skill loadout. Pressing on a SkillIcon picks it up and shows its
 * description, and holding moves it with the pointer. Releasing drops it into an empty slot, swaps
 * it with a filled slot's icon, or sends it back to its original position. Raycasts tell slots
 * apart by layer, so slot layers must stay in step with their contents. After every drop, the slot
 * contents are read back into DataCarrier, and opening this window closes the option window.
 */
using UnityEngine;
using CalreDor.Tutorial;

public class SkillCollectionWindow : MonoBehaviour {
	private GameObject targetIcon;
	private TextMesh message;
	private TutorialManager manager;
	
	/// <summary>
	/// Maximum ray distance for every pick and drop test.
	/// </summary>
	private const float magTouch = 30.0f;

	// Use this for initialization
	void Start () {
		message = GameObject.Find( "Message" ).GetComponent<TextMesh>();
		message.gameObject.renderer.sortingLayerName = "Foreground";
		message.text = string.Empty;
		manager = FindObjectOfType<TutorialManager>();
	}

	void OnEnable () {
		OptionWindow window = FindObjectOfType<OptionWindow>();
		if( window != null ) {
			window.CloseWindow();
		}
	}

	void Update () {	
		if( Input.GetMouseButtonDown( 0 ) ) {
			// 最初にタッチしてるところのオブジェクトを調べる
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			// SkillIconレイヤにタッチしてたら
			if( Physics.Raycast( ray, out hit, magTouch, 1<<LayerMask.NameToLayer( "SkillIcon" ) ) ) {
				targetIcon = hit.transform.gameObject;
				// Drawn on the UI sorting layer while dragged so it stays above other sprites; it
				// is reset to Default on release.
				targetIcon.renderer.sortingLayerName = "UI";
				Transform parent = targetIcon.transform.parent;
				// 親がSkillCollectionウインドウじゃないなら、親オブジェクトを空に設定
				if( parent.name != "SkillCollection" ) {
					// Lifting an icon out of a slot marks that slot empty at once. Releasing over
					// the same slot then takes the empty-slot branch and puts the icon back there.
					parent.gameObject.layer = LayerMask.NameToLayer( "SkillSlotEmpty" );
				}
				// 説明表示
				message.text = targetIcon.GetComponent<SkillIcon>().message;
			}
		} else if( Input.GetMouseButton( 0 ) ) {
			if( targetIcon ) {
				// タッチした場所のスクリーン座標をワールド座標に変換
				Vector3 tapPoint = Input.mousePosition;
				// ScreenToWorldPoint needs a depth. The negated camera z puts the point on the z =
				// 0 plane when the camera looks along the z axis.
				tapPoint.z = -1 * Camera.main.transform.position.z;
				Vector3 worldPoint = Camera.main.ScreenToWorldPoint(tapPoint);
				// スキルの移動
				targetIcon.transform.position = worldPoint;
			}
		} else if(Input.GetMouseButtonUp (0)) {
			if( targetIcon ) {
				// レイを投げて、反応あったレイヤによって挙動を変える
				Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;
				// Empty slots are tested before filled ones, so the empty-slot branch wins when
				// both lie under the ray.
				if( Physics.Raycast( ray, out hit, magTouch, 1<<LayerMask.NameToLayer( "SkillSlotEmpty" ) ) ) {
					// 空スロットの場合
					targetIcon.transform.parent = hit.transform;
					targetIcon.transform.position = hit.transform.position;
					hit.transform.gameObject.layer = LayerMask.NameToLayer( "SkillSlotFilled" );
					// Only a drop into an empty slot advances the tutorial.
					if( manager ) {
						manager.SetFlag();
					}
				} else if( Physics.Raycast( ray, out hit, magTouch, 1<<LayerMask.NameToLayer( "SkillSlotFilled" ) ) ) {
					// アイコン配置済みスロットの場合
					// 交換アイコンを元の位置に戻す
					SkillIcon temp = hit.transform.GetComponentInChildren<SkillIcon>();
					// The displaced icon returns under this window to its setup position. The slot
					// keeps its SkillSlotFilled layer because it receives the dragged icon.
					temp.transform.parent = transform;
					temp.transform.position = temp.GetOriginalPosition();
					// アイコン入れ替え
					targetIcon.transform.parent = hit.transform;
					targetIcon.transform.position = hit.transform.position;
				} else {
					// 上のスロット以外
					targetIcon.transform.parent = transform;
					targetIcon.transform.position = targetIcon.GetComponent<SkillIcon>().GetOriginalPosition();
				}
				targetIcon.renderer.sortingLayerName = "Default";
				targetIcon = null;
				// Runs after every drop, including drops back into the collection, so DataCarrier
				// always matches the scene.
				ChangeSkillSetting();
				message.text = string.Empty;
			}
		}
	}
	
	private void ChangeSkillSetting () {
		DataCarrier dCarrier = FindObjectOfType<DataCarrier>();
		CharacterSelection cSelection = FindObjectOfType<CharacterSelection>();
		// Each slot's saved value comes from the scene: a child SkillIcon gives its type,
		// otherwise the slot animator's Locking flag chooses Locking or None. Example: a slot with
		// no icon and Locking false is saved as None.
		for( int i = 0; i < dCarrier.skillSlots.Length; i++ ) {
			SkillIcon icon = cSelection.skillSlots[i].GetComponentInChildren<SkillIcon>();
			if( icon != null ) {
				dCarrier.skillSlots[i] = icon.type;
			} else if( cSelection.skillSlots[i].GetComponent<Animator>().GetBool( "Locking" ) ) {
				dCarrier.skillSlots[i] = CalreDor.Common.Skill.Type.Locking;
			} else {
				dCarrier.skillSlots[i] = CalreDor.Common.Skill.Type.None;
			}
		}
		// While a tutorial manager exists, the choices stay in memory and are not stored.
		if( !FindObjectOfType<TutorialManager>() ) {
			dCarrier.StoreData( DataCarrier.Category.SkillData );
		}
	}

	/// <summary>
	/// Clicking the window itself plays clip 0 and hides the window once the clip ends.
	/// </summary>
	void OnMouseDown () {
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		Invoke( "CloseWindow", audio.clips[0].length );
	}

	public void CloseWindow () {
		gameObject.SetActive( false );
	}
}
