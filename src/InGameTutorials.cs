using UnityEngine;

public class InGameTutorials
{
	//Actual unity GO camera pointer
	private Camera	m_camera;

	//Pointer to hold current Tutorial info
	private TutorialInfo m_tutorialInfo = null;

	//Estimated list of tutorial levels (Need to Update for Future Tutorial levels) 
	private int [] TUTORIAL_LEVELS = new int[] { 1,2 };

	//Actual Current Tutorial level
	private int m_currentTutorialLevel = 0;
	/// <summary>
	/// Read through isStarted; set true whenever play may go on, and false while an instruction is
	/// waiting for the player.
	/// </summary>
	private bool m_lsnStarted = false;
	private bool m_isTutorialExist = false;

	//Actual game pointer
	private Game m_gamePtr;

	// Index of current instruction being displayed
	private int m_currentInstructionIndex = 0;

	//Pointer to hold current Instruction object
	private Instruction m_currentInstruction; 

	//Instruction message FadeIn variables
	private const float FADE_IN_TIME = 1.0f;
	private bool m_startInstructionFadeIn = false;
	private float m_instructionAlphaTimeElapsed = 0.0f;
	// Objects for Text Message
	private GameObject m_messageGO;
	private gtSprite m_textBg;
	private Text m_messageText;
	private float m_instructionAlpha = 0.0f;

	private bool m_heroDisable = false;

	private int m_tutorialIndex;
	
	//Constructor for InGameTutorial Class
	public InGameTutorials(Game game)
	{
		m_gamePtr = game;
		
		m_camera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		
		m_currentTutorialLevel = 0;
		
		ResetAlphaSettings();
	}

	//Caller function to initialize the required details to execute in-game tutorials.
	public bool LoadTutorial()
	{
		bool Initialized = false;

		if (0 < m_currentTutorialLevel)
		{
			Initialize(m_currentTutorialLevel);
		}

		return Initialized;

	} // end LoadTutorial

	//sets total no.of instructions for existing tutorial
	private void Initialize(int tutorialIndex)
	{
		if (null == m_tutorialInfo)
		{
			ResetTutorial();
			m_tutorialInfo = new TutorialInfo();
		}
		
		// If the same tutorial index is already loaded, the XML is not parsed again and progress
		// is kept.
		if (tutorialIndex != m_tutorialInfo.TutorialIndex)
		{
			string filename = "Tutorials/Tutorial_" + tutorialIndex;
			TutorialParser parser = new TutorialParser();
			parser.LoadTutorialXmlInfo(filename, ref m_tutorialInfo);
			m_isTutorialExist = true;
			m_currentInstructionIndex = 0;
		}

	} // end Initialize

	//Destroys existing objects information to support next tutorial
	public void ResetTutorial()
	{
		m_tutorialInfo = null;
		RemoveMessage();
		m_currentInstructionIndex = 0;
		m_tutorialIndex = 0;

		if (null != m_currentInstruction)
		{
			m_currentInstruction.DeleteEffect();
			ClearCurrentInstruction();
		}

		ResetAlphaSettings();
	}
	
	//Restarts existing tutorial from instruction zero
	public void RestartTutorial()
	{
		RemoveMessage();

		if (null != m_currentInstruction)
		{
			m_currentInstruction.DeleteEffect();
			ClearCurrentInstruction();
		}
		
		m_isTutorialExist = true;
		m_currentInstructionIndex = 0;
		
		ResetAlphaSettings();

	} // end RestartTutorial

	// brief whether level is a tutorial.
	public bool IsTutorialLevel(int level)
	{
		for (int i = 0 ; i < TUTORIAL_LEVELS.Length ; i++)
		{
			if (level == TUTORIAL_LEVELS[i])
			{
				m_tutorialIndex = i + 1;
				return true;
			}
		}

		return false;
	} // end IsTutorialLevel

	//Gets and Sets current Tutorial level
	public int CurrentTutorialLevel
	{
		get
		{
			return m_currentTutorialLevel;
		}
		
		set
		{
			m_currentTutorialLevel = value;
		}
	}


