/*
 * Builds and maintains one textured four-vertex quad mesh for a 2D sprite. Load must run first: it
 * adds the mesh components, sets the material, allocates the vertex, UV and colour arrays and
 * fixes the triangle indices. The setters edit these local arrays and raise dirty flags.
 * UpdateSprite, called from LateUpdate, copies only the flagged arrays into the mesh, except on
 * the first pass after Load, which rebuilds the whole mesh. Position, rotation and layer go
 * through the transform, while size and offset are baked into the vertex positions.
 */
using UnityEngine;

public class gtSprite : MonoBehaviour {
	public enum WINDING_ORDER {
		CCW = 0,
		CW
	};
	/// <summary>
	/// Fixed at CW and never reassigned, so Load takes the clockwise index branch.
	/// </summary>
	private WINDING_ORDER winding = WINDING_ORDER.CW;
	
	public float atlasWidth;
	public float atlasHeight;
	
	protected float m_width;
	protected float m_height;
	protected Vector2 m_lowerLeftUV;
	protected Vector2 m_UVDimensions;
	protected Vector3 m_offset = Vector3.zero;
	
	private Transform clientTransform;
	
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	protected Mesh mesh;
	
	public Vector3[] vertices;
	public Vector2[] UVs;
	public Color[] colors;
	public int[] triIndices;
	
	public Color color;
	
	protected bool vertsChanged;
	protected bool uvsChanged;
	protected bool colorsChanged;
	protected bool vertCountChanged;
	
	protected bool m_hidden;
	
	public void Load(Material mat) {
		
		clientTransform = transform;
		
		gameObject.AddComponent("MeshFilter");
		gameObject.AddComponent("MeshRenderer");
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		meshRenderer.renderer.material = mat;
		
		// The mesh instance is cached here, so UpdateSprite writes straight into it.
		mesh = meshFilter.mesh;
		
		m_width = 0;
		m_height = 0;
		color = Color.white;
		
		vertices = new Vector3[4];
		UVs = new Vector2[4];
		colors = new Color[4];
		triIndices = new int[6];
		
		if (winding == WINDING_ORDER.CCW) {
			triIndices[0] = 0;
			triIndices[1] = 1;
			triIndices[2] = 3;
			
			triIndices[3] = 3;
			triIndices[4] = 1;
			triIndices[5] = 2;
		}
		else { // clockwise
			// Both triangles share the diagonal from vertex 1 (bottom-left) to vertex 3
			// (top-right).
			triIndices[0] = 0;
			triIndices[1] = 3;
			triIndices[2] = 1;
			
			triIndices[3] = 3;
			triIndices[4] = 2;
			triIndices[5] = 1;
		}
		
		colors[0] = colors[1] = colors[2] = colors[3] = color;
		
		// At this point the UV rectangle and the vertices are still zero unless they were set
		// earlier, so the quad stays degenerate until a size and a UV rectangle are given.
		UpdateUV();
		
		// vertCountChanged makes the next UpdateSprite do a full mesh rebuild.
		vertsChanged = colorsChanged = vertCountChanged = true;
	}
	
	/// <summary>
	/// Shrinks the UV rectangle on every side, and repeated calls accumulate. For example, a border
	/// of 0.01 turns (0,0) with size 0.25 into (0.01,0.01) with size 0.23.
	/// </summary>
	public void Crop(Vector2 border) {
		m_lowerLeftUV.x += border.x;
		m_lowerLeftUV.y += border.y;
		m_UVDimensions.x -= 2f * border.x;
		m_UVDimensions.y -= 2f * border.y;
		UpdateUV();
	}
	
	/// <summary>
	/// The UV order matches SetVertices: top-left, bottom-left, bottom-right, top-right.
	/// </summary>
	public void UpdateUV() {
		UVs[0] = m_lowerLeftUV + Vector2.up * m_UVDimensions.y;
		UVs[1] = m_lowerLeftUV;
		UVs[2] = m_lowerLeftUV + Vector2.right * m_UVDimensions.x;
		UVs[3] = m_lowerLeftUV + m_UVDimensions;
		
		uvsChanged = true;
	}
	
	/// <summary>
	/// The stored size is the base that SetScale multiplies and that Contains tests against.
	/// </summary>
	public void SetSizeXY(float width, float height) {
		m_width = width;
		m_height = height;
		SetVertices(m_width, m_height);
		
		vertsChanged = true;
	}
	
	public void SetColor(Color c) {
		colors[0] = colors[1] = colors[2] = colors[3] = c;
		colorsChanged = true;
	}
	
	public void SetAlpha(float alpha) {
		// Changes alpha only and keeps the existing RGB of each vertex.
		colors[0].a = colors[1].a = colors[2].a = colors[3].a = alpha;
		colorsChanged = true;
	}
	
	/// <summary>
	/// Centres the quad on m_offset: w=128 and h=64 put the corners at ±64, ±32. Changing the
	/// offset property moves nothing until this runs again.
	/// </summary>
	public void SetVertices(float w, float h) {
		vertices[0] = m_offset + new Vector3(-w*0.5f, h*0.5f,0);
		vertices[1] = m_offset + new Vector3(-w*0.5f, -h*0.5f,0);
		vertices[2] = m_offset + new Vector3(w*0.5f, -h*0.5f,0);
		vertices[3] = m_offset + new Vector3(w*0.5f, h*0.5f,0);
	}
	
