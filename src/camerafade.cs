/*
 * Fades a full-screen colour overlay toward a target colour at a constant rate, and can load a
 * scene by build index when the fade ends. The overlay colour is kept in a 1x1 texture used as the
 * background of m_BackgroundStyle. StartFade sets the target and the step per second, and Update
 * moves the colour each frame until it reaches the target.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	private Texture2D m_FadeTexture;
	private GUIStyle m_BackgroundStyle = new GUIStyle();

	private Color m_CurrentScreenOverlayColor = new Color(0, 0, 0, 0);
	private Color m_TargetScreenOverlayColor = new Color(0, 0, 0, 0);
	private Color m_DeltaColor = new Color(0, 0, 0, 0);

	
	void Awake()
	{
		m_FadeTexture = new Texture2D(1, 1);
		m_BackgroundStyle.normal.background = m_FadeTexture;
		SetScreenOverlayColor(m_CurrentScreenOverlayColor);
	}
	
	private int nextLevel = -1;
	
	public FadeState isFading = FadeState.FadeNone;
	
	void Update()
	{
		// If the new color is different to the current target color,
		// start lerping towards that target color
		if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
		{
			// The end of the fade is judged on alpha only: once the alpha gap is smaller than one
			// frame's step, the colour snaps to the target. For example, alpha 0 to 1 over 0.5
			// seconds gives a step of 2 per second, about 0.033 per frame at 60 fps.
			if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) <
			Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
			{
				SetScreenOverlayColor(m_TargetScreenOverlayColor);
				
				
				m_DeltaColor = new Color(0, 0, 0, 0);
				isFading = FadeState.FadeNone;
				
				if(nextLevel >= 0)
					Application.LoadLevel(nextLevel);	
			}
			else
			{
				SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
			}
		}
	}
	
	public void SetScreenOverlayColor(Color newScreenOverlayColor)
	{
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply();
	}
	
	public void StartFade(Color newScreenOverlayColor, float fadeDuration, FadeState _fadeState)
	{
		StartFade(newScreenOverlayColor, fadeDuration, _fadeState, -1);
	}
	
	public void StartFade(Color newScreenOverlayColor, float fadeDuration,FadeState _fadeState, int _nextLevel)
	{
	  
		nextLevel = _nextLevel;
		
		isFading = _fadeState;
		
		// A zero or negative duration applies the colour and any scene load at once, which also
		// avoids dividing by zero.
		if(fadeDuration <= 0)
		{
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			SetScreenOverlayColor(newScreenOverlayColor);
			m_DeltaColor = new Color(0, 0, 0, 0);
			isFading = FadeState.FadeNone;
			if(nextLevel >= 0)
				Application.LoadLevel(nextLevel);
		}
		else
		{
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
		}
	}
}
