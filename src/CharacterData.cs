/*
 * Rebuilds a character's skinned mesh from its base geometry plus dressed costumes. CharacterData
 * keeps the mesh, its polygon list and the vertex count the mesh had at construction. Costumes
 * added with DressCostume take effect only when UpdateDress runs. UpdateDress drops the base
 * polygons each costume removes, appends each costume's extra vertices and triangles, and writes
 * the result back into the same Mesh. PolygonEqualityComparer matches polygons by their vertex
 * indices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterData
{
	private Mesh m_mesh;
	private List<Polygon> m_poly;
	private Texture m_texture;
	private int m_boneCount;
	private byte[] m_boneBuff;
	/// <summary>
	/// Captured at construction, before any costume is applied; UpdateDress trims every attribute
	/// array back to this length.
	/// </summary>
	private int m_baseVertexCount;

	private List<CostumeData> m_dressed = new List<CostumeData>();		// 입힌 코스튬

	public CharacterData(Mesh mesh, List<Polygon> poly, Texture texture, int boneCount, byte[] boneBuff)
	{
		m_mesh = mesh;
		m_poly = poly;
		m_texture = texture;
		m_boneCount = boneCount;
		m_boneBuff = boneBuff;
		m_baseVertexCount = mesh.vertices.Length;
	}

	public Mesh GetMesh()
	{
		return m_mesh;
	}

	public Texture GetTexture()
	{
		return m_texture;
	}

	public int GetBoneCount()
	{
		return m_boneCount;
	}

	public byte[] GetBoneBuff()
	{
		return m_boneBuff;
	}

	/// <summary>
	/// Only records the costume; the mesh changes when UpdateDress runs.
	/// </summary>
	public void DressCostume(CostumeData costume)
	{
		m_dressed.Add(costume);
	}

	public int DressCount()
	{
		if (m_dressed == null)
		{
			return 0;
		}
		else
		{
			return m_dressed.Count;
		}
	}

	public CostumeData GetCostume(int index)
	{
		if (index < m_dressed.Count)
		{
			return m_dressed[index];
		}
		return null;
	}

	public void UpdateDress()
	{
            // Each entry starts true, meaning the polygon is kept; a polygon index listed in any
            // dressed costume's m_removePoly is set false and left out. Every m_removePoly must be
            // non-null and hold indices from 0 to the polygon count minus one.
            bool[] removeIndex = new bool[m_poly.Count];
            for (int i = 0; i < removeIndex.Length; ++i)
                removeIndex[i] = true;
            
            foreach (CostumeData costume in m_dressed)
            {
                int[] removeArr = costume.m_removePoly;
                for(int i = 0; i < removeArr.Length; ++i)
                {
                    removeIndex[removeArr[i]] = false;
                }
            }

            List<int> triangles = new List<int>();
            for(int i = 0; i < removeIndex.Length; ++i)
            {
                Polygon poly = m_poly[i];
                if (removeIndex[i])
                {
                    triangles.Add(poly.index0);
                    triangles.Add(poly.index1);
                    triangles.Add(poly.index2);
                }
            }

            // Resets each array to the base geometry, discarding costume vertices appended by an
            // earlier UpdateDress call.
            List<Vector3> vertices = BaseList(m_mesh.vertices, m_baseVertexCount);
            List<Vector2> uvs = BaseList(m_mesh.uv, m_baseVertexCount);
            List<Vector4> tangents = BaseList(m_mesh.tangents, m_baseVertexCount);
            List<Vector3> normals = BaseList(m_mesh.normals, m_baseVertexCount);
            List<Color> colors = BaseList(m_mesh.colors, m_baseVertexCount);
            List<BoneWeight> boneWeights = BaseList(m_mesh.boneWeights, m_baseVertexCount);

            int oldVertexCount = vertices.Count;
            
            foreach (CostumeData costume in m_dressed)
            {
                // Costumes built with the short constructor have no new vertex data and contribute
                // only their polygon removals.
                if (costume.m_newVertex == null || costume.m_newVertex.Length == 0)
                    continue;

                int vertexIndex = vertices.Count;           // add시작할 index, 코스튬마다 계속 갱신

                vertices.AddRange(costume.m_newVertex);
                uvs.AddRange(costume.m_newUV);
                tangents.AddRange(costume.m_newTangent);
                normals.AddRange(costume.m_newNormal);
                colors.AddRange(costume.m_newColor);
                boneWeights.AddRange(costume.m_newBoneWeight);

                for (int i = 0; i < costume.m_newTriangle.Length; ++i)
                {
                    // Costume triangle indices below the base count point at base vertices. Higher
                    // ones count from the base count and are shifted to where this costume's
                    // vertices were appended. Example: with 100 base vertices and a first costume
                    // adding 10, a second costume's index 103 becomes (103 - 100) + 110 = 113.
                    if(costume.m_newTriangle[i] < oldVertexCount)
                    {
                        triangles.Add(costume.m_newTriangle[i]);
                    }
                    else
                    {
                        triangles.Add((costume.m_newTriangle[i] - oldVertexCount) + vertexIndex);
                    }
                }
            }

			// Vertices are assigned before triangles so the new triangle indices fall within the
			// mesh's vertex count when Unity checks them; the other attribute arrays must match
			// the vertex count.
			m_mesh.vertices = vertices.ToArray();
			m_mesh.triangles = triangles.ToArray();
			m_mesh.uv = uvs.ToArray();
			m_mesh.tangents = tangents.ToArray();
			m_mesh.normals = normals.ToArray();
			m_mesh.colors = colors.ToArray();
			m_mesh.boneWeights = boneWeights.ToArray();
	}

	private static List<T> BaseList<T>(T[] arr, int count)
	{
		List<T> list = new List<T>(arr);
		if (list.Count > count)
			list.RemoveRange(count, list.Count - count);
		return list;
	}
}

public class CostumeData
{
    private Mesh m_mesh;
    public int[] m_removePoly;
    public Vector3[] m_newVertex;
    public int[] m_newTriangle;
    public Vector2[] m_newUV;
    public Vector4[] m_newTangent;
    public Vector3[] m_newNormal;
    public Color[] m_newColor;
    public BoneWeight[] m_newBoneWeight;
    public Texture m_texture;
	public int m_clothCount;
	public byte[] m_cloth;

	public CostumeData(Mesh mesh, int[] removePoly, Texture texture)
    {
        m_mesh = mesh;
        m_removePoly = removePoly;
        m_texture = texture;
    }
	
	public CostumeData(Mesh mesh, int[] removePoly, Texture texture, Vector3[] newVertex, int[] newTriangle, Vector2[] newUV, Vector4[] newTangent, Vector3[] newNormal, Color[] newColor, BoneWeight[]newBoneWeight, int clothCount, byte[] cloth)
    {
        m_mesh = mesh;
        m_removePoly = removePoly;
        m_texture = texture;
        m_newVertex = newVertex;
        m_newTriangle = newTriangle;
        m_newUV = newUV;
        m_newTangent = newTangent;
        m_newNormal = newNormal;
        m_newColor = newColor;
        m_newBoneWeight = newBoneWeight;

		// The cloth buffer is kept only when clothCount is non-zero.
		m_clothCount = clothCount;
		if(clothCount != 0)
			m_cloth = cloth;
    }

    public int[] GetRemovePoly()
    {
        // Hands back a copy, so callers can change the result without altering the stored removal
        // list.
        return new List<int>(m_removePoly).ToArray();
    }

    public Mesh GetMesh()
    {
        return m_mesh;
    }

    public Texture GetTexture()
    {
        return m_texture;
    }

	public int GetSkinnedClothCount()
	{
		return m_clothCount;
	}

	public byte[] GetSkinnedClothBuff()
	{
		return m_cloth;
	}
}

public class Polygon
{
    public int index0;
    public int index1;
    public int index2;
    public int polynum;

    public Polygon(int polynum_in, int index0_in, int index1_in, int index2_in)
    {
        polynum = polynum_in;
        index0 = index0_in;
        index1 = index1_in;
        index2 = index2_in;
    }

    public void SetValues(int polynum_in, int index0_in, int index1_in, int index2_in)
    {
        polynum = polynum_in;
        index0 = index0_in;
        index1 = index1_in;
        index2 = index2_in;
    }
}

public class PolygonEqualityComparer : IEqualityComparer<Polygon>
{
    /// <summary>
    /// Two polygons match when the same three indices appear in the same cyclic order: (1,2,3)
    /// equals (2,3,1) but not the reversed (1,3,2). polynum is ignored.
    /// </summary>
    public bool Equals(Polygon pol1, Polygon pol2)
    {
        if(pol1.index0 == pol2.index0)
        {
            return (pol1.index1 == pol2.index1 && pol1.index2 == pol2.index2);
        }
        else if(pol1.index0 == pol2.index1)
        {
            return (pol1.index1 == pol2.index2 && pol1.index2 == pol2.index0);
        }
        else
        {
            return (pol1.index0 == pol2.index2 && pol1.index1 == pol2.index0 && pol1.index2 == pol2.index1);
        }
    }

    public int GetHashCode(Polygon poly)
    {
        // XOR ignores order, so rotated polygons that Equals treats as equal get the same hash.
        return (poly.index0 ^ poly.index1 ^ poly.index2).GetHashCode();
    }
}
