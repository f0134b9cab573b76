/*
 * Loads character customization tables for hair, face, skin color and body scale from four
 * tab-separated files and answers per-character lookups from them. OnReload passes the four loaded
 * buffers, in the order of sourceName, to one parser each. Every parser replaces its pair of
 * static dictionaries, one for DEFAULT_GIRL and one for every other code, before reading rows.
 * Because the parsers write straight into the live dictionaries, a reload that fails part way
 * leaves the earlier tables rebuilt and the rest as before. The static getters fall back to 0 or 1
 * for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Shared
{
	public class GradeRangeItem
    {
        public byte gradeCode;
        public byte gradeLevel;
        public string gradeName;
        public long gradePrizeMoney;
		
		/// <summary>
		/// The key is the sum of code and level computed as int, so code 200 with level 100 gives
		/// 300 without wrapping at 255.
		/// </summary>
		public int Key
        {
            get { return gradeCode + gradeLevel; }
        }
    }

	public class CharacterCustomTable : ThreadSafeSingleton<CharacterCustomTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		/// <summary>
		/// Dictionaries prefixed m_g_ hold DEFAULT_GIRL entries and those prefixed m_b_ hold every
		/// other character code. All of them stay null until the matching Initialize method runs,
		/// so the getters throw before that.
		/// </summary>
		private static Dictionary<int, int> m_g_CustomHair = null;
		private static Dictionary<int, int> m_b_CustomHair;
		
		private static Dictionary<int, int> m_g_CustomFace;
		private static Dictionary<int, int> m_b_CustomFace;
		
		private static Dictionary<int, SkinColor> m_g_CustomSkin;
		private static Dictionary<int, SkinColor> m_b_CustomSkin;
		
		private static Dictionary<int, BodyStyle> m_g_CustomBody;
		private static Dictionary<int, BodyStyle> m_b_CustomBody;

		/// <summary>
		/// Order matters: OnReload reads buffer 0 as hair, 1 as face, 2 as skin and 3 as body.
		/// </summary>
		private readonly string[] sourceName = new string[]
		{
			"DefaultCustomHair.txt", "DefaultCustomFace.txt", "DefaultCustomSkin.txt", "DefaultCustomBody.txt"
		};
		
		public string LastError { get; set; }

		public string ClassName
		{
			get { return GetType().ToString(); }
		}

		public string[] SourceName
		{
			get { return sourceName; }
		}

		public bool IsInitialized()
		{
			return initialized;
		}

		public IScriptContext GetContext()
		{
			return scriptContext;
		}

		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		/// <summary>
		/// Left empty because the parsers fill the live dictionaries directly, so there is nothing
		/// to publish.
		/// </summary>
		public void ApplyTable()
		{
		}

		public bool OnReload()
		{
			initialized = false;
			string[] scriptBufs = null;
			// A failed load returns before any parser runs, so the existing dictionaries stay
			// untouched.
			if (!GetContext().LoadFile(sourceName, out scriptBufs))
			{
				return false;
			}
			
			try
            {
                string errorMsg = string.Empty;
                // The parsers run in a fixed order and stop at the first failure, whose message
                // becomes LastError. The surrounding try also catches the IndexOutOfRangeException
                // raised when fewer than four buffers come back.
                if (!InitializeHair(scriptBufs[0], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }

                if (!InitializeFace(scriptBufs[1], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }

                if (!InitializeSkin(scriptBufs[2], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }

                if (!InitializeBody(scriptBufs[3], ref errorMsg))
                {
                    LastError = errorMsg;
                    return false;
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
                return false;
            }

			// initialized was cleared at the start, so IsInitialized reports false during a reload
			// and turns true only after all four parsers succeed.
			initialized = true;
			ApplyTable();
			return true;
		}
		
		
		/// <summary>
		/// DATAROW rows carry index, sex and item index, and a repeated index for the same sex
		/// keeps its first row. Any parse error returns false, with the dictionaries holding the
		/// rows read so far.
		/// </summary>
		public static bool InitializeHair(string tableRawData, ref string errorMsg)
		{
			m_g_CustomHair = new Dictionary<int, int>();
			m_b_CustomHair = new Dictionary<int, int>();
			
			try
			{
				string[] delimiter = { "\r\n", "\n" };
				string[] rows = tableRawData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
				{
					string[] columns = rows[rowIndex].Split('\t');

					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					int index = int.Parse(columns[columnIndex++]);
					int sex = int.Parse(columns[columnIndex++]);
					int itemIndex = int.Parse(columns[columnIndex++]);

					if (sex == (int)CharacterCode.DEFAULT_GIRL)
					{
						if (!m_g_CustomHair.ContainsKey(index))
							m_g_CustomHair.Add(index, itemIndex);
					}
					else
					{
						if (!m_b_CustomHair.ContainsKey(index))
							m_b_CustomHair.Add(index, itemIndex);
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = e.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same row layout and duplicate rule as InitializeHair to fill the face
		/// dictionaries.
		/// </summary>
		public static bool InitializeFace(string tableRawData, ref string errorMsg)
		{
			m_g_CustomFace = new Dictionary<int, int>();
			m_b_CustomFace = new Dictionary<int, int>();
			
			try
			{
				string[] delimiter = { "\r\n", "\n" };
				string[] rows = tableRawData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
				{
					string[] columns = rows[rowIndex].Split('\t');

					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					int index = int.Parse(columns[columnIndex++]);
					int sex = int.Parse(columns[columnIndex++]);
					int itemIndex = int.Parse(columns[columnIndex++]);

					if (sex == (int)CharacterCode.DEFAULT_GIRL)
					{
						if(!m_g_CustomFace.ContainsKey(index))
							m_g_CustomFace.Add(index, itemIndex);
					}
					else
					{
						if (!m_b_CustomFace.ContainsKey(index))
							m_b_CustomFace.Add(index, itemIndex);
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = e.Message;
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Rows carry index and sex, then R, G, B and factor as invariant-culture floats. The four
		/// floats are parsed only for a new index, so a repeated index is skipped without its
		/// values being checked.
		/// </summary>
		public static bool InitializeSkin(string tableRawData, ref string errorMsg)
		{
			m_g_CustomSkin = new Dictionary<int, SkinColor>();
			m_b_CustomSkin = new Dictionary<int, SkinColor>();
			
			try
			{
				string[] delimiter = { "\r\n", "\n" };
				string[] rows = tableRawData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
				{
					string[] columns = rows[rowIndex].Split('\t');

					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					int index = int.Parse(columns[columnIndex++]);
					int sex = int.Parse(columns[columnIndex++]);

					if (sex == (int)CharacterCode.DEFAULT_GIRL)
					{
						if (!m_g_CustomSkin.ContainsKey(index))
						{
							SkinColor info = new SkinColor();
							info.ColorR = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.ColorG = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.ColorB = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.Factor = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							m_g_CustomSkin.Add(index, info);
						}
					}
					else
					{
						if (!m_b_CustomSkin.ContainsKey(index))
						{
							SkinColor info = new SkinColor();
							info.ColorR = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.ColorG = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.ColorB = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							info.Factor = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							m_b_CustomSkin.Add(index, info);
						}
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = e.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Unlike the other tables, rows list sex before index, followed by a part type and three
		/// floats. Rows with the same index share one BodyStyle, each filling one part: type 0
		/// body, 1 head, 2 breast, 3 arm, 4 leg. A later row for the same part overwrites the
		/// earlier one. A type outside 0 to 4 still creates the entry but sets no part.
		/// </summary>
		public static bool InitializeBody(string tableRawData, ref string errorMsg)
		{
			m_g_CustomBody = new Dictionary<int, BodyStyle>();
			m_b_CustomBody = new Dictionary<int, BodyStyle>();
			
			try
			{
				string[] delimiter = { "\r\n", "\n" };
				string[] rows = tableRawData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
				{
					string[] columns = rows[rowIndex].Split('\t');

					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					int sex = int.Parse(columns[columnIndex++]);
					int index = int.Parse(columns[columnIndex++]);
					int type = int.Parse(columns[columnIndex++]);

					BodyStyle body;

					if (sex == (int)CharacterCode.DEFAULT_GIRL)
					{
						if (!m_g_CustomBody.TryGetValue(index, out body))
						{
							body = new BodyStyle();
							m_g_CustomBody.Add(index, body);
						}
					}
					else
					{
						if (!m_b_CustomBody.TryGetValue(index, out body))
						{
							body = new BodyStyle();
							m_b_CustomBody.Add(index, body);
						}
					}

					switch (type)
					{
						case 0:
							// Each part reads exactly three floats; a row short of them throws and
							// fails the whole body table.
							body.scale_body[0] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_body[1] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_body[2] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							break;
						case 1:
							body.scale_head[0] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_head[1] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_head[2] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							break;						
						case 2:
							body.scale_breast[0] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_breast[1] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_breast[2] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							break;
						case 3:
							body.scale_arm[0] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_arm[1] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_arm[2] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							break;
						case 4:
							body.scale_leg[0] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_leg[1] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							body.scale_leg[2] = float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
							break;
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = e.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the item index stored for the hair index, or 0 when it is absent, because
		/// TryGetValue leaves its out value at the default. Both branches return the same variable,
		/// so the result is the same either way.
		/// </summary>
		public static int GetHairIndex(int hair, CharacterCode character_index)
		{
			int itemIndex = 0;

			if (character_index == CharacterCode.DEFAULT_GIRL)
			{
				if (!m_g_CustomHair.TryGetValue(hair, out itemIndex))
				{
					return itemIndex;
				}
				else
				{
					return itemIndex;
				}
			}
			else
			{
				if (!m_b_CustomHair.TryGetValue(hair, out itemIndex))
				{
					return itemIndex;
				}
				else
				{
					return itemIndex;
				}
			}
		}
		
		/// <summary>
		/// Face lookup with the same fallback of 0 as GetHairIndex.
		/// </summary>
		public static int GetFaceIndex(int face, CharacterCode character_index)
		{
			int itemIndex = 0;

			if (character_index == CharacterCode.DEFAULT_GIRL)
			{
				if (!m_g_CustomFace.TryGetValue(face, out itemIndex))
				{
					return itemIndex;
				}
				else
				{
					return itemIndex;
				}
			}
			else
			{
				if (!m_b_CustomFace.TryGetValue(face, out itemIndex))
				{
					return itemIndex;
				}
				else
				{
					return itemIndex;
				}
			}
		}
		
		/// <summary>
		/// A missing entry gives white, (1, 1, 1). In both cases the alpha is left at 0 from new
		/// Color().
		/// </summary>
		public static Color GetSkinColor(int skin, CharacterCode character_cd)
		{
			SkinColor info = new SkinColor();
			Color color;
			color = new Color();

			if (character_cd == CharacterCode.DEFAULT_GIRL)
			{
				if (!m_g_CustomSkin.TryGetValue(skin, out info))
				{
					color.r = 1f;
					color.g = 1f;
					color.b = 1f;

					return color;
				}
			}
			else
			{
				if (!m_b_CustomSkin.TryGetValue(skin, out info))
				{
					color.r = 1f;
					color.g = 1f;
					color.b = 1f;

					return color;
				}
			}

			color.r = info.ColorR;
			color.g = info.ColorG;
			color.b = info.ColorB;

			return color;
		}

		/// <summary>
		/// Returns the stored factor, or 1 for an unknown skin index.
		/// </summary>
		public static float GetSkinFactor(int skin, CharacterCode character_cd)
		{
			SkinColor info = new SkinColor();
			float factor = 1f;

			if (character_cd == CharacterCode.DEFAULT_GIRL)
			{
				if (!m_g_CustomSkin.TryGetValue(skin, out info))
				{
					return factor;
				}
			}
			else
			{
				if (!m_b_CustomSkin.TryGetValue(skin, out info))
				{
					return factor;
				}
			}

			factor = info.Factor;

			return factor;
		}
		
		/// <summary>
		/// An unknown body index, or a part number outside 0 to 4, gives a scale of 1 on every
		/// axis. Part numbers follow the type codes used by InitializeBody.
		/// </summary>
		public static Vector3 GetBodyScale (int body, int parts, CharacterCode character_index)
		{
			Vector3 scale;
			scale = new Vector3();
			BodyStyle info = new BodyStyle();

			if (character_index == CharacterCode.DEFAULT_GIRL)
			{
				if (!m_g_CustomBody.TryGetValue(body, out info))
				{
					scale.x = 1.0f;
					scale.y = 1.0f;
					scale.z = 1.0f;
					return scale;
				}
			}
			else
			{
				if (!m_b_CustomBody.TryGetValue(body, out info))
				{
					scale.x = 1.0f;
					scale.y = 1.0f;
					scale.z = 1.0f;
					return scale;
				}
			}

			switch (parts)
			{
				case 0:
					scale.x = info.scale_body[0];
					scale.y = info.scale_body[1];
					scale.z = info.scale_body[2];
					break;
				case 1:
					scale.x = info.scale_head[0];
					scale.y = info.scale_head[1];
					scale.z = info.scale_head[2];
					break;
				case 2:
					scale.x = info.scale_breast[0];
					scale.y = info.scale_breast[1];
					scale.z = info.scale_breast[2];
					break;
				case 3:
					scale.x = info.scale_arm[0];
					scale.y = info.scale_arm[1];
					scale.z = info.scale_arm[2];
					break;
				case 4:
					scale.x = info.scale_leg[0];
					scale.y = info.scale_leg[1];
					scale.z = info.scale_leg[2];
					break;
				default:
					scale.x = 1.0f;
					scale.y = 1.0f;
					scale.z = 1.0f;
					break;
			}

			return scale;
		}

		/// <summary>
		/// Returns the number of distinct indices loaded: DEFAULT_GUY reads the m_b_ table and
		/// every other code reads the m_g_ table.
		/// </summary>
		public static int GetHairCount(CharacterCode character_index)
		{
			if (character_index == CharacterCode.DEFAULT_GUY)
			{
				return m_b_CustomHair.Count;
			}
			else
			{
				return m_g_CustomHair.Count;
			}
		}

		/// <summary>
		/// Same table selection as GetHairCount, for faces.
		/// </summary>
		public static int GetFaceCount(CharacterCode character_index)
		{
			if (character_index == CharacterCode.DEFAULT_GUY)
			{
				return m_b_CustomFace.Count;
			}
			else
			{
				return m_g_CustomFace.Count;
			}
		}

		/// <summary>
		/// Same table selection as GetHairCount, for skin entries.
		/// </summary>
		public static int GetSkinCount(CharacterCode character_index)
		{
			if (character_index == CharacterCode.DEFAULT_GUY)
			{
				return m_b_CustomSkin.Count;
			}
			else
			{
				return m_g_CustomSkin.Count;
			}
		}

		/// <summary>
		/// Same table selection as GetHairCount, for body indices.
		/// </summary>
		public static int GetBodyCount(CharacterCode character_index)
		{
			if (character_index == CharacterCode.DEFAULT_GUY)
			{
				return m_b_CustomBody.Count;
			}
			else
			{
				return m_g_CustomBody.Count;
			}
		}
	}
}