	//Update current instruction every frame.
	public void Update()
	{
		int currentLevel = GamePlayerInfo.CurrentLevelSelected;
		
		if(m_gamePtr.CurrentGameMode == GameMode.QUEST)
		{
			if(IsTutorialLevel(currentLevel))
			{
				if(m_isTutorialExist)
				{
					ExecuteTutorial();
				}
			}
			else
			{
				m_lsnStarted = true;
			}
		}
		else if(m_gamePtr.CurrentGameMode == GameMode.SURVIVAL)
		{
			//Nothing Now
		}
		else
		{
			m_lsnStarted = true;
		}

		// The fade runs in every game mode, once DisplayMessage has started it.
		if (m_startInstructionFadeIn)
		{
			m_instructionAlphaTimeElapsed += Time.deltaTime;
			if (FADE_IN_TIME <= m_instructionAlphaTimeElapsed)
			{
				m_startInstructionFadeIn = false;
			}

			// Alpha can go slightly above 1 on the last frame, e.g. elapsed 1.02 gives alpha 1.02.
			m_instructionAlpha = m_instructionAlphaTimeElapsed / FADE_IN_TIME;
			UpdateMessageAlpha();	
		}

	} // end Update
	
	/// <summary>
	/// State machine for each frame: NONE fetches the current instruction, STARTED waits for a tap
	/// or auto start, PERFORMING ends once the tap rect spans the full width, and END advances to
	/// the next instruction.
	/// </summary>
	private void ExecuteTutorial()
	{
		if (null == m_currentInstruction ||
		    m_currentInstruction.state == Instruction.State.NONE)
		{
			GetInstruction();
		}
		else if (m_currentInstruction.state == Instruction.State.END)
		{
			if(m_currentInstruction.Info.ShowMessageTillInstruction)
			{
				RemoveMessage();
			}

			m_currentInstruction.DeleteEffect();
			m_currentInstructionIndex++;
			GetInstruction();
		}
		else if (m_currentInstruction.state == Instruction.State.PERFORMING)
		{
			// A tap rect 960 wide only comes from SetTapRect's full-screen fallback, when the
			// effect x is -1.
			if(m_currentInstruction.EffectRect.width == 960.0f)
			{
				m_currentInstruction.state = Instruction.State.END;
			}

			m_lsnStarted = true;

			if(!m_currentInstruction.Info.ShowMessageTillInstruction)
			{
				RemoveMessage();
			}
		}
		else if (m_currentInstruction.state == Instruction.State.STARTED)
		{
			if(checkPos())
			{
				m_lsnStarted = true;
			}
			else
			{
				if(DisableHeroMovement)
				{
					m_lsnStarted = true;
				}
			}
		}
	}
	
	// removes message 
	private void RemoveMessage()
	{
		if (null != m_messageGO)
		{
			Object.Destroy(m_messageGO);
		}

		ResetAlphaSettings();
	} // end RemoveMessage

	// clear the current Instruction object
	private void ClearCurrentInstruction()
	{
		if (null != m_currentInstruction)
		{
			m_currentInstruction = null;
		}
	} // end ClearCurrentInstruction

	// gets Instruction object to show from current existing instructions.
	private void GetInstruction()
	{
		//When it comes to end of the total instructions, then stop the tutorial.
		if (m_tutorialInfo.InstructionsCount <=  m_currentInstructionIndex)
		{
			m_isTutorialExist = false;
			ClearCurrentInstruction();
		}
		else
		{
			m_currentInstruction = new Instruction(m_tutorialInfo.InstructionsList[m_currentInstructionIndex]);

			m_currentInstruction.SetEffect(ref m_gamePtr);   
			m_currentInstruction.state = Instruction.State.STARTED;

			// This only ever sets the flag; clearing it is left to the DisableHeroMovement setter.
			if (m_currentInstruction.Info.DisableHero)
			{
				m_heroDisable = true;
			}
			m_lsnStarted = false;
			DisplayMessage();
		}

	} // end GetInstruction()
	
