using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class has the functionality to parse a level xml file
/// It can also convert the level data into an xml element
/// It does not take into consideration the UI matter
/// </summary>
public class LevelParser
{
    #region Local Data Members

    //XML Tags
    private const string LEVEL_ROOT                 = "LEVEL";
    private const string LEVEL_CURRENT              = "CurrentLevel";
    private const string LEVEL_ORIENTATION          = "Orientation";
    private const string LEVEL_FLOORS               = "Floors";
    private const string LEVEL_FLOOR                = "Floor";
    private const string LEVEL_FLOOR_BG_INDEX       = "BgIndex";
    private const string LEVEL_DOORS                = "Doors";
    private const string LEVEL_DOOR_COLOR           = "DoorColor";
    private const string LEVEL_COUNT                = "Count";
    private const string LEVEL_DOOR_POSITIONS       = "Positions";
    private const string LEVEL_MONSTERS             = "Monsters";
    private const string LEVEL_MONSTER              = "Monster";
    private const string LEVEL_CHARACTER            = "PlayableCharacter";
    private const string LEVEL_HIDING_SPOT_COUNT    = "HidingSpots";
    private const string LEVEL_CANDIES_TO_COLLECT   = "CandiesToCollect";
    private const string LEVEL_NIGHT_MODE           = "NightMode";
    private const string LEVEL_RATING               = "Rating";        

    //Object to parse level xml
    private XMLElement m_xmlInfo = null;        

    //Member variable to store the level progress
    public float m_fProgress = 0.0f;  

    #endregion

    #region Member Functions

    #region XML Parsing
  
    /// <summary>
    /// Function to parse the level xml file
    /// Returns true on successful parsing
    /// </summary>
    /// <returns></returns>
    public bool LoadLevelXML(string strFullFilePath, ref LevelInfo levelInfo)
    {
        bool bReturn = false;
        
        // Resources.Load takes a path relative to a Resources folder, with no file extension. It
        // returns null when nothing matches, which is why the null check comes before any use of
        // levelAsset.
        TextAsset levelAsset = (TextAsset)Resources.Load(strFullFilePath, typeof(TextAsset));
        if(null == levelAsset)
        {
            Debug.LogError("LevelParser :: ERROR :: The file: " + strFullFilePath + " is not Found");
        }                
        else if(levelAsset.text.Length>0)
        {
            // A new XMLElement is built on every load, so fields from an earlier level never leak
            // into this parse. ParseLevelInfo reads m_xmlInfo, so this has to be assigned before
            // that call.
            m_xmlInfo = new XMLElement();
            m_xmlInfo.parseString(levelAsset.text);
            bReturn = ParseLevelInfo(ref levelInfo);
        }
        else
        {
            Debug.LogError("LevelParser :: ERROR :: The file: " + strFullFilePath + " is EMPTY");
        }
       
        return bReturn;
    }

    /// <summary>
    /// Function to add child to parent
    /// </summary>
    XMLElement AddChildToParent(ref XMLElement parent, string strKey, string strValue)
    {
        XMLElement child = CreateChild(strKey, strValue);
        parent.addChild(child);
        return child;
    }

    /// <summary>
    /// Function to creat xml child element
    /// </summary>
    XMLElement CreateChild(string strKey, string strValue)
    {
        XMLElement child = new XMLElement();
        child.setName(strKey);
        child.setContent(strValue);
        return child;
    }

