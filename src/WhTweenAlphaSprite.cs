/*
 * Fades the SpriteRenderer's alpha from _FromAlpha to _ToAlpha over _Duration seconds after
 * _StartDelay, keeping its colour channels. Init, run on every enable, clamps both ends to the
 * range 0 to 1, applies the start alpha and resets the timers. Play and Stop only toggle enabled,
 * so Update runs only while playing, and Play on a stopped tween restarts it. At the end, Once
 * sends _CallWhenFinished to _EventReceiver when both are set and then stops, Loop restarts, and
 * PingPong flips direction and restarts.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[AddComponentMenu("NormeRix/Tween/AlphaSprite")]
public class WhTweenAlphaSprite : MonoBehaviour {
	public enum PLAY_STYLE { Once, Loop, PingPong }

	[SerializeField]
	private bool			_PlayOnAwake = false;
	public float			_FromAlpha = 0.0f;
	public float			_ToAlpha = 1.0f;
	public float			_Duration = 0.0f;
	public float			_StartDelay = 0.0f;
	public PLAY_STYLE		_PlayStyle = PLAY_STYLE.Once;
	public GameObject		_EventReceiver= null;
	public string			_CallWhenFinished = string.Empty;		// スプライトのAlphaValueが終端値に到達するとき、呼び出すメソッドの名前。
	
	SpriteRenderer			_SpriteRenderer = null;
	Color					_TempColor = Color.white;

	float					_DurationTimer = 0.0f;	// アニメーションの経過時間
	float					_DelayTimer = 0.0f;		// 処理を遅らせていた時間
	bool					_Reverse = false;

	/// Awake
	void Awake()
	{
		// Without _PlayOnAwake, the component disables itself and stays idle until Play.
		if(_PlayOnAwake)
		{
			Init();
			Play();
		}
		else
		{
			Stop();
		}
	}
	
	/// Update
	void Update()
	{
		if(_SpriteRenderer == null) return;

		// 処理を遅らせる
		if(0.0f < _DelayTimer)
		{
			_DelayTimer -= Time.deltaTime;
			return;
		}

		// アニメーション処理
		_DurationTimer -= Time.deltaTime;
		// progress rises from 0 to 1 as the timer counts down: _Duration 2 with 0.5 seconds
		// elapsed leaves 1.5, so progress is 0.25. Lerp clamps its input, so any overshoot holds
		// the end alpha.
		float progress = 1.0f - _DurationTimer / _Duration;
		_TempColor.a = _Reverse ? Mathf.Lerp(_ToAlpha, _FromAlpha, progress) : Mathf.Lerp(_FromAlpha, _ToAlpha, progress);
		_SpriteRenderer.color = _TempColor;

		// 終端値に到達していたら
		// Progress, not alpha, is compared: the alpha from Lerp may round off the end value.
		if (1.0f <= progress)
		{
			switch(_PlayStyle)
			{
			case PLAY_STYLE.Once:
				if (_EventReceiver != null && !string.IsNullOrEmpty(_CallWhenFinished))
				{
					_EventReceiver.SendMessage(_CallWhenFinished, SendMessageOptions.DontRequireReceiver);
				}
				Stop();
				break;
				
			case PLAY_STYLE.Loop:
				Init();	// 初期化＋再開
				break;
				
			case PLAY_STYLE.PingPong:
				_Reverse = !_Reverse;
				Init();	// 初期化＋再開
				break;
			}
		}
	}
	
	/// 有効化
	void OnEnable()
	{
		Init();
	}
	
	/// 初期化
	void Init()
	{
		_SpriteRenderer = (_SpriteRenderer == null) ? GetComponent< SpriteRenderer >() : _SpriteRenderer;
		if(_SpriteRenderer == null) return;
		
		// 始点と終点が範囲内か
		_FromAlpha = Mathf.Clamp(_FromAlpha, 0.0f, 1.0f);
		_ToAlpha = Mathf.Clamp(_ToAlpha, 0.0f, 1.0f);

		// Colorを合わせて適用する
		_TempColor = _SpriteRenderer.color;
		_TempColor.a = _Reverse ? _ToAlpha : _FromAlpha;
		_SpriteRenderer.color = _TempColor;

		// Timerに経過時間とDelayを合わせる
		_DurationTimer = _Duration;
		_DelayTimer = _StartDelay;
	}

	/// Play
	public void Play()
	{
		this.enabled = true;
	}
	
	/// Stop
	public void Stop()
	{
		this.enabled = false;
	}
}