	//checks whether mouse got pressed in effect rect of current Instruction object
	private bool checkPos()
	{
		if(m_currentInstruction.AutoStart)
		{
			return true;
		}

		// The world point is compared with the tap rect, so effect positions are in world units,
		// not pixels.
		if(Input.GetMouseButtonDown(0))
		{
			Vector2 point = Input.mousePosition;
			Vector3 touchPos = new Vector3(point.x, point.y, 0);
			Vector3 pos = m_camera.ScreenToWorldPoint(touchPos);

			if (m_currentInstruction.EffectRect.Contains(pos))
			{
				return true;
			}
		}

		return false;
	}
	
	//Displays message for current instruction
	public void DisplayMessage()
	{
		if (null == m_messageGO)
		{
			m_messageGO = new GameObject("Tutorial Message GO");
		}
		else
		{
			// RemoveMessage destroys the old object and also clears the fade state before a new
			// fade begins.
			RemoveMessage();
			m_messageGO = new GameObject("Tutorial Message GO");
		}
		
		float width = 1280;
		float height = 20;

		m_textBg = gtSpriteManager.AddSprite((int)TextureAtlasIndex.OVERLAY, "dialog_overlay", 80);
		if (null != m_textBg)
		{
			// Example: tutorial index 1 and instruction 2 give key "tutorial_1_instruction_2".
			string key = "tutorial_" + m_tutorialIndex + "_instruction_" + m_currentInstructionIndex;
			string instruction = GameTextManager.GetLocalizedString(key);

			string[] words = instruction.Split("\n"[0]);
			
			int linesCount = words.Length;
			// Example: 3 lines give height 170, so the 64-unit background is scaled to 20 by 2.66.
			height = linesCount * 50 + 20;
			
			Vector2 bgPosition = Vector2.zero;
			Vector2 textPosition = Vector2.zero;

			m_textBg.SetScale(width / 64, height / 64);
			// Only the vertical and horizontal orientations get a position; anything else draws
			// at the origin, and vertical leaves the text at the origin.
			if (m_gamePtr.CurrentLevelOrientation == LevelOrientation.VERTICAL)
			{
				bgPosition.x = 320;
				bgPosition.y = 960;
			}
			else if (m_gamePtr.CurrentLevelOrientation == LevelOrientation.HORIZONTAL)
			{
				bgPosition.x = 480;
				bgPosition.y = 520 - (linesCount * 20);

				textPosition.x = 480;
				textPosition.y = 500;        
			}

			m_textBg.SetPos(bgPosition.x, bgPosition.y);
			m_textBg.transform.parent = m_messageGO.transform; 

			// create text object
			m_messageText = new Text(instruction, FontName.HELP_FONT, textPosition.x, textPosition.y, 82, Color.white);
			if (null != m_messageText)
			{
				m_messageText.TextGameObject.transform.parent = m_messageGO.transform;
			}
			m_startInstructionFadeIn = true;
		}
	}

	public bool isStarted
	{
		get
		{
			return m_lsnStarted;	
		}
	}

	public TutorialInfo TutorialInfo
	{
		get
		{
			return m_tutorialInfo;
		}
		
		set
		{
			m_tutorialInfo = value;	
		}
	}
	
	public Instruction CurrentInstruction
	{
		get
		{
			return m_currentInstruction;	
		}
	}

	public bool TutorialFinished
	{
		get
		{
			return !m_isTutorialExist;	
		}
	}
	
	public bool DisableHeroMovement
	{
		get
		{
			return m_heroDisable;	
		}

		set
		{
			m_heroDisable = value;	
		}
	}

	private void ResetAlphaSettings()
	{
		m_startInstructionFadeIn = false;
		m_instructionAlpha = 0.0f;
		m_instructionAlphaTimeElapsed = 0.0f;
	}
	
	private void UpdateMessageAlpha()
	{
		if (null != m_textBg)
		{
			m_textBg.SetAlpha(m_instructionAlpha);
		}
		
		if (null != m_messageText)
		{
			m_messageText.SetAlpha(m_instructionAlpha);
		}
		
	} 
}
