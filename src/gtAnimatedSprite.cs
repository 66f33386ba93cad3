/*
 * Plays a frame-by-frame animation on a sprite quad by copying each frame's UV rectangle and
 * offset into the base sprite's fields. SetAnim supplies the frames and framerate and must run
 * before any Play method. A Play method resets the playback state, sets the frame interval from
 * framerate and steps once at once. After that, LateUpdate calls StepAnim with each frame's
 * elapsed time. StepAnim advances as many frames as that time covers through GetNextFrame, resizes
 * the quad and pushes the UVs, and calls the completion delegate when GetNextFrame refuses to
 * continue.
 */
using UnityEngine;

public class gtAnimatedSprite : gtSprite {
	
	public delegate void AnimCompleteDelegate();
	
	protected gtAnimFrame[] 	frames;
	protected int 				stepDir = 1;		// 1 or -1; fwds or backwards
	protected int 				curFrame;
	protected int 				numLoops;
	public    int				loopCycles;			// how many cycles the animation will play; -1 means forever
	public    bool 				loopReverse;		// plays forwards then backwards
	public float						framerate;
	protected AnimCompleteDelegate animCompleteDelegate;
	
	// used generically
	protected float 			timeSinceLastFrame;
	protected float 			timeBetweenAnimFrames;
	protected int 				framesToAdvance;
	protected bool 				playOnce;
	protected bool 				playOnceInReverse;
	protected bool 				playOnceAndStop;
	protected bool 				animHidden;
	
	private bool pausedAnim;
	private bool stoppedAnim;
	
	public void Reset() {
		curFrame = 0;
		stepDir = 1;
		numLoops = 0;
		animHidden = false;
		pausedAnim = false;
		stoppedAnim = false;
		playOnceAndStop = false;
		playOnce = false;
		playOnceInReverse = false;
	}
	
	public void ResetFrames() {
		curFrame = 0;
		stepDir = 1;
	}
	
	public void SetOffset(Vector2 offset) {
		foreach(gtAnimFrame f in frames) {
			f.offset = offset;	
		}
	}
	
	/// <summary>
	/// Toggles the whole object hierarchy and records the state in animHidden, which LateUpdate
	/// checks; this is separate from the base class's hidden property.
	/// </summary>
	public void Hide(bool bHide) {
		gameObject.SetActiveRecursively(!bHide);
		animHidden = bHide;
	}
	
	public void SetAnimScale(float sx, float sy) {
		gameObject.transform.localScale = new Vector3(1f * sx, 1f * sy, 1f);
	}
	
	/// <summary>
	/// PlayOnceAndStop never reports completion. With loopCycles -1, looping play never matches
	/// numLoops, because numLoops starts at 0 and only grows.
	/// </summary>
	public bool IsAnimationCompleted() {
		if (playOnceAndStop)
			return false;
		if (playOnce && curFrame == frames.Length - 1)
			return true;
		if (playOnceInReverse && curFrame == 0)
			return true;
		if (!playOnce && !playOnceInReverse && numLoops == loopCycles) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns false without moving curFrame once the last cycle ends. For example, with 4 frames,
	/// loopReverse and loopCycles 0, it plays 0,1,2,3,2,1,0 and then stops, so one forward-and-back
	/// pass counts as one cycle.
	/// </summary>
	public bool GetNextFrame() {
		if (curFrame + stepDir >= frames.Length || curFrame + stepDir < 0) {
			// end of the line
			// am i playing in reverse?
			if (stepDir > 0 && loopReverse) {
				
				// flip directions
				stepDir = -1;
				curFrame += stepDir;
				UpdateFrame();
			}
			else {
				// should we play again?
				if (numLoops + 1 > loopCycles && loopCycles != -1) {
					return false;
				}
				numLoops += 1;
				// start over next frame
				if (loopReverse) {
					// stepDir can only be -1 here, since the forward case with loopReverse is
					// handled above; from frame 0 it turns to +1 and moves to frame 1.
					stepDir *= -1;
					curFrame += stepDir;
				}
				else {
					curFrame = stepDir > 0 ? 0 : frames.Length - 1;
				}
				UpdateFrame();
			}
		}
		else {
			curFrame += stepDir;
			UpdateFrame();
		}
		return true;
	}

	/// <summary>
	/// Only copies fields. The UVs are rebuilt later by UpdateUV, and the offset reaches the
	/// vertices at the next SetVertices call, through SetSizeXY in StepAnim.
	/// </summary>
	private void UpdateFrame() {
		m_lowerLeftUV = frames[curFrame].uvCoord;
		m_UVDimensions = frames[curFrame].uvDim;
		m_offset.x = frames[curFrame].offset.x;
		m_offset.y = frames[curFrame].offset.y;
	}
	
	// anim is an array of uv coordinates which define animation
	public void SetAnim(gtAnimFrame[] anim, float fps) {
		frames = anim;
		framerate = fps;
		// curFrame is not reset here, so it must already index the new array.
		UpdateFrame();
	}
	
	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) {
		animCompleteDelegate = del;	
	}
	
