/*
 * Reads a tutorial XML text asset from Resources into a caller's TutorialInfo. The children of the
 * TUTORIAL root give the current tutorial index, candy placements, monster placements and an
 * ordered list of instructions, and each instruction carries a message, effects and flags. The
 * parse methods walk an XMLElement tree and fill the TutorialInfo passed by ref, replacing a list
 * only when its section has children. The classes after the parser are plain data holders that are
 * filled here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TutorialParser {
	/// <summary>
	/// Names compared with getName are element tags, and the others are attribute names read from
	/// those elements. All matching is exact and case-sensitive.
	/// </summary>
	private const string TUTORIAL_ROOT 			= "TUTORIAL";
	private const string TUTORIAL_CURRENT 		= "CurrentTutorial";
	private const string TUTORIAL_CANDY_INFO 	= "CandyInfo";
	private const string TUTORIAL_INSTRUCTIONS 	= "Instructions";
	private const string TUTORIAL_INSTRUCTION 	= "Instruction";
	private const string TUTORIAL_MESSAGE 		= "Text";
	private const string TUTORIAL_EFFECT 		= "Effect";
	private const string TUTORIAL_POSITION 		= "Position";
	private const string TUTORIAL_CANDY_INDICES = "positions";
	private const string TUTORIAL_FLOOR 		= "floor";
	private const string TUTORIAL_COUNT 		= "count";
	private const string TUTORIAL_X 			= "posX";
	private const string TUTORIAL_Y 			= "posY";
	private const string TUTORIAL_TYPE 			= "Type";
	private const string TUTORIAL_ANGLE 		= "angle";
	private const string TUTORIAL_MONSTER_INFO 	= "MonsterInfo";
	private const string TUTORIAL_MONSTER_TYPE 	= "type";
	private const string TUTORIAL_MONSTER_POSITION 	= "positionInFloor";
	private const string TUTORIAL_MONSTER_DIRECTION = "direction";
	private const string TUTORIAL_STATIC = "static";
	private const string TUTORIAL_HERO_MOVE = "DisableHeroMovement";
	private const string TUTORIAL_MESSAGE_BEHAVIOR = "showUntilNextInstruction";
	private const string TUTORIAL_START_BEHAVIOR_AUTO = "autoStart";
	
	/// <summary>
	/// This holds the root of the most recently parsed document and is replaced on each load.
	/// </summary>
	private XMLElement m_XmlInfo;
	public TutorialParser() {}
	
	//*------------------------------------------------
	// 		XML Parsing Methods
	//*------------------------------------------------
	public bool LoadTutorialXmlInfo(string xmlPath, ref TutorialInfo tutorialInfo) {
		// A null path, a missing asset or empty text returns false before anything is parsed.
		if(null == xmlPath)	return false;
		
		var objTextAsset	= (TextAsset)Resources.Load(xmlPath, typeof(TextAsset));
		if(null == objTextAsset || objTextAsset.text.Length <= 0) return false;
		
		m_XmlInfo 			= new XMLElement();
		m_XmlInfo.parseString(objTextAsset.text);
		return ParseTutorial(ref tutorialInfo);
	}
	
	private bool ParseTutorial(ref TutorialInfo tutorialInfo) {
		bool bRetVal = false;
		// Nothing is read unless the root tag is TUTORIAL. Children are handled in document order
		// and unknown tags are ignored, so a repeated section replaces the earlier one, and the
		// last CurrentTutorial wins.
		if(TUTORIAL_ROOT == m_XmlInfo.getName()) {
			var totalChildren   = m_XmlInfo.countChildren();
			if(totalChildren > 0) {
				ArrayList children = m_XmlInfo.getChildren();
				for(int i = 0; i < totalChildren; i++) {
					var childElement = (children[i] as XMLElement);
					if(TUTORIAL_CURRENT == childElement.getName()) {
						tutorialInfo.TutorialIndex = GetIntegerValue(childElement);
					}
					else if(TUTORIAL_CANDY_INFO == childElement.getName()) {
						GetCandyInfo(childElement, ref tutorialInfo);
					}
					else if(TUTORIAL_MONSTER_INFO == childElement.getName()) {
						GetMonsterInfo(childElement, ref tutorialInfo);
					}
					else if(TUTORIAL_INSTRUCTIONS == childElement.getName()) {
						GetInstructions(childElement, ref tutorialInfo);
					}
				}
			}
		}
		return bRetVal;
	}
	
	/// <summary>
	/// Every child becomes a monster whatever its tag. An unrecognised type or direction becomes
	/// NONE. With zero children the existing list is left as it was, which is the empty list from
	/// the TutorialInfo constructor.
	/// </summary>
	private void GetMonsterInfo(XMLElement infoElement, ref TutorialInfo tutorialInfo) {
		var totalChildren   = infoElement.countChildren();
		if(totalChildren > 0) {
			ArrayList individualMonsterInfoElements = infoElement.getChildren();
			tutorialInfo.MonsterInfoList = null;
			tutorialInfo.MonsterInfoList = new List<TutorialMonsterInfo>();
			for(int count = 0; count < totalChildren; count++) {
					var monsterElement 	= (individualMonsterInfoElements[count] as XMLElement);
					var monster 		= new TutorialMonsterInfo();
					string monsterType 	= monsterElement.getStringAttribute(TUTORIAL_MONSTER_TYPE);
					monster.Type 		= GetMonsterTypeEnum(monsterType);
					monster.PositionIndex 	= GetIntegerAttribute(monsterElement, TUTORIAL_MONSTER_POSITION);
				
					string strDirection 	= monsterElement.getStringAttribute(TUTORIAL_MONSTER_DIRECTION);
					monster.Direction		= GetCharacterDirectionEnum(strDirection);
					tutorialInfo.MonsterInfoList.Add(monster);
				}
			}
	}
	
	/// <summary>
	/// The match ignores case, so "left" gives LEFT. A null or unknown string compares unequal and
	/// gives NONE.
	/// </summary>
	private MovementDirection GetCharacterDirectionEnum(string strDirection) {
		MovementDirection direction = MovementDirection.NONE;
		if(string.Compare("LEFT", strDirection, System.StringComparison.OrdinalIgnoreCase) == 0)
			direction = MovementDirection.LEFT;
		else if(string.Compare("RIGHT", strDirection, System.StringComparison.OrdinalIgnoreCase) == 0)
			direction = MovementDirection.RIGHT;
		return direction;
	}
	
	private  MonsterType GetMonsterTypeEnum(string strMonster) {
		MonsterType type = MonsterType.NONE;
		// Unlike the direction lookup, this is case-sensitive, so "Mummy" gives NONE.
		if("GRIM_REAPER" == strMonster)
			type = MonsterType.GRIM_REAPER;
		else if ("MUMMY" == strMonster)
			type = MonsterType.MUMMY;
		else if ("SCARECROW" == strMonster)
			type = MonsterType.SCARECROW;
		else if ("VAMPIRE" == strMonster)
			type = MonsterType.VAMPIRE;
		else if ("GHOST" == strMonster)
			type = MonsterType.GHOST;
		else if ("FRANKENSTEIN" == strMonster)
			type = MonsterType.FRANKENSTEIN;
		else if ("JACK_O_LANTERN" == strMonster)
			type = MonsterType.JACK_O_LANTERN;
		else if ("WEREWOLF" == strMonster)
			type = MonsterType.WEREWOLF;
		else if ("WITCH" == strMonster)
			type = MonsterType.WITCH;
		else if ("ZOMBIE" == strMonster)
			type = MonsterType.ZOMBIE;
		
		return type;
	}
	
	private void GetInstructions(XMLElement instructionElement, ref TutorialInfo tutorialInfo) {
		// InstructionsCount counts every child, including those not tagged Instruction, so it can
		// exceed InstructionsList.Count. For example, three children of which one has another tag
		// give a count of 3 but a list of 2.
		var totalInstructions = instructionElement.countChildren();
		if(totalInstructions > 0) {
			tutorialInfo.InstructionsCount = totalInstructions;
			ArrayList children = instructionElement.getChildren();
			tutorialInfo.InstructionsList = null;
			tutorialInfo.InstructionsList = new List<InstructionInfo>();
			for(int i = 0; i < totalInstructions; i++) {
				var individualInstructions = (children[i] as XMLElement);
				if(TUTORIAL_INSTRUCTION == individualInstructions.getName()) {
					InstructionInfo instruction = new InstructionInfo();
					GetInstructionDetails(individualInstructions, ref instruction);
					tutorialInfo.InstructionsList.Add(instruction);
				}
			}
		}
	}
	
	/// <summary>
	/// Each Type child adds one EffectInfo in order. A Text child sets the message, and if there
	/// are several the last wins. DisableHeroMovement sets the hero flag. Effect positions come
	/// from the integer attributes posX and posY, and the effect name is trimmed before it is
	/// mapped.
	/// </summary>
	private void GetInstructionDetails(XMLElement detailsElement, ref InstructionInfo instruction) {
		int totalChildren = detailsElement.countChildren();
		if(totalChildren > 0) {
			ArrayList children = detailsElement.getChildren();
			instruction.EffectsList = null;
			instruction.EffectsList = new List<EffectInfo>();
			for(int i = 0; i < totalChildren; i++) {
				var childElement = (children[i] as XMLElement);
				if(TUTORIAL_TYPE == childElement.getName()) {
					var effectInfo 	= new EffectInfo();	
					Vector2 vecPos 	= Vector2.zero;
					vecPos.x 		= GetIntegerAttribute(childElement, TUTORIAL_X);
					vecPos.y		= GetIntegerAttribute(childElement, TUTORIAL_Y);
					effectInfo.EffectPosition = vecPos;
					string effectName = childElement.getContents();
					effectName = effectName.TrimEnd();
					effectName = effectName.TrimStart();
					effectInfo.SetEffect(effectName);
					// The angle is read as a double and narrowed to float. A "static" attribute
					// equal to 1 marks the effect as static.
					effectInfo.Angle= (float)childElement.getDoubleAttribute(TUTORIAL_ANGLE);
					effectInfo.IsStatic = GetEffectMode(GetIntegerAttribute(childElement, TUTORIAL_STATIC));
					string isAutoStart = childElement.getStringAttribute(TUTORIAL_START_BEHAVIOR_AUTO);
					if(null != isAutoStart) {
						isAutoStart = isAutoStart.TrimEnd();
						isAutoStart = isAutoStart.TrimStart();
						// The case-insensitive compare means an autoStart of " TRUE " becomes true
						// after trimming. Any other value leaves the default false.
						if(string.Compare(isAutoStart, "true", true) == 0) {
							effectInfo.IsAutoStart = true;
						}
					}
					instruction.EffectsList.Add(effectInfo);
				}
				else if(TUTORIAL_MESSAGE == childElement.getName()) {
					string msg = childElement.getContents();
					msg = msg.TrimEnd();
					msg = msg.TrimStart();
					instruction.InstructionMessage = msg;
					string showMessageTillNextInstruction = childElement.getStringAttribute(TUTORIAL_MESSAGE_BEHAVIOR);
					if(null != showMessageTillNextInstruction) {
						showMessageTillNextInstruction = showMessageTillNextInstruction.TrimEnd();
						showMessageTillNextInstruction = showMessageTillNextInstruction.TrimStart();
						if(string.Compare(showMessageTillNextInstruction, "true", true) == 0) {
							instruction.ShowMessageTillInstruction = true;
						}
					}
				}
				else if(TUTORIAL_HERO_MOVE == childElement.getName()) {
					string disableHero = childElement.getContents();
					disableHero = disableHero.TrimEnd();
					disableHero = disableHero.TrimStart();
					if(string.Compare(disableHero, "true", true) == 0) {
						instruction.DisableHero = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only exactly 1 gives true, so 0, 2 and -1 all give false.
	/// </summary>
	private bool GetEffectMode(int val) {
		if(1 == val) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each child places "count" candies on one floor, taking their slots from a comma list. For
	/// example, count="3" floor="2" positions="4, 7,9" produces (2,4), (2,7) and (2,9). A count of
	/// 0 or less skips the child.
	/// </summary>
	private void GetCandyInfo(XMLElement candyInfoElement, ref TutorialInfo tutorialInfo) {
		int totalChildren   = candyInfoElement.countChildren();
		if(totalChildren > 0) {
			ArrayList individualCandyInfoElements = candyInfoElement.getChildren();
			tutorialInfo.CandyInfoList = null;
			tutorialInfo.CandyInfoList = new List<CandyInfo>();
			for(int count = 0; count < totalChildren; count++) {
				var candyElement 	= (individualCandyInfoElements[count] as XMLElement);
				int totalCandies 	= GetIntegerAttribute(candyElement, TUTORIAL_COUNT);
				if(totalCandies > 0) {
					string strCandyIndices	= candyElement.getStringAttribute(TUTORIAL_CANDY_INDICES);
					List<int> candyIndices 	= GetPositionIndices(strCandyIndices.Trim());
					for(int candyCount = 0; candyCount < totalCandies; candyCount++) {
						var candyInfo 			= new CandyInfo();
						candyInfo.Floor 		= GetIntegerAttribute(candyElement, TUTORIAL_FLOOR);
						// The count must not exceed the number of listed positions, or indexing
						// past the list throws ArgumentOutOfRangeException. Extra positions are
						// ignored.
						candyInfo.PositionIndex = candyIndices[candyCount];
						tutorialInfo.CandyInfoList.Add(candyInfo);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Split returns at least one element, so a list is returned here. An empty input yields a
	/// single empty entry, which int.Parse rejects with FormatException, while spaces around a
	/// number are accepted.
	/// </summary>
	private List<int> GetPositionIndices(string strIndices) {
		List<int> listIndices = null;
		var indices 			= strIndices.Split(new char[] {','});
		if(null != indices && indices.Length > 0) {
			listIndices = new List<int>();
			for(int count = 0; count < indices.Length; count++) {
				listIndices.Add(int.Parse(indices[count]));
			}
		}
		return listIndices;
	}

	/// <summary>
	/// The element text is parsed with int.Parse, so non-numeric content throws FormatException.
	/// </summary>
	private int GetIntegerValue(XMLElement element) {
		return int.Parse(element.getContent());
	}
	
	private int GetIntegerAttribute(XMLElement element, string strAttribute) {
		return element.getIntAttribute(strAttribute);
	}
}

/*--------------------------------------
	Entire Tutorial Information
----------------------------------------*/
public class TutorialInfo {
	private int m_instructionCount;
	private int m_tutorialIndex;
	private List<CandyInfo> m_candiesInfo;
	private List<InstructionInfo> m_instructions;
	private List<TutorialMonsterInfo> m_monsterInfo;

