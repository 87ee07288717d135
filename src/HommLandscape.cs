/*
 * Builds a blended terrain mesh from a grid of brush points in which each point holds a texture
 * index, with _SizeX+1 by _SizeY+1 points. Generate makes one quad per tile from that tile's four
 * corner points, reduces the corner textures to their distinct set, and maps each distinct set to
 * one material and one submesh. It also writes vertex colors that choose which of the material's
 * textures each corner shows. RandomFill paints a Perlin noise pattern for one texture and then
 * regenerates. GeneratePickMesh resets the brush array if its size is wrong and builds a plain
 * grid mesh with shared vertices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class HommLandscape : MonoBehaviour
{
public Texture2D[] Textures;
public int _SizeX = 32;
public int _SizeY = 32;
public float _TileSize = 0.2f;
/// <summary>
/// The array is row-major with _SizeX+1 points per row, so the corner at column u and row i is at
/// index i*(_SizeX+1)+u.
/// </summary>
public int[] _brush_points;
public float UVScale = 0.1f;
public float _IslandRadius;
public Shader[] shaders;
Mesh _mesh;


        public float[] RandomPaints;
[System.Serializable]
public class cMaterial
	{
		/// <summary>
		/// Holds the distinct texture indices of one combination. Its length, from 1 to 4, selects
		/// shaders[length-1].
		/// </summary>
		public int[] mask;
	}

[System.Serializable]
public class cQuad
		{
		public int X;
		public int Y;
		public Vector3 pos;
		public int material_id;
		public List<int> mask = new List<int>();
		Hashtable unique_materials = new Hashtable();
		public List<int> unique = new List<int>();
		public int[] materials = new int[4];
		 
		
			/// <summary>
			/// Sort must run only once per quad, because unique is appended to. For corners
			/// {2,0,2,1}, unique holds 0, 1 and 2 in the Hashtable's enumeration order, and if that
			/// order is [0,1,2], materials becomes {2,0,2,1}.
			/// </summary>
			public void Sort()
			{
			
			int[] mask_new = mask.ToArray();
			
			mask.Sort();	
				
				for(int i = 0;i!=mask.Count;i++)
				{
				// The keys are the string form of each index, so repeated textures are stored only
				// once.
				if(!unique_materials.ContainsKey(mask[i].ToString()))
				unique_materials.Add(mask[i].ToString(),mask[i]);
				}

			
			
			  foreach(int j in unique_materials.Values)
			  {
			  unique.Add(j);
			  }
		
			
			for(int i = 0;i!=mask_new.Length;i++)
				{
					materials[i] = unique.IndexOf(mask_new[i]);
				}


		}
		}

	List<Vector3> vertices = new List<Vector3>();  
	List<Vector2> uvs = new List<Vector2>();
	List<Vector2> uvs2 = new List<Vector2>();
	List<Color> colors = new List<Color>();
	List<int> indices = new List<int>();

	List<cMaterial> materials = new List<cMaterial>();
	List<cQuad> quads = new List<cQuad>();
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	[ContextMenu("sad")]
	void TestFindMaterial()
	{
	materials.Clear();
	int[] t = new int[1];
	print(FindMaterial(t));
	t = new int[2];
	t[0] = 0;
	t[1] = 1;
	print(FindMaterial(t));
	}

	/// <summary>
	/// Searches linearly for a stored mask with the same length and the same elements in the same
	/// order. If none is found, it appends the passed array itself as a new material. Because order
	/// matters, [0,1] and [1,0] become two separate materials.
	/// </summary>
	int FindMaterial(int[] mask)
	{
		for(int i = 0;i!=materials.Count;i++)
			{
			if(mask.Length == materials[i].mask.Length)
				{
				bool match = true;

				for(int u = 0; u!= materials[i].mask.Length;u++)
					{
					if(materials[i].mask[u]!=mask[u])
					match = false;
					}

				if(match)
				return i;
				}
			}


			cMaterial new_mat = new cMaterial();
			new_mat.mask = mask;
			materials.Add(new_mat);

			return materials.Count-1;
	}

	void PrepareIndices(int material_id)
	{
		indices.Clear();

		// These are two triangles over the quad's corners, where 0 is the origin, 1 is +x, 2 is
		// +x+z and 3 is +z.
		int[] local = new int[6];
		local[0] = 3;
		local[1] = 1;
		local[2] = 0;
		local[3] = 2;
		local[4] = 1;
		local[5] = 3;

		for(int i = 0;i!=quads.Count;i++)
			{
			if(quads[i].material_id == material_id)
				{
				// Each quad owns four consecutive vertices, and shifting left by 2 multiplies by
				// 4. With _SizeX 32, X 1 and Y 2, the offset is (64+1)*4 = 260.
				int ind_off = (quads[i].Y*_SizeX + quads[i].X)<<2;
				for(int q = 0;q!=local.Length;q++)
					{
					indices.Add(local[q]+ind_off);
					}

				}
			}

		_mesh.SetTriangles(indices.ToArray(),material_id);
	}


	void CreateRendererMaterials()
	{
	Material[] new_materials = new Material[materials.Count];
		for(int i = 0;i!=materials.Count;i++)
			{
			Material m = new Material(shaders[materials[i].mask.Length-1]);
				m.name =  "Dynamic "+i;
				m.color = Color.white;
				
				if(materials[i].mask.Length>=1)
				m.SetTexture("_MainTex",Textures[materials[i].mask[0]]);
				if(materials[i].mask.Length>=2)
				m.SetTexture("_MainTex2",Textures[materials[i].mask[1]]);
				if(materials[i].mask.Length>=3)
				m.SetTexture("_MainTex3",Textures[materials[i].mask[2]]);
				if(materials[i].mask.Length>=4)
				m.SetTexture("_MainTex4",Textures[materials[i].mask[3]]);

				new_materials[i] =m;
			}


				// Material index i matches submesh index i, which PrepareIndices fills.
				renderer.sharedMaterials = new_materials;

	}

	public void RandomFill(int mat_id)
	{
	
		for(int i = 0;i!=_SizeY;i++)
		for(int u = 0;u!=_SizeX;u++)
		{
		// Only the first _SizeX columns and _SizeY rows are painted, so the last column and row of
		// points are never changed. Offsetting by mat_id*5 gives each texture a different noise
		// region, and values above 0.59 are painted.
		int ind  = i*(_SizeX+1) + u;
		float noise_x = ((float)u/(float)_SizeX);
		float noise_y = ((float)i/(float)_SizeY);

		noise_x += mat_id*5.0f;
		noise_y += mat_id*5.0f;
		if(Mathf.PerlinNoise(noise_x*RandomPaints[mat_id],noise_y*RandomPaints[mat_id])>0.59f)
		_brush_points[ind]  = mat_id;
			
		}


Generate();
	}

	[ContextMenu("Generate")]
	public void Generate()
	{
	materials.Clear();
	quads.Clear();

	// Subtracting center puts the middle of the grid at the local origin.
	Vector3 center = new Vector3(_TileSize*_SizeX*0.5f,0.0f,_TileSize*_SizeY*0.5f);
	
	for(int i = 0;i!=_SizeY;i++)
		for(int u = 0; u!=_SizeX;u++)
		{
		int q_ind = i*(_SizeX+1) + u;
		cQuad quad = new cQuad();
		quad.mask.Add(_brush_points[q_ind]);
		quad.mask.Add(_brush_points[q_ind+1]);
		// This is the point diagonal to (u,i), at (u+1,i+1).
		quad.mask.Add(_brush_points[q_ind+_SizeX + 1+1]);
		quad.mask.Add(_brush_points[q_ind+(_SizeX+1)]);
		quad.pos = new Vector3(u*_TileSize,0.0f,i*_TileSize);
		quad.X = u;
		quad.Y = i;
		quad.Sort();


		quad.material_id = FindMaterial(quad.unique.ToArray());
		quads.Add(quad);

		}


		CreateRendererMaterials();

		if(_mesh == null)
		_mesh = new Mesh();

		Vector3[] ver = new Vector3[4];
		ver[0] = new Vector3(0.0f,0.0f,0.0f);
		ver[1] = new Vector3(_TileSize,0.0f,0.0f);
		ver[2] = new Vector3(_TileSize,0.0f,_TileSize);
		ver[3] = new Vector3(0.0f,0.0f,_TileSize);
		vertices.Clear();
		indices.Clear();
		uvs.Clear();
		uvs2.Clear();
		colors.Clear();

			for(int i = 0;i!=_SizeY;i++)
		for(int u = 0; u!=_SizeX;u++)
		{
		
		// Quads were added in the same row-major order, so i*_SizeX+u finds the matching one.
		cQuad q = quads[i*_SizeX + u];

		Vector3 piv = q.pos;


			for(int y = 0;y!=ver.Length;y++)
			{
			Vector3 ver_pos = ver[y] + piv - center;
			vertices.Add(ver_pos);
			uvs.Add(new Vector2(ver_pos.x*UVScale,ver_pos.z*UVScale));
			// The uv channel tiles by world position. The uv2 channel maps x and z from -200 to
			// 200 onto 0 to 1.
			uvs2.Add(new Vector2(Mathf.InverseLerp(-200.0f,200.0f,ver_pos.x),Mathf.InverseLerp(-200.0f,200.0f,ver_pos.z)));
			

					// Exactly one channel is set, picking which of the tile's textures this vertex
					// shows, so colors stays the same length as vertices.
					if(q.materials[y] == 0)
					colors.Add(new Color (1.0f,0.0f,0.0f,0.0f));
					if(q.materials[y] == 1)
					colors.Add(new Color (0.0f,1.0f,0.0f,0.0f));
					if(q.materials[y] == 2)
					colors.Add(new Color (0.0f,0.0f,1.0f,0.0f));
					if(q.materials[y] == 3)
					colors.Add(new Color (0.0f,0.0f,0.0f,1.0f));
			}
		}

		_mesh.Clear();
		_mesh.vertices = vertices.ToArray();
		_mesh.uv = uvs.ToArray();
		_mesh.uv2 = uvs2.ToArray();

		// The submesh count must be set before PrepareIndices calls SetTriangles for each material
		// index.
		_mesh.subMeshCount = materials.Count;
		for(int i = 0;i!=materials.Count;i++)
		PrepareIndices(i);
		
		_mesh.colors = colors.ToArray();
		_mesh.RecalculateBounds();
		_mesh.RecalculateNormals();
		_mesh.name = "Grid";

		MeshFilter filter = GetComponent<MeshFilter>();
		filter.mesh = _mesh;
	}

	

	public Mesh GeneratePickMesh()
	{
	// A size mismatch replaces the array, which throws away all painted values and sets every
	// point to texture 0.
	if(_brush_points.Length != ((_SizeX+1)*(_SizeY+1)))
	_brush_points = new int[(_SizeX+1)*(_SizeY+1)];

	List<Vector3> vertices = new List<Vector3>();
	List<int> indices = new List<int>();
	Mesh picker = new Mesh();

	Vector3 center = new Vector3(_TileSize*_SizeX*0.5f,0.0f,_TileSize*_SizeY*0.5f);
	

					for(int i = 0;i!=_SizeY+1;i++)
				for(int u = 0; u!=_SizeX+1;u++)
				{
				Vector3 pos = new Vector3(u*_TileSize,0.0f,i*_TileSize) - center;
				vertices.Add(pos);
				}
				
				int c = 0;
			for(int i = 0;i!=_SizeY;i++)
			{
				for(int u = 0; u!=_SizeX;u++)
				{
				// Rows hold _SizeX+1 vertices, so c skips one extra at the end of each row. With
				// _SizeX 2, row 0 uses c = 0 and 1, and row 1 starts at c = 3.
				indices.Add(c+_SizeX+1);
				indices.Add(c+1);
				indices.Add(c);
				
				indices.Add(c+_SizeX+1);
				indices.Add(c+_SizeX+1+1);
				indices.Add(c+1);

				c++;
				}
				c++;
			}

		
		picker.name  = "Picker Mesh";
		picker.vertices = vertices.ToArray();
		picker.SetTriangles(indices.ToArray(),0);


		
		picker.RecalculateBounds();
		picker.RecalculateNormals();
		return picker;
	}
}
