/*
 * Gives a sprite its own material, with a texture loaded by file name, instead of a shared sheet
 * material.
 */
using UnityEngine;

public class gtTileableSprite : gtSprite 
{
    public Material m_tileableMaterial;
    public Texture2D m_tileableTexture;
    public Texture2D m_sourceTexture;

    // Use this for initialization
    void Start () 
    {
    
    }
    
    // Update is called once per frame
    void Update () 
    {
    }
    
    public void LoadTileableImage(string file, float tileableWidth, float tileableHeight)
    {
        name = "Tileable Sprite - " + file;

        // The file must exist, because gtSpriteManager divides by this material's texture size
        // right after this call to build the UVs.
        m_tileableMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
        if(null != m_tileableMaterial)
        {
            m_tileableMaterial.name = file + "_material";
            m_sourceTexture = Resources.Load(file) as Texture2D;
            
            if(null != m_sourceTexture)
            {
                m_sourceTexture.filterMode = FilterMode.Trilinear;
                m_sourceTexture.name = file + "_source_texture";
                m_tileableMaterial.SetTexture("_MainTex", m_sourceTexture);
            }

        }
    }
}
