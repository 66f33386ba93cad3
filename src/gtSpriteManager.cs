using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gtSpriteManager : MonoBehaviour
{
    public GameObject spritePrefab;
    public GameObject animatedSpritePrefab;
    public GameObject tileableSpritePrefab;
    GameObject spritesParent;

    public List<Material> materials = new List<Material>();
    public List<Hashtable> AtlasHashTables = new List<Hashtable>();

    public bool isSparrow = true;

    private static gtSpriteManager _instance = null;

    void OnLevelWasLoaded(int level)
    {
        if(spritesParent != null)
        {
            Destroy(spritesParent);
        }
        spritesParent = new GameObject("SpriteContainer");
    }

    void Awake()
    {     
        if(_instance == null)
        {
            _instance = this;

            if(spritesParent == null)
            {
                spritesParent = new GameObject("SpriteContainer");
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            return;
        }

        LoadResources();
        
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;
    }

    string GetDeviceFolderToUse()
    {
        string deviceFolder = "Spritesheets/";

#if (UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY) && !UNITY_EDITOR
		deviceFolder = string.Empty;
#endif
        return deviceFolder;
    }

    void LoadResources()
    {
        for(int i = 0; i < (int)SpriteSheet.NUM_SHEETS; ++i)
        {
            Material m = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
            m.name = GameSpritesheets.GetSheetName((SpriteSheet)i);
            m.mainTexture = null;
            materials.Add(m);
            
            Load(i);
        }
    }

    void Load(int atlasIndex)
    {
        string filename = GetDeviceFolderToUse() + GameSpritesheets.GetSheetName((SpriteSheet)atlasIndex);
        TextAsset xmlFile = Resources.Load("info_" + filename, typeof (TextAsset)) as TextAsset;
        string xmlText = xmlFile.text;
        if (isSparrow)
        {
            SparrowToHashtable sparrowXML = new SparrowToHashtable();
            AtlasHashTables.Add(sparrowXML.convertSparrowXMLToHashtable(xmlText))
;        }
        else
        {
            PlistToHashtable spriteSheetXML = new PlistToHashtable();
            Hashtable plist = spriteSheetXML.convertPropertyListXMLToHashtable(xmlText);
            AtlasHashTables.Add((Hashtable)plist["frames"]);
        }
    }

    public static Material GetMaterial(int sheetIndex)
    {
        return (_instance.materials[sheetIndex]);
    }

    public static gtSprite AddSprite(int sheetIndex, string spriteName, int layer)
    {
        return AddSprite(sheetIndex, spriteName, layer, -1.0f);
    }

    public static gtSprite AddSprite(SpriteSheet sheet, string spriteName, int layer)
    {
        return AddSprite((int)sheet, spriteName, layer);
    }

    public static gtSprite AddSprite(int sheetIndex, string spriteName, int layer, float segmentWidth)
    {
        if(null == _instance)
        {
            Debug.LogError("Sprite Manager instance is null");
            Debug.Break();
        }
        return _instance._AddSprite(sheetIndex, spriteName, layer, segmentWidth);
    }

    public static gtSprite AddSprite(int sheetIndex, string spriteName, int layer, float width, float height, Vector2 lowerLeftUV, Vector2 UVDimensions, Vector2 offset)
    {
        return _instance._AddSprite(sheetIndex, spriteName, layer, width, height, lowerLeftUV, UVDimensions, offset);
    }

    public static gtSprite AddSprite(int sheetIndex, string spriteName, int layer, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight)
    {
        return _instance._AddSprite(sheetIndex, spriteName, layer,width, height, leftPixelX, bottomPixelY, pixelWidth, pixelHeight, Vector2.zero);
    }

    public static gtAnimatedSprite AddAnimatedSprite(int sheetIndex, string anim, int layer, float fps, int startingFrame, bool isLooping)
    {
        return _instance._AddAnimatedSprite(sheetIndex, anim, layer, fps, startingFrame, isLooping);
    }

    public static gtTileableSprite AddTileableSprite(string filename, int tileableWidth, int tileableHeight, int layer)
    {
        return _instance._AddTileableSprite(filename, tileableWidth, tileableHeight, layer);
    }

    gtSprite _AddSprite(int sheetIndex, string spriteName, int layer, float segmentWidth)
    {
        Hashtable spHash = (Hashtable)AtlasHashTables[sheetIndex][spriteName];

        int x = (int)spHash["x"];
        int y = (int)spHash["y"];
        int w = (segmentWidth > 0.0f) ? (int)segmentWidth : (int)spHash["width"];
        int h = (int)spHash["height"];
        int offsetX = (int)spHash["offsetX"];
        int offsetY = (int)spHash["offsetY"];
        int frameWidth = (int)spHash["frameWidth"];
        int frameHeight = (int)spHash["frameHeight"];
        Vector2 offset = Vector2.zero;
        if(offsetX != 0 || offsetY != 0)
        {
            offset.x = -(frameWidth-w)/2 - offsetX;
            offset.y = (frameHeight-h)/2 + offsetY;
        }
        return _AddSprite(sheetIndex, spriteName, layer, w, h, x, y+h, w, h, offset);
    }
    
    // SpriteManager.GetSpriteOrigin returns the origin pixel of a sprite in its sheet, adjusted by its trim offset.
    public static Vector2 GetSpriteOrigin(int sheetIndex, string spriteName)
    {
        Hashtable spHash = (Hashtable)_instance.AtlasHashTables[sheetIndex][spriteName];
        int w = (int)spHash["width"];
        int h = (int)spHash["height"];
        int offsetX = (int)spHash["offsetX"];
        int offsetY = (int)spHash["offsetY"];
        int frameWidth = (int)spHash["frameWidth"];
        int frameHeight = (int)spHash["frameHeight"];
        Vector2 offset = Vector2.zero;
        if(offsetX != 0 || offsetY != 0)
        {
            offset.x = -(frameWidth-w)/2 - offsetX;
            offset.y = (frameHeight-h)/2 + offsetY;
        }
        return  new Vector2((int)spHash["x"] + offset.x,(int)spHash["y"] + offset.y);
    }
    
    // SpriteManager.GetSpriteDimension returns the width and height of a sprite in pixels.
    public static Vector2 GetSpriteDimension(int sheetIndex, string spriteName)
    {
        Hashtable spHash = (Hashtable)_instance.AtlasHashTables[sheetIndex][spriteName];
        int w = (int)spHash["width"];
        int h = (int)spHash["height"];
        return  new Vector2(w,h);
    }

    gtSprite _AddSprite(int sheetIndex, string spriteName, int layer, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, Vector2 offset)
    {
        return _AddSprite(sheetIndex, spriteName, layer, width, height, PixelCoordToUVCoord(sheetIndex, leftPixelX, bottomPixelY), PixelSpaceToUVSpace(sheetIndex, pixelWidth, pixelHeight), offset);
    }
        
    public gtSprite _AddSprite(int sheetIndex, string spriteName, int layer, float width, float height, Vector2 lowerLeftUV, Vector2 UVDimensions, Vector2 offset)
    {
        GameObject cur = Instantiate(spritePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        cur.transform.parent = spritesParent.transform;
        cur.name = spriteName;
        gtSprite sprite = cur.GetComponent<gtSprite>();
        sprite.lowerLeftUV = lowerLeftUV;
        sprite.uvDimensions = UVDimensions;
        sprite.uvDimensions = UVDimensions;
        sprite.offset = new Vector3(offset.x,offset.y,0);
        sprite.Load(materials[sheetIndex]);
        sprite.SetSizeXY(width, height);
        sprite.SetLayer(layer);

        return sprite;
    }

    public gtAnimatedSprite _AddAnimatedSprite(int sheetIndex, string anim, int layer, float fps, int startingFrame, bool isLooping)
    {
        // crawl the images and pull all that match anim
        int count = startingFrame;
        List<gtAnimFrame> frames = new List<gtAnimFrame>();
        while(true)
        {
            string key = anim + count.ToString();
            count++;

            Hashtable spHash = (Hashtable)AtlasHashTables[sheetIndex][key];            
            if(null == spHash)
            {
                break;
            }

            int x = (int)spHash["x"];
            int y = (int)spHash["y"];
            int w = (int)spHash["width"];
            int h = (int)spHash["height"];
            int offsetX = (int)spHash["offsetX"];
            int offsetY = (int)spHash["offsetY"];
            int frameWidth = (int)spHash["frameWidth"];
            int frameHeight = (int)spHash["frameHeight"];
            Vector2 offset = Vector2.zero;
            if(offsetX != 0 || offsetY != 0)
            {
                offset.x = -(frameWidth-w)/2 - offsetX;
                offset.y = (frameHeight-h)/2 + offsetY;
            }
            Vector2 lul = PixelCoordToUVCoord(sheetIndex, x,y+h);
            Vector2 uvdim = PixelSpaceToUVSpace(sheetIndex, w,h);

            gtAnimFrame animFr = new gtAnimFrame(lul, uvdim, offset);
            frames.Add(animFr);
        }
        
        if(frames.Count <= 0)
        {
            return null;
        }
        
        GameObject cur = Instantiate(animatedSpritePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        cur.transform.parent = spritesParent.transform;
        cur.name = anim + "anim";        
        gtAnimatedSprite sprite = cur.GetComponent<gtAnimatedSprite>();
        sprite.SetAnim(frames.ToArray(),fps);
        sprite.Load(materials[sheetIndex]);
        sprite.SetLayer(layer);

        if(isLooping)
        {
            sprite.loopCycles = -1;
            sprite.PlayAnim();
        }

        return sprite;
    }

    public gtTileableSprite _AddTileableSprite(string filename, int tileableWidth, int tileableHeight, int layer)
    {
        GameObject cur = Instantiate(tileableSpritePrefab, Vector3.zero, Quaternion.identity) as GameObject;

        gtTileableSprite sprite = cur.GetComponent<gtTileableSprite>();
        
        sprite.LoadTileableImage(filename, tileableWidth, tileableHeight);
        
        int x = 0;
        int y = 0;
        int w = tileableWidth;
        int h = tileableHeight;        
        Vector2 lul = PixelCoordToUVCoord( sprite.m_tileableMaterial, x,y+h);
        Vector2 uvdim = PixelSpaceToUVSpace( sprite.m_tileableMaterial, w,h);

        sprite.lowerLeftUV = lul;
        sprite.uvDimensions = uvdim;
        sprite.Load(sprite.m_tileableMaterial);
        sprite.SetSizeXY(w, h);
        sprite.SetLayer(layer);

        return sprite;
    }

    public static Vector2 PixelSpaceToUVSpace(int sheetIndex, float x, float y)
    {
        return PixelSpaceToUVSpace(_instance.materials[sheetIndex], x, y);
    }

    public static Vector2 PixelSpaceToUVSpace(Material material, float x, float y)
    {
        Texture texture = material.GetTexture("_MainTex");
        return new Vector2(x/texture.width, y/texture.height);
    }

    
    public static Vector2 PixelCoordToUVCoord(int sheetIndex, float x, float y)
    {
        Vector2 uv = PixelSpaceToUVSpace(sheetIndex, x, y);
        uv.y = 1.0f - uv.y;
        return uv;
    }
    
    public static Vector2 PixelCoordToUVCoord(Material material, float x, float y)
    {
        Vector2 uv = PixelSpaceToUVSpace(material, x, y);
        uv.y = 1.0f - uv.y;
        return uv;
    }
    
    public static void DrawDebugRectangle(Rect r, Color c)
    {
        Debug.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x+r.width, r.y), c);
        Debug.DrawLine(new Vector3(r.x, r.y+r.height), new Vector3(r.x+r.width, r.y+r.height), c);
        Debug.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x, r.y+r.height), c);
        Debug.DrawLine(new Vector3(r.x+r.width, r.y), new Vector3(r.x+r.width, r.y+r.height), c);
    }

    public static bool IsFilePresent(int sheetIndex, string animFile)
    {
        if(_instance._IsFilePresent(sheetIndex, animFile))
        {
            return true;
        }
        return false;
    }

    bool _IsFilePresent(int sheetIndex, string animFile)
    {
        Hashtable spHash = (Hashtable)AtlasHashTables[sheetIndex][animFile];
        if(null == spHash)
        {
            return false;
        }
        
        return true;
    }

    public static void AddSpritesheet(SpriteSheet spritesheet)
    {
        _instance._AddSpritesheet(spritesheet);
    }
    
    void _AddSpritesheet(SpriteSheet spritesheet)
    {
        string name = GameSpritesheets.GetSheetName(spritesheet);
        if(Application.isWebPlayer && name.ToLower().Contains("scene"))
        {
            StartCoroutine("AddWebSpritesheet", spritesheet);
        }
        else
        {       
            string filename = GetDeviceFolderToUse() + GameSpritesheets.GetSheetName(spritesheet);                        
            Texture2D newtexture = Resources.Load(filename, typeof(Texture2D)) as Texture2D;                        
            _instance._AddSpritesheet(spritesheet, newtexture);
        }
    }
    
    IEnumerator AddWebSpritesheet(SpriteSheet sheet)
    {             
        string url = "http://sprites.example/Spritesheets/web/";
        
        url += GameSpritesheets.GetSheetName(sheet) + ".png";
        
        WWW www = new WWW(url);
        yield return www;
        
        if(www.isDone && null != www.texture)
        {
            _instance._AddSpritesheet(sheet, www.texture);
        }
    }

    public static void AddSpritesheet(SpriteSheet spritesheet, Texture texture)
    {
        _instance._AddSpritesheet(spritesheet, texture);
    }

    void _AddSpritesheet(SpriteSheet spritesheet, Texture texture)
    {       
        int index = (int)spritesheet;
        materials[index].mainTexture = texture;  
        materials[index].mainTextureScale = new Vector2(1.0f,1.0f);   
    }

    public static void ClearMaterialTexture(int index)
    {
        _instance._ClearMaterialTexture(index);
    }

    void _ClearMaterialTexture(int index)
    {
        materials[index].mainTexture = null;
    }

    public static void ClearMaterialsTexture()
    {
        _instance._ClearMaterialsTexture();
    }
    
    void _ClearMaterialsTexture()
    {
        for(int i = 0; i < materials.Count; ++i)
        {
            _instance._ClearMaterialTexture(i);
        }
    }
    
    public static void LoadSpriteSheets(SpriteSheet[] spriteSheets)
    {
        _instance._LoadSpriteSheets(spriteSheets);
    }
    
    void _LoadSpriteSheets(SpriteSheet[] spriteSheets)
    {
        for(int i = 0; i < materials.Count; ++i)
        {
            int j = 0;
            for(; j < spriteSheets.Length; ++j)
            {
                if(i == (int)spriteSheets[j])
                {
                    if(null == materials[i].mainTexture)
                    {
                        AddSpritesheet(spriteSheets[j]);
                    }
                    break;
                }
            }
            
            if(j == spriteSheets.Length)
            {
                _ClearMaterialTexture(i);
            }
        }
    }

    public static string GetSpriteName(int sheetIndex, string spriteFile)
    {
        return _instance._GetSpriteName(sheetIndex, spriteFile);
    }
    
    string _GetSpriteName(int sheetIndex, string spriteFile)
    {
        string fullSpriteName = string.Empty;
        Hashtable spHash = AtlasHashTables[sheetIndex];
        foreach(string key in spHash.Keys)
        {
            if(key.StartsWith(spriteFile))
            {
                fullSpriteName = key;
                break;
            }
        }
        return fullSpriteName;
    }

    public static bool AreAllSpritesheetsLoaded(SpriteSheet[] spritesheetUsed)
    {
        return _instance._AreAllSpritesheetsLoaded(spritesheetUsed);
    }

    bool _AreAllSpritesheetsLoaded(SpriteSheet[] spritesheetUsed)
    {
        bool loaded = true;
        for(int i = 0; i < spritesheetUsed.Length; ++i)
        {
            int index = (int)spritesheetUsed[i];
            if(null == materials[index].mainTexture)
            {
                loaded = false;
                break;
            }
        }
        return loaded;
    }
}