	/// <summary>
	/// The lists start empty, so sections missing from the XML leave empty lists rather than null.
	/// </summary>
	public TutorialInfo() {
		m_candiesInfo = new List<CandyInfo>();
		m_instructions = new List<InstructionInfo>();
		m_monsterInfo = new List<TutorialMonsterInfo>();
	}
	
	public int InstructionsCount {
		get {
			return m_instructionCount;
		}
		set {
			m_instructionCount = value;
		}
	}
	
	public int TutorialIndex {
		get {
			return m_tutorialIndex;
		}
		set {
			m_tutorialIndex = value;
		}
	}
	
	public List<CandyInfo>  CandyInfoList {
		get {
			return m_candiesInfo;
		}
		set {
			m_candiesInfo = value;
		}
	}
	
	public List<TutorialMonsterInfo> MonsterInfoList {
		get {
			return m_monsterInfo;
		}
		set {
			m_monsterInfo = value;
		}
	}
	
	public List<InstructionInfo> InstructionsList {
		get {
			return m_instructions;
		}
		set {
			m_instructions = value;
		}
	}
}


/// <summary>
/// Holds one monster placement, with its slot on a floor taken from the positionInFloor attribute,
/// its monster type and its facing direction.
/// </summary>
public class TutorialMonsterInfo {
	private int m_positionIndex;
	private MonsterType m_type;
	private MovementDirection m_direction;
	public TutorialMonsterInfo() {}

