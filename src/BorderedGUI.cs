/*
 * Builds a flat panel mesh from a four by four vertex grid, so the corner cells keep the border
 * size while edges and middle stretch to Wymiary, and maps the same grid onto a texture rectangle.
 * Build allocates the arrays and mesh and must run first; UpdateSize and UpdateUVs then rewrite
 * positions or texture coordinates alone. Pozycja places the mesh, shifted by the Zaczepienie
 * choice. Build runs on Awake and on every OnDrawGizmos call, so edits show in the editor.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/BorderedGUI")]
[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class BorderedGUI : MonoBehaviour {
	
	
	public Vector2 BorderWidth;
	public Vector2 BorderWidthUV;
    public Vector2 UvStart = new Vector2();
    public Vector2 UvWidth = new Vector2();
    
	
	[HideInInspector]
	public Vector2 Pozycja = new Vector2();
	public Vector2 Wymiary = new Vector2();
	

	public enum eZaczepienie
	{
		LewyGorny = 0,
		PrawyGorny = 1,
		LewyDolny = 2,
		PrawyDolny = 3,
		Center = 4,
		LewyCenter = 5
	}
	
	public eZaczepienie Zaczepienie = eZaczepienie.LewyGorny;
	
	Vector3[] 		newVertices;
	Vector3[] 		newNormals;
	int[] 			newTriangles;
	Vector2[] 		newUVs;
	Mesh			mesh;
	float 			org_pos;
	
	void Awake()
	{
		 Build();	
	}
	
	public void Build()
	{
		newVertices = new Vector3[16];
		
		newNormals = new Vector3[16];
		newUVs = new Vector2[16];
		
		// Nine cells, two triangles each, three indices per triangle.
		newTriangles = new int[6 + 6 + 6 + 6 + 6 + 6 + 6 + 6 + 6];
		
		int n = 0;
		// Each pass fills one row of three cells; a vertex index is row times four plus column, so
		// the first cell uses 0, 5, 1 and 0, 4, 5.
		for(int i=0; i!= 3; i++)
		{
			newTriangles[n++] = 0 + i * 4;
			newTriangles[n++] = 5 + i * 4;
			newTriangles[n++] = 1 + i * 4;
			
			newTriangles[n++] = 0 + i * 4;
			newTriangles[n++] = 4 + i * 4;
			newTriangles[n++] = 5 + i * 4;
			
			newTriangles[n++] = 1 + i * 4;
			newTriangles[n++] = 6 + i * 4;
			newTriangles[n++] = 2 + i * 4;
			
			newTriangles[n++] = 1 + i * 4;
			newTriangles[n++] = 5 + i * 4;
			newTriangles[n++] = 6 + i * 4;
			
			newTriangles[n++] = 2 + i * 4;
			newTriangles[n++] = 7 + i * 4;
			newTriangles[n++] = 3 + i * 4;
			
			newTriangles[n++] = 2 + i * 4;
			newTriangles[n++] = 6 + i * 4;
			newTriangles[n++] = 7 + i * 4;
		}
		
		if (!mesh) { 
            mesh = new Mesh();
			((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = mesh;
        } else {
            // Clearing drops the old triangles, so vertices are set again before SetTriangles,
            // whose indices must all point at existing vertices.
            mesh.Clear();
		}

        mesh.vertices = newVertices;
        mesh.normals = newNormals;

        UpdateSize();
        UpdateUVs();

        mesh.subMeshCount = 1;
        mesh.SetTriangles(newTriangles, 0);

        Color[] colors = new Color[mesh.vertexCount];
        for (int i = 0; i < mesh.vertexCount; i++)
            colors[i] = Color.white;
        mesh.colors = colors;


        mesh.RecalculateBounds();
	}

    public void UpdateUVs()
    {
        // UvStart.y is measured down from the texture's top: with UvStart (0,0) and UvWidth (1,1),
        // vertex row 0 gets v = 1 and row 3 gets v = 0.
        float y = 1.0f - UvStart.y;
        newUVs[0] = new Vector2(UvStart.x, y);
        newUVs[1] = new Vector2(UvStart.x + BorderWidthUV.x, y);
        newUVs[2] = new Vector2(UvStart.x + UvWidth.x - BorderWidthUV.x, y);
        newUVs[3] = new Vector2(UvStart.x + UvWidth.x, y);

        y = 1.0f - UvStart.y - BorderWidthUV.y;
        newUVs[4] = new Vector2(UvStart.x, y);
        newUVs[5] = new Vector2(UvStart.x + BorderWidthUV.x, y);
        newUVs[6] = new Vector2(UvStart.x + UvWidth.x - BorderWidthUV.x, y);
        newUVs[7] = new Vector2(UvStart.x + UvWidth.x, y);

        y = 1.0f - UvStart.y - UvWidth.y + BorderWidthUV.y;
        newUVs[8] = new Vector2(UvStart.x, y);
        newUVs[9] = new Vector2(UvStart.x + BorderWidthUV.x, y);
        newUVs[10] = new Vector2(UvStart.x + UvWidth.x - BorderWidthUV.x, y);
        newUVs[11] = new Vector2(UvStart.x + UvWidth.x, y);

        y = 1.0f - UvStart.y - UvWidth.y;
        newUVs[12] = new Vector2(UvStart.x, y);
        newUVs[13] = new Vector2(UvStart.x + BorderWidthUV.x, y);
        newUVs[14] = new Vector2(UvStart.x + UvWidth.x - BorderWidthUV.x, y);
        newUVs[15] = new Vector2(UvStart.x + UvWidth.x, y);

        mesh.uv = newUVs;
    }


	public void UpdateSize()
	{
		
				
		float y=0;
        newVertices[0] = new Vector3(0, y, 0);
        newVertices[1] = new Vector3(BorderWidth.x, y, 0);
        // Columns sit at 0, BorderWidth.x, Wymiary.x minus BorderWidth.x and Wymiary.x; rows
        // follow the same pattern in y.
        newVertices[2] = new Vector3(Wymiary.x - BorderWidth.x, y, 0);
        newVertices[3] = new Vector3(Wymiary.x, y, 0);

		y = BorderWidth.y;
        newVertices[4] = new Vector3(0, y, 0);
        newVertices[5] = new Vector3(BorderWidth.x, y, 0);
        newVertices[6] = new Vector3(Wymiary.x - BorderWidth.x, y, 0);
        newVertices[7] = new Vector3(Wymiary.x, y, 0);


		y = Wymiary.y - BorderWidth.y;
        newVertices[8] = new Vector3(0, y, 0);
        newVertices[9] = new Vector3(BorderWidth.x, y, 0);
        newVertices[10] = new Vector3(Wymiary.x - BorderWidth.x, y, 0);
        newVertices[11] = new Vector3(Wymiary.x, y, 0);

		y = Wymiary.y;
        newVertices[12] = new Vector3(0, y, 0);
        newVertices[13] = new Vector3(BorderWidth.x, y, 0);
        newVertices[14] = new Vector3(Wymiary.x - BorderWidth.x, y, 0);
        newVertices[15] = new Vector3(Wymiary.x, y, 0);
		
		// Shifts the mesh so Pozycja lands on the chosen anchor; Wymiary (100, 40), Pozycja (10,
		// 10) and Center put the first vertex at (-40, -10). LewyGorny leaves it unshifted.
		Vector2 cz = Pozycja;
		if (Zaczepienie == eZaczepienie.Center)
		{
			cz.x -= Wymiary.x * 0.5f;
			cz.y -= Wymiary.y * 0.5f;
		}
		if (Zaczepienie == eZaczepienie.PrawyGorny)
			cz.x -= Wymiary.x;
		if (Zaczepienie == eZaczepienie.LewyDolny)
			cz.y -= Wymiary.y;
		if (Zaczepienie == eZaczepienie.PrawyDolny)
		{
			cz.x -= Wymiary.x;
			cz.y -= Wymiary.y;
		}
        if (Zaczepienie == eZaczepienie.LewyCenter)
        {
            cz.y -= Wymiary.y * 0.5f;
        }
		
		for (int i=0; i!=16; i++)
		{
			newVertices[i].x += cz.x;
			newVertices[i].y += cz.y;
		}
		
		
        mesh.vertices = newVertices;

        mesh.RecalculateBounds();
	}
	
	void OnDrawGizmos()
	{
		Build();
	}
	
}
