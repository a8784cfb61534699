/*
 * Fades the alpha of every UIWidget, renderer material and Light under this object. Awake gathers
 * them once and applies from. Begin, or OnEnable with autoStart, records a start time. Update then
 * interpolates linearly in real time, so timeScale has no effect. On completion it raises
 * finishEvent with finishEventParam and can deactivate the object.
 */
using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>

[AddComponentMenu("NGUI/Tween/Alpha")]
public class TweenAlpha : MonoBehaviour
{
	public float from = 0f;
	public float to = 1f;
	public float duration = 1f;					

	public event System.Action<int> finishEvent;

	public float alpha
	{
		// Reads from the first non-null widget, then light, then material, and falls back to to
		// when there are none.
		get
		{	
			if (mWidget != null && mWidget.Length > 0) {	
				for(int i=0; i < mWidget.Length; ++i) {	
					if(mWidget[i] != null)
						return mWidget[i].color.a;
				}
			}	

			if (mLight != null && mLight.Length > 0) {
				for(int i=0; i < mLight.Length; ++i) {
					if(mLight[i] != null)
						return mLight[i].color.a;
				}
			}
			if (mMat != null && mMat.Length > 0) {
				for(int i=0; i < mMat.Length; ++i) {
					if(mMat[i] != null)
						return mMat[i].color.a;
				}
			}				
			
			return to;
		}
		// Writes to every target. Materials without a _Color property are skipped, and lights are
		// disabled once alpha is 0.01 or lower.
		set 
		{
			if (mWidget != null && mWidget.Length > 0) {
				for(int i=0; i < mWidget.Length; ++i) {
					if( mWidget[i] != null){
						mWidget[i].color = new Color(mWidget[i].color.r, mWidget[i].color.g, mWidget[i].color.b, value);
					}
				}	
			}
			if (mMat != null && mMat.Length > 0) {
				for(int i=0; i < mMat.Length; ++i) {
					if(mMat[i] != null && mMat[i].HasProperty("_Color"))
						mMat[i].color = new Color(mMat[i].color.r, mMat[i].color.g, mMat[i].color.b, value);
				}
			}

			if (mLight != null && mLight.Length > 0) {
				for(int i=0; i < mLight.Length; ++i) {
					if(mLight[i] != null){
						mLight[i].color = new Color(mLight[i].color.r, mLight[i].color.g, mLight[i].color.b, value);
						mLight[i].enabled = value > 0.01f;
					}
				}	
			}
			
		}
	}

	public int finishEventParam{ get { return m_finishEventParam; } set{ m_finishEventParam = value; } }

	/// <summary>
	/// Start time of the running fade. Positive infinity means idle.
	/// </summary>
	float m_timer = float.PositiveInfinity;

	bool m_disable = false;
	int m_finishEventParam = 0;
	
	public bool autoStart = false;							// 是否自动启动
	private bool needAutoStart;
	
	private float lastTime;

	Transform mTrans;
	UIWidget[] mWidget;
	Material[] mMat;
	Light[] mLight;

	bool hasInit = false;
	
	void Awake () 
	{
		if (!hasInit) {
			hasInit = true;
			mWidget = GetComponentsInChildren<UIWidget>(true);
			// Renderer.material gives each renderer its own material instance, so fading one
			// object leaves the shared material alone.
			Renderer[] render  = GetComponentsInChildren<Renderer>(true);
			if(render.Length > 0)
			{
				mMat = new Material[render.Length];
				for(int i=0; i < mMat.Length; ++i) {
					if(render[i] != null)
						mMat[i] = render[i].material;
				}
			}

			mLight = GetComponentsInChildren<Light>(true);
		}
		// Applies from on every Awake, before any fade starts.
		alpha = from;
		m_timer = float.PositiveInfinity;
	}

	void OnEnable () 
	{
		// Each enable stops a running fade. With autoStart it restarts from the from value.
		needAutoStart = autoStart;
		m_timer = float.PositiveInfinity;
		
		if (needAutoStart) {
			needAutoStart = false;					
			m_timer = Time.realtimeSinceStartup;
			this.alpha = this.from;
		}
	}
	
	void Update () 
	{
		if (m_timer < float.PositiveInfinity) {
			float progress = Time.realtimeSinceStartup - m_timer;
			// Linear interpolation: for from 0, to 1 and duration 2, after 0.5 s alpha is 0.25.
			// Overshooting clamps to to and forces progress to duration so the fade finishes.
			float alp = this.from + ((this.to - this.from) * progress / this.duration);
			if ((this.from > this.to && alp < this.to) || (this.from <= this.to && alp > this.to)) {		
				alp = this.to;
				progress = this.duration;
			}

			this.alpha = alp;

			if (progress >= duration) {					
				m_timer = float.PositiveInfinity;
				if(finishEvent != null) {
					finishEvent(finishEventParam);
				}
				// The disable flag is set only by Begin, so an autoStart fade reuses whatever the
				// last Begin call chose.
				if(m_disable)
					this.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The new from value is not applied immediately. The next Update applies it, since progress is
	/// then close to zero.
	/// </summary>
	public void Begin(float f, float t, bool disable){
		m_disable = disable;
		m_timer = Time.realtimeSinceStartup;
		this.from = f;
		this.to = t;
	}
	
	public void FadeIn(){						
		Begin(0, 1, false);
	}
	
	public void FadeOut(){						
		Begin(1, 0, false);
	}
	
	public void FadeIn(bool disable){						
		Begin(0, 1, disable);
	}
	
	public void FadeOut(bool disable){						
		Begin(1, 0, disable);
	}
}
