/*
 * Parses a packed costume description into mesh arrays on this component, next to the asset bundle
 * and bone objects it is given. The blob is a run of sections in the same order as the fields.
 * Each section is a four-byte count followed by that many records: one int each for removePoly and
 * newTriangle, and 3, 2, 4, 3 and 4 floats for vertices, UVs, tangents, normals and colors. Each
 * bone weight takes 32 bytes. startPos is the single cursor through the blob, so if one section's
 * size is off, every later section is read from the wrong place.
 */
using UnityEngine;

public class Costume : MonoBehaviour {
	
	public int[] removePoly;
	public Vector3[] newVertex;
	public int[] newTriangle;
	public Vector2[] newUV;
	public Vector4[] newTangent;
	public Vector3[] newNormal;
	public Color[] newColor;
	public BoneWeight[] newBoneWeight;
	public GameObject[] newCostumeBones;
	public AssetBundle assetbundle;

	public void SetCostumeInfo(AssetBundle ab,byte[] costumeInfo, GameObject[] costumeBones)
	{
		assetbundle = ab;
		newCostumeBones = costumeBones;

		int startPos = 0;
		// For example, with 2 removed polygons and 1 vertex, bytes 0-3 hold 2 and bytes 4-11 the
		// indices. Bytes 12-15 hold the vertex count, bytes 16-27 its x, y, z, and the triangle
		// count begins at byte 28.
		int nRemoveCount = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos);startPos += sizeof(int);
		// A negative count makes this array creation throw OverflowException.
		removePoly = new int[nRemoveCount];
		for(int i=0;i<nRemoveCount;i++)
		{
			removePoly[i] = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos); startPos += sizeof(int);
		}
		
		int nVertexCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newVertex = new Vector3[nVertexCount];
		for (int i=0; i<nVertexCount; i++) {	
			newVertex[i] = new Vector3( NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos)
			                           ,NetworkLibrary.Util.ByteArrToFloat (costumeInfo, startPos+4*1)
			                           ,NetworkLibrary.Util.ByteArrToFloat (costumeInfo, startPos+4*2)
			                           );
			// Fields are read at startPos+4*k and the cursor advances by sizeof(float); both steps
			// are four bytes.
			startPos += sizeof(float)*3;
		}	

		int nTriangleCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newTriangle = new int[nTriangleCount];
		for (int i=0; i<nTriangleCount; i++) {	
			newTriangle[i] = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos);
			startPos += sizeof(int);
		}

		int nUVCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newUV = new Vector2[nUVCount];
		for (int i=0; i<nUVCount; i++) {	
			newUV[i] = new Vector2( NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos)
			                       ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*1)
			                       );
			startPos += sizeof(float)*2;
		}

		int nTangentCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newTangent = new Vector4[nTangentCount];
		for (int i=0; i<nTangentCount; i++) 
		{	
			newTangent[i] = new Vector4( NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos)
			                            ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*1)
			                            ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*2)
			                            ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*3)
			                            );
			startPos += sizeof(float)*4;
		}

		int nNormalCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newNormal = new Vector3[nNormalCount];
		for (int i=0; i<nNormalCount; i++) 
		{	
			newNormal[i] = new Vector3(NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos)
			                          ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*1)
			                          ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*2)
			                          );
			startPos += sizeof(float)*3;
		}

		int nColorCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newColor = new Color[nColorCount];
		for (int i=0; i<nColorCount; i++) 
		{	
			newColor[i] = new Color( NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos)
			                        ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*1)
			                        ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*2)
			                        ,NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+4*3)
			                        );
			startPos += sizeof(float)*4;
		}

		int nBoneWeightCount = NetworkLibrary.Util.ByteArrToInt (costumeInfo, startPos); startPos += sizeof (int);
		newBoneWeight = new BoneWeight[nBoneWeightCount];
		for (int i=0; i<nBoneWeightCount; i++) 
		{	
			// Four int bone indices sit at +0 to +12, then four float weights at +16 to +28.
			newBoneWeight[i] = new BoneWeight();
			newBoneWeight[i].boneIndex0 = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos);
			newBoneWeight[i].boneIndex1 = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos+4);
			newBoneWeight[i].boneIndex2 = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos+8);
			newBoneWeight[i].boneIndex3 = NetworkLibrary.Util.ByteArrToInt(costumeInfo, startPos+12);
			newBoneWeight[i].weight0 = NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+16);
			newBoneWeight[i].weight1 = NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+20);
			newBoneWeight[i].weight2 = NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+24);
			newBoneWeight[i].weight3 = NetworkLibrary.Util.ByteArrToFloat(costumeInfo, startPos+28);
			startPos += sizeof (int) * 4 + sizeof (float) * 4;
			
		}
	}
}