	public int PositionIndex {
		get {
			return m_positionIndex;
		}
		set {
			m_positionIndex = value;
		}
	}

	public MonsterType Type {
		get {
			return m_type;
		}
		set {
			m_type = value;
		}
	}

	public MovementDirection Direction {
		get {
			return m_direction;
		}
		set {
			m_direction = value;
		}
	}
}

/*--------------------------------------
	Candy Position in a Floor
----------------------------------------*/
public class CandyInfo {
	/// <summary>
	/// The floor and the slot within it come from the floor attribute and one entry of the
	/// positions list.
	/// </summary>
	private int m_floor;
	private int m_positionIndex;
	
	public CandyInfo()	{}
	
	public int Floor {
		get {
			return m_floor;
		}
		set {
			m_floor = value;
		}
	}
	
	public int PositionIndex {
		get {
			return m_positionIndex;
		}
		set {
			m_positionIndex = value;
		}
	}
}

/*--------------------------------------
	One instruction related effect's
	information
----------------------------------------*/
public class EffectInfo {
	/// <summary>
	/// These are the effect names accepted in a Type element's text. MONSTER_CHECK is accepted but
	/// maps to EffectType.NONE.
	/// </summary>
	private const string TAP 					   = "TAP";
	private const string GLOW 					   = "GLOW";
	private const string INDICATOR				   = "INDICATOR";
	private const string CORRECT_INDICATOR		   = "CORRECT_INDICATOR";
	private const string CORRECT_STATIC_INDICATOR  = "CORRECT_STATIC_INDICATOR";
	private const string WRONG_INDICATOR		   = "WRONG_INDICATOR";
	private const string WRONG_STATIC_INDICATOR	   = "WRONG_STATIC_INDICATOR";
	private const string MONSTER_POSITION_CHECK	   = "MONSTER_CHECK";
	private EffectType m_effect;
	private float m_angle;
	private Vector2 m_pos = Vector2.zero;
	bool m_isStatic;
	bool m_isAutoStart;
	
