/*
 * Base class for the sub-screens that ScreenManager runs. It supplies Init and Update hooks and a
 * shared transition timer. NextSubScreen starts a transition out, and UpdateTransition advances
 * the timer each frame. When the timer passes 1, a transition in simply ends, while a transition
 * out hands the stored target to the manager.
 */
using UnityEngine;
public abstract class BaseScreen
{
	public SubScreenID ScreenId;
	public TransitionState currentTransition = TransitionState.TransIn;
	public bool isFadeTransition;
	public float transitionTime;
	public float transitionSpeed = 1.5f;

    private SubScreenID targetScreen;

	public abstract void Init(ScreenManager screen);
	public abstract void Update(ScreenManager screen);

	public virtual void Appear()
	{
	}
	public virtual void Disappear()
	{
	}

	public void NextSubScreen(SubScreenID targetId, bool isFade)
	{
		currentTransition = TransitionState.TransOut;
		isFadeTransition = isFade;
		transitionTime = 0f;
		targetScreen = targetId;

        if (isFadeTransition)
        {
            ScreenManager._instance.sprCurtain.hidden = false;
        }
	}

    /// <summary>
    /// At the default speed of 1.5 the timer passes 1 after about 0.67 seconds. The curtain is
    /// hidden only when a transition in finishes.
    /// </summary>
    public void UpdateTransition(ScreenManager scrMgr)
    {
        if(currentTransition != TransitionState.TransNone)
        {
            transitionTime += transitionSpeed * Time.deltaTime;

            if (transitionTime > 1f)
            {
                if (currentTransition == TransitionState.TransIn)
                {
                    currentTransition = TransitionState.TransNone;
                    ScreenManager._instance.sprCurtain.hidden = true;
                }
                else
                {
                    scrMgr.ChangeSubscreen(targetScreen, isFadeTransition);
                }
            }
        }
    }

    /// <summary>
    /// Places the sprite on an ellipse around (x, y). Theta 0 gives scale 1, layer 30 and y - 25;
    /// theta pi gives scale 0.5, layer 10 and y + 25; theta pi/2 puts it 200 to the right.
    /// </summary>
    protected void RotateSprite(gtSprite spr, float theta, float x, float y)
    {
        float radiusX = 200.0f;
        float cosVal = Mathf.Cos(theta);
        float scaleX = 0.75f + 0.25f * cosVal;
        spr.SetScale(scaleX);
        spr.SetLayer(20f + (10f * cosVal));
        spr.SetPos(x + (radiusX * Mathf.Sin(theta)), y - (25f * cosVal));
    }
}