    /// <summary>
    /// Function to convert the level data into a level xml element
    /// </summary>
    XMLElement SaveLevelData(LevelInfo levelInfo)
    {
        // This writes the same tag names that ParseLevelInfo reads, so the output can be parsed
        // back. Values are written with enum ToString, which the Get*Enum lookups match.
        XMLElement xmlInfo = new XMLElement();
        xmlInfo.setName(LEVEL_ROOT);

        //Set the current level
        AddChildToParent(ref xmlInfo, LEVEL_CURRENT, string.Empty + levelInfo.currentLevel);

        //Set the orientation for the level
        AddChildToParent(ref xmlInfo, LEVEL_ORIENTATION, string.Empty + levelInfo.levelOrientation);

        //Set the number of candies to be collected to complete the level
        AddChildToParent(ref xmlInfo, LEVEL_CANDIES_TO_COLLECT, string.Empty + levelInfo.candiesToCollect);

        //Set the level rating
        AddChildToParent(ref xmlInfo, LEVEL_RATING, string.Empty + levelInfo.levelRating);

        //Set the night mode
        AddChildToParent(ref xmlInfo, LEVEL_NIGHT_MODE, string.Empty + levelInfo.nightMode);

        //Set the floor level info
        XMLElement floorsNode = AddChildToParent(ref xmlInfo, LEVEL_FLOORS, string.Empty);
            
        //Set the floor count
        floorsNode.setAttribute(LEVEL_COUNT, levelInfo.floorsInLevel);

        //Go through each floor
        for(int floorNum=0; floorNum<levelInfo.floorsInLevel; floorNum++)
        {
             //Set the floor node
            XMLElement floorNode = AddChildToParent(ref floorsNode, LEVEL_FLOOR, string.Empty);

            //Set the background index for each floor
            AddChildToParent(ref floorNode, LEVEL_FLOOR_BG_INDEX, string.Empty + levelInfo.floorInfoList[floorNum].floorBgIndex);

            //Get the doors' info
            //Set the doors' count
            XMLElement doorsNode = AddChildToParent(ref floorNode, LEVEL_DOORS, string.Empty);
            // floorInfoList must hold at least floorsInLevel entries, or indexing throws.
            int doorsInFloor = levelInfo.floorInfoList[floorNum].doorsInFloor;
            string strDoorPositions = levelInfo.floorInfoList[floorNum].doorPositionsInFloor;
            doorsNode.setAttribute(LEVEL_COUNT, doorsInFloor);
            doorsNode.setAttribute(LEVEL_DOOR_POSITIONS, strDoorPositions);                   

            //Set the door colors for each door
            List<DoorColor> doorColors = levelInfo.floorInfoList[floorNum].doorColorList;
            // doorColorList needs at least doorsInFloor entries. A list parsed short of that count
            // throws here.
            for(int door=0; door<doorsInFloor; door++)
            {
                AddChildToParent(ref doorsNode, LEVEL_DOOR_COLOR, string.Empty + doorColors[door]);
            }

            //Get the monsters' info
            //Set the monsters count
            XMLElement monsterNode = AddChildToParent(ref floorNode, LEVEL_MONSTERS, string.Empty);
            int monsterCount = levelInfo.floorInfoList[floorNum].monsterInfo.monsterCount;
            monsterNode.setAttribute(LEVEL_COUNT, monsterCount);
            List<MonsterType> monsterList = levelInfo.floorInfoList[floorNum].monsterInfo.monsterList;
            // monsterList must hold at least monsterCount entries. Parsed data whose Count
            // attribute exceeds the Monster children throws here.
            for(int monster=0; monster<monsterCount; monster++)
            {
                AddChildToParent(ref monsterNode, LEVEL_MONSTER, string.Empty + monsterList[monster]);
            }

            //Set the character 
            string strCharacter = "NONE"; 
            if(levelInfo.floorInfoList[floorNum].characterInfo.characterPresent)
            {
                strCharacter = string.Empty + levelInfo.floorInfoList[floorNum].characterInfo.character;
            }
            AddChildToParent(ref floorNode, LEVEL_CHARACTER, strCharacter); 
                       
            //Set the hiding spots count  
            AddChildToParent(ref floorNode, LEVEL_HIDING_SPOT_COUNT, string.Empty + levelInfo.floorInfoList[floorNum].hidingSpotsInFloor);                                 
            
        }

        return xmlInfo;   
    }