	public EffectInfo() {}
	
	/// <summary>
	/// Names are matched exactly. An unrecognised name leaves m_effect unchanged, which on a new
	/// EffectInfo is the enum's default value.
	/// </summary>
	public void SetEffect(string effectName) {
		if(TAP == effectName) {
			m_effect = EffectType.TOUCH_INDICATOR;
		}
		else if(GLOW == effectName) {
			m_effect = EffectType.CANDY_COLLECTED;
		}
		else if(INDICATOR == effectName) {
			m_effect = EffectType.ARROW_INDICATOR;
		}
		else if(CORRECT_INDICATOR == effectName) {
			m_effect = EffectType.CORRECT_INDICATOR;
		}
		else if(CORRECT_STATIC_INDICATOR == effectName) {
			m_effect = EffectType.CORRECT_STATIC_INDICATOR;
		}
		else if(WRONG_INDICATOR == effectName) {
			m_effect = EffectType.WRONG_INDICATOR;
		}
		else if(WRONG_STATIC_INDICATOR == effectName) {
			m_effect = EffectType.WRONG_STATIC_INDICATOR;	
		}
		else if(MONSTER_POSITION_CHECK == effectName) {
			m_effect = EffectType.NONE;
		}
	}

	
	public float Angle {
		get {
			return m_angle;
		}
		set {
			m_angle = value;
		}
	}
	
	
	public EffectType EffectType {
		get {
			return m_effect;
		}
		set {
			m_effect = value;
		}
	}
	