	/// <summary>
	/// The play-once hide checks come before the pause check, so a paused animation resting on its
	/// end frame is still hidden.
	/// </summary>
	public override void LateUpdate() {
		if (stoppedAnim)
			return;
		
		if (playOnce && curFrame == frames.Length - 1 && animHidden == false)
			Hide(true);
		
		if (playOnceInReverse && curFrame == 0 && animHidden == false)
			Hide(true);
		
		
		if (pausedAnim)
			return;
		
		if (playOnceAndStop && curFrame == frames.Length - 1 && animHidden == false)
			return;

		StepAnim(Time.deltaTime);
		UpdateSprite();
	}
	
	public bool StepAnim(float time) {
		timeSinceLastFrame += time;
		
		// how many frames to animate?  A: diff between time of last animated frame
		// and now divided by the time per frame
		framesToAdvance = (int)(timeSinceLastFrame / timeBetweenAnimFrames); 
		if (framesToAdvance < 1) {
			return true;
		}
		else {
			// display all missed frames
			while (framesToAdvance > 0) {
				if (GetNextFrame()) {
					// Sizes the quad to the frame's pixel size: a UV width of 0.25 on a 512-pixel
					// texture gives a width of 128.
					SetSizeXY(m_UVDimensions.x * meshRenderer.renderer.material.mainTexture.width, m_UVDimensions.y * meshRenderer.renderer.material.mainTexture.height);
					framesToAdvance--;
				}
				else {
					// out of frames, so quit
					if (animCompleteDelegate != null) animCompleteDelegate();
					UpdateUV();
					return false;
				}
			}
		}
		UpdateUV();
		
		timeSinceLastFrame = 0;
		
		return true;
	}
	
	public void PlayAnim() {
		Hide(false);
		Reset();
		// Preloading one full interval makes StepAnim(0) advance exactly one frame immediately,
		// from frame 0 to frame 1.
		timeBetweenAnimFrames = 1f / framerate;
		timeSinceLastFrame = timeBetweenAnimFrames;
		StepAnim(0f);
	}
	
	public void PlayInReverse() {
		Hide(false);
		Reset();
		stepDir = -1;
		// Starts on the last frame and steps backwards, so the first step lands on Length-2.
		curFrame = frames.Length - 1;
		timeBetweenAnimFrames = 1f / framerate;
		timeSinceLastFrame = timeBetweenAnimFrames;
		StepAnim(0f);
	}
	
	public void PlayOnce() {
		Reset();
		
		// play in forward
		playOnceInReverse = false;
		PlayAnim();
		// Set after PlayAnim, because PlayAnim's Reset clears it.
		playOnce = true;
	}
	
	public void PlayOnceInReverse() {
		Reset();
		
		// play in reverse
		playOnce = false;
		PlayInReverse();
		playOnceInReverse = true;
	}
	
	/// <summary>
	/// Unlike PlayOnce, this does not unhide the object. LateUpdate then freezes playback on the
	/// last frame.
	/// </summary>
	public void PlayOnceAndStop() {
		Reset();
		
		playOnce = false;
		playOnceAndStop = true;
		timeBetweenAnimFrames = 1f / framerate;
		timeSinceLastFrame = timeBetweenAnimFrames;
		StepAnim(0f);
	}
	
	public void PauseAnim(bool pause) {
		pausedAnim = pause;
	}
	
	public void UpdateSpritesOnce() {
		UpdateSprite();
	}
	
	/// <summary>
	/// Stays stopped until a Reset, which every Play method runs, clears stoppedAnim.
	/// </summary>
	public void Stop() {
		stoppedAnim = true;
		Hide(true);
	}
}