    /// <summary>
    /// Function to parse the xml level info
    /// </summary>
    bool ParseLevelInfo(ref LevelInfo levelInfo)
    {
        bool bResult = false;

        //The root node of the xml object should be the same as what we are trying to parse
        if(LEVEL_ROOT == m_xmlInfo.getName())
        {
            //Get the root node
            XMLElement currentNode = m_xmlInfo;

            //Get the children
            int childCount = currentNode.countChildren();
            // A root with no children returns false, and levelInfo and m_fProgress stay untouched.
            if(0 < childCount)
            {
                // m_fProgress moves 20 to 80 across the parse. It is never reset here, so a failed
                // load leaves whatever value an earlier load set.
                m_fProgress = 20.0f;

                ArrayList child = currentNode.getChildren();
                for(int i=0; i<childCount; i++)
                {
                    //Get the child node
                    XMLElement childNode = (XMLElement)child[i];     

                    // Children are matched by name in any order. Unknown tags are skipped, and a
                    // repeated tag overwrites the earlier value.
                    if(LEVEL_CURRENT == childNode.getName())
                    {
                        // int.Parse throws on empty, non-numeric or out-of-range content, and the
                        // exception escapes LoadLevelXML uncaught.
                        levelInfo.currentLevel = GetIntegerValue(childNode);
                    }
                    else if(LEVEL_ORIENTATION == childNode.getName())
                    {
                        levelInfo.levelOrientation = GetOrientation(childNode);
                    }     
                    else if(LEVEL_CANDIES_TO_COLLECT == childNode.getName())
                    {
                        levelInfo.candiesToCollect = GetIntegerValue(childNode);
                    }
                    else if(LEVEL_RATING == childNode.getName())
                    {
                        // The rating is kept as raw text, with no parsing or validation.
                        levelInfo.levelRating = childNode.getContent();
                    }    
                    else if(LEVEL_NIGHT_MODE == childNode.getName())
                    {
                        string strMode = childNode.getContent();
                        strMode = strMode.ToLower();
                        // Only "true" in any letter case turns night mode on. Any other content,
                        // including "1" or "yes", gives false.
                        levelInfo.nightMode = ("true" == strMode);
                    } 
                    else if(LEVEL_FLOORS == childNode.getName())
                    {
                        //Get the number of floors in the level
                        levelInfo.floorsInLevel = GetIntegerAttribute(childNode, LEVEL_COUNT);

                        // With a count of zero or less, floorInfoList keeps its previous contents,
                        // while floorsInLevel now reads zero or less.
                        if(0 < levelInfo.floorsInLevel)
                        {
                            //Go through each floor
                            ArrayList floorNode = childNode.getChildren();
                            
                            //Allocate a floor info structure for each floor
                            levelInfo.floorInfoList = null;
                            // A fresh list replaces any earlier one, so floors from a previous
                            // level are not appended to.
                            levelInfo.floorInfoList = new List<FloorInfo>();

                            // The loop runs on the Count attribute, not on the real number of
                            // children. If Count is larger than the number of Floor elements,
                            // indexing floorNode throws. Children are used by position and are not
                            // checked to be Floor elements.
                            for(int iFloor=0; iFloor < levelInfo.floorsInLevel; iFloor++)
                            {
                                XMLElement floorChild = (XMLElement)floorNode[iFloor];                            

                                //Get the floor info for this floor index
                                GetFloorInfo(floorChild, ref levelInfo.floorInfoList);
                            }
                        }
                    }
                }

                m_fProgress = 80.0f;

                //We successfully parsed the level info
                bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Function to get the value for an integer
    /// </summary>
    int GetIntegerValue(XMLElement element)
    {
        //Convert the value string into int
        return int.Parse(element.getContent());
    }

    /// <summary>
    /// Function to get integer type XML attribute
    /// </summary>
    int GetIntegerAttribute(XMLElement element, string strAttribute)
    {
        //Get the value of the attribute
        return element.getIntAttribute(strAttribute);       
    }

    /// <summary>
    /// Function to get string type XML attribute
    /// </summary>
    string GetStringAttribute(XMLElement element, string strAttribute)
    {
        //Get the value of the attribute
        string strAttributeValue = element.getStringAttribute(strAttribute);      

        // A missing attribute becomes an empty string, so callers never get null for door
        // positions.
        if(null == strAttributeValue)
        {
            strAttributeValue = string.Empty;
        }

        return strAttributeValue;
    }

    /// <summary>
    /// Function to get the orientation of the level
    /// </summary>
    LevelOrientation GetOrientation(XMLElement element)
    {
        LevelOrientation eOrientation = LevelOrientation.HORIZONTAL;

        string strOrientation = element.getContent();
        // Any text other than the exact HORIZONTAL enum name, including lowercase or an empty
        // string, becomes VERTICAL.
        eOrientation = ((LevelOrientation.HORIZONTAL.ToString() == strOrientation) ? LevelOrientation.HORIZONTAL : LevelOrientation.VERTICAL);

        return eOrientation;
    }

    /// <summary>
    /// Function to get the floor background, monster, character and door info for this level
    /// </summary>
    void GetFloorInfo(XMLElement element, ref List<FloorInfo> floorInfoList)
    {
        // Each call adds exactly one FloorInfo, so list index i matches the i-th Floor child.
        // Sub-objects stay empty (nothing present) when their tag is absent.
        FloorInfo floorInfo = new FloorInfo();

        int childCount = element.countChildren();
        ArrayList child = element.getChildren();

        for(int i=0; i<childCount; i++)
        {
            //Get the child node
            XMLElement childNode = (XMLElement)child[i];
            if(LEVEL_FLOOR_BG_INDEX == childNode.getName())
            {
                floorInfo.floorBgIndex = GetIntegerValue(childNode);
            }
            else if(LEVEL_DOORS == childNode.getName())
            {   
                //Number of doors in this floor
                floorInfo.doorsInFloor = GetIntegerAttribute(childNode, LEVEL_COUNT);

                //Get the position of the doors in the floor
                floorInfo.doorPositionsInFloor = GetStringAttribute(childNode, LEVEL_DOOR_POSITIONS);
                
                //Get the door color
                floorInfo.doorColorList = new List<DoorColor>();
                ArrayList doorChild = childNode.getChildren();
                
                // The loop is bounded by the Count attribute, not the number of children. A Count
                // above the child total makes doorChild[iDoor] throw. A non-DoorColor child at a
                // counted position is skipped, so doorColorList can end up shorter than
                // doorsInFloor.
                for(int iDoor=0; iDoor<floorInfo.doorsInFloor; iDoor++)
                {
                    XMLElement doorChildNode = (XMLElement)doorChild[iDoor];
                    if(LEVEL_DOOR_COLOR == doorChildNode.getName())
                    {
                        string strDoorColor = doorChildNode.getContent();
                        // Unknown colour names are stored as COLOR_NONE rather than rejected.
                        floorInfo.doorColorList.Add(GetColorEnum(strDoorColor));
                    }
                }                
            }
            else if(LEVEL_MONSTERS == childNode.getName())
            {
                //Check if the monsterinfo object is null
                if(null == floorInfo.monsterInfo)
                {
                    floorInfo.monsterInfo = new MonsterInfo();
                }

                GetMonsterInfo(childNode, ref floorInfo.monsterInfo);
            }
            else if(LEVEL_CHARACTER == childNode.getName())
            {
                //Check if the characterInfo object is null
                if(null == floorInfo.characterInfo)
                {
                    floorInfo.characterInfo = new CharacterInfo();
                }

                string strCharacter = childNode.getContent();
                floorInfo.characterInfo.character = GetCharacterTypeEnum(strCharacter);
				// Only NONE, HARRY and LARRY are handled. Since GetCharacterTypeEnum only returns
				// those three, every branch sets characterCount and characterPresent.
				if(floorInfo.characterInfo.character == HeroType.NONE)
                {
                    floorInfo.characterInfo.characterCount = 0;
                    floorInfo.characterInfo.characterPresent = false;
                }
                else if((HeroType.HARRY == floorInfo.characterInfo.character) || (HeroType.LARRY == floorInfo.characterInfo.character))
                {
                    floorInfo.characterInfo.characterCount = 1;
                    floorInfo.characterInfo.characterPresent = true;
                }
            }             
            else if(LEVEL_HIDING_SPOT_COUNT == childNode.getName())
            {
                floorInfo.hidingSpotsInFloor = GetIntegerValue(childNode);
            } 
        }

        //Add the floor info into the floorinfo list
        floorInfoList.Add(floorInfo);
    }

    /// <summary>
    /// Get the monster info for this floor
    /// </summary>
    void GetMonsterInfo(XMLElement element, ref MonsterInfo monsterinfo)
    {
        // monsterCount comes from the attribute, while monsterList is filled from the actual
        // children. The two can differ, and SaveLevelData indexes monsterList by monsterCount.
        monsterinfo.monsterCount = GetIntegerAttribute(element, LEVEL_COUNT);

        monsterinfo.monsterList = new List<MonsterType>();

        int monsterCount = element.countChildren();
        ArrayList monsterChild = element.getChildren();
        
        for(int iMonster=0; iMonster<monsterCount; iMonster++)
        {
            XMLElement monsterChildNode = (XMLElement)monsterChild[iMonster];
            if(LEVEL_MONSTER == monsterChildNode.getName())
            {
                string strMonster = monsterChildNode.getContent();
                // Unrecognised names are still added as MonsterType.NONE, so they count toward
                // monsterPresent.
                monsterinfo.monsterList.Add(GetMonsterTypeEnum(strMonster));
            }
        }


         // monsterPresent is only ever set to true here, never cleared. It stays at the
         // MonsterInfo default when the list is empty.
         if(monsterinfo.monsterList.Count > 0)
            {
                monsterinfo.monsterPresent = true;
            }
      
    }

    /// <summary>
    /// Function to check and return the door color type
    /// </summary>
    DoorColor GetColorEnum(string strDoorColor)
    {
        // Names are compared case-sensitively against the enum's ToString. For example "COLOR_RED"
        // matches, but "red" gives COLOR_NONE.
        DoorColor eDoorColor = DoorColor.COLOR_NONE;
        
        if(DoorColor.COLOR_BLUE.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_BLUE;
        }
        else if(DoorColor.COLOR_CYAN.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_CYAN;
        }
        else if(DoorColor.COLOR_GREEN.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_GREEN;
        }
        else if(DoorColor.COLOR_PINK.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_PINK;
        }        
        else if(DoorColor.COLOR_PURPLE.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_PURPLE;
        }
        else if(DoorColor.COLOR_RED.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_RED;
        }
        else if(DoorColor.COLOR_WHITE.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_WHITE;
        }
        else if(DoorColor.COLOR_YELLOW.ToString() == strDoorColor)
        {
            eDoorColor = DoorColor.COLOR_YELLOW;
        }

        return eDoorColor;
    }
   
    /// <summary>
    /// Function to check and return the monster type
    /// </summary>
    MonsterType GetMonsterTypeEnum(string strMonster)
    {
        // Names must match the enum identifiers exactly. Anything else gives NONE.
        MonsterType eMonsterType = MonsterType.NONE;

        if(MonsterType.GRIM_REAPER.ToString() == strMonster)
        {
            eMonsterType = MonsterType.GRIM_REAPER;
        }
        else if(MonsterType.MUMMY.ToString() == strMonster)
        {
            eMonsterType = MonsterType.MUMMY;
        }
        else if(MonsterType.SCARECROW.ToString() == strMonster)
        {
            eMonsterType = MonsterType.SCARECROW;
        }        
        else if(MonsterType.VAMPIRE.ToString() == strMonster)
        {
            eMonsterType = MonsterType.VAMPIRE;
        }
        else if(MonsterType.GHOST.ToString() == strMonster)
        {
            eMonsterType = MonsterType.GHOST;
        }
        else if(MonsterType.FRANKENSTEIN.ToString() == strMonster)
        {
            eMonsterType = MonsterType.FRANKENSTEIN;
        }
        else if(MonsterType.JACK_O_LANTERN.ToString() == strMonster)
        {
            eMonsterType = MonsterType.JACK_O_LANTERN;
        }
       else if(MonsterType.WEREWOLF.ToString() == strMonster)
        {
            eMonsterType = MonsterType.WEREWOLF;
        }
        else if(MonsterType.WITCH.ToString() == strMonster)
        {
            eMonsterType = MonsterType.WITCH;
        }        
        else if(MonsterType.ZOMBIE.ToString() == strMonster)
        {
            eMonsterType = MonsterType.ZOMBIE;
        }

        return eMonsterType;
    }
    
    
    /// <summary>
    /// Function to check and return the character type
    /// </summary>
    HeroType GetCharacterTypeEnum(string strCharacter)
    {
		// Any text other than HARRY or LARRY, including the "NONE" written by SaveLevelData, maps
		// to NONE.
		HeroType eCharacterType = HeroType.NONE;

        if(HeroType.HARRY.ToString() == strCharacter)
        {
            eCharacterType = HeroType.HARRY;
        }
        else if(HeroType.LARRY.ToString() == strCharacter)
        {
            eCharacterType = HeroType.LARRY;
        }

        return eCharacterType;
    }
    
    #endregion

    #endregion
}