	public Vector2 EffectPosition  {
		get {
			return m_pos;
		}
		set {
			m_pos = value;
		}
	}
	
	public bool IsStatic {
		get {
			return m_isStatic;
		}
		set {
			m_isStatic = value;
		}
	}
	
	public bool IsAutoStart {
		get {
			return m_isAutoStart;
		}
		set {
			m_isAutoStart = value;
		}
	}
}


/*----------------------------------------------
	One Single Instruction - Message and Effects
 ------------------------------------------------*/
public class InstructionInfo {
	private List<EffectInfo> m_effectList;
	/// <summary>
	/// The message defaults to empty, so an instruction without a Text child has "" rather than
	/// null.
	/// </summary>
	private string m_message = string.Empty;
	private bool m_canDisableHero;
	/// <summary>
	/// This is set only when the Text element's showUntilNextInstruction attribute reads "true",
	/// ignoring case and surrounding spaces.
	/// </summary>
	private bool m_showMessageTillInstruction;
	public InstructionInfo() {
		m_effectList = new List<EffectInfo>();
	}
	
	public string InstructionMessage {
		get {
			return m_message;
		}
		set {
			m_message = value;
		}
	}
	
	public List<EffectInfo> EffectsList {
		get {
			return m_effectList;
		}
		set {
			m_effectList = value;
		}
	}
	
	public bool DisableHero {
		get {
			return m_canDisableHero;
		}
		set {
			m_canDisableHero = value;
		}
	}
	
	public bool ShowMessageTillInstruction {
		get {
			return m_showMessageTillInstruction;
		}
		set {
			m_showMessageTillInstruction = value;
		}
	}
}