	public void SetLayer(int layer) {
		// Maps the layer to depth: layer 3 gives z = -0.3, so higher layers get more negative z.
		clientTransform.position = new Vector3( clientTransform.position.x, clientTransform.position.y, -layer * 0.1f);
	}
	
	public void SetLayer(float layer) {
		clientTransform.position = new Vector3( clientTransform.position.x, clientTransform.position.y, -layer * 0.1f);
	}
	
	public void SetPos(float px, float py) {
		clientTransform.position = new Vector3(px, py, clientTransform.position.z );
	}
	
	public Vector2 GetPos() {
		return (Vector2)clientTransform.position;
	}
	
	public void SetPos(Vector2 p) {
		clientTransform.position = new Vector3(p.x, p.y, clientTransform.position.z );
	}
	
	// angle is in degrees
	public void SetTR(float px, float py, float angle) {
		clientTransform.position = new Vector3(px, py, clientTransform.position.z );
		clientTransform.rotation = Quaternion.Euler(0,0,angle);
	}
	
	public void SetRotation(float angle) {
		clientTransform.rotation = Quaternion.Euler(0,0,angle);
	}
	
	public void SetScale(float sx, float sy) {
		// Scales from the stored m_width and m_height without changing them, so repeated calls do
		// not compound. SetTRS scales the transform instead.
		SetVertices(m_width * sx, m_height * sy);

		vertsChanged = true;
	}
	
	public void SetScale(float s) {
		SetVertices(m_width * s, m_height * s);

		vertsChanged = true;
	}
	
	public void SetTRS(float px, float py, float angle, float sx, float sy) {
		clientTransform.position = new Vector3(px, py, clientTransform.position.z );
		clientTransform.rotation = Quaternion.Euler(0,0,angle);
		clientTransform.localScale = new Vector3(sx, sy, 1f);
	}
	
	public void SetTRS(Vector2 p, float angle, float sx, float sy) {
		clientTransform.position = new Vector3(p.x, p.y, clientTransform.position.z );
		clientTransform.rotation = Quaternion.Euler(0,0,angle);
		clientTransform.localScale = new Vector3(sx, sy, 1f);
	}
	
	
	public virtual void LateUpdate() {
		UpdateSprite();
	}
	
	/// <summary>
	/// Bounds are recalculated only in the full-rebuild branch. Each branch clears the flags it
	/// handles, so unchanged arrays are not re-uploaded.
	/// </summary>
	protected void UpdateSprite() {
		if (vertCountChanged)
		{
			vertCountChanged = false;
			colorsChanged = uvsChanged = vertsChanged = false;
			
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.uv = UVs;
			mesh.colors = colors;
			mesh.triangles = triIndices;
			
			mesh.RecalculateBounds();
		}
		else
		{
			if (vertsChanged)
			{ 
				vertsChanged = false;
				mesh.vertices = vertices;
			}
			if (colorsChanged)
			{
				colorsChanged = false;
				mesh.colors = colors;
			}
			if (uvsChanged)
			{
				uvsChanged = false;
				mesh.uv = UVs;
			}
		}
	}
	
	public Vector2	lowerLeftUV {
		get { return m_lowerLeftUV; }
		set { m_lowerLeftUV = value; }
	}
	
	public Vector2	uvDimensions {
		get { return m_UVDimensions; }
		set { m_UVDimensions = value; }
	}
	
	public Vector3	offset {
		get { return m_offset; }
		set {  m_offset = value; }
	}
	
	public float	width {
		get { return m_width; }
	}
	
	public float	height {
		get { return m_height; }
	}

	/// <summary>
	/// Changes the object's active state only when the value actually changes. This flag is
	/// independent of gtAnimatedSprite's animHidden.
	/// </summary>
	public bool hidden {
		get { return m_hidden; }
		set {
			if (m_hidden != value)
			{
				m_hidden = value;
				gameObject.active = !m_hidden;
			}
		}
	}
	
	// is the point in world coords contained your bounding rectangle?
	public bool Contains(ref Vector2 position) {
		// Tests against the transform position and the stored size only, ignoring rotation, offset
		// and any scaling. A 4×2 sprite at (10,10) accepts x in 8..12 and y in 9..11.
		float left = clientTransform.position.x - m_width * 0.5f;
		float bottom = clientTransform.position.y - m_height * 0.5f;
		float right = left + m_width;
		float top = bottom + m_height;
		
		if (position.x >= left && position.x <= right && position.y >= bottom && position.y <= top) {
			return true;
		}
		return false;
	}
	
	public void SetVerticesChanged()
	{
		vertsChanged = true;
	}
	
	/// <summary>
	/// Both mirror modes overwrite the whole rotation, including any angle set through SetRotation
	/// or SetTR, and unmirroring resets it too.
	/// </summary>
	public void Mirror(bool vertical, bool bMirror) {
		if (bMirror) {
			if (vertical) {
				gameObject.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
				return;
			}
			else {
				gameObject.transform.right = new Vector3(-1f, 0f, 0f);
				return;
			}
		}
		if (vertical) {
			gameObject.transform.rotation = Quaternion.identity;
		}
		else { 
			gameObject.transform.right = new Vector3(1f, 0f, 0f);
		}
	}
}
