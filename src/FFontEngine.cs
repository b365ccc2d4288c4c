/*
 * Builds text from a font's properties text asset and atlas material. Each glyph is a child sprite
 * of a hidden anchor sprite in its own FSpriteEngine. The constructor parses "common" and "char"
 * lines of key=value fields into the glyph table and atlas size before creating the sprite engine.
 * createString lays glyphs out in lines, and createRadialString lays them around a circle. The
 * anchor id they return is the handle for moving, rotating, scaling, coloring or removing the
 * whole string. The anchor overloads rebuild a string in place by deleting its children first.
 * createEntityFromEngineAndClear bakes all current sprites into a new entity's mesh and empties
 * the engine.
 */
using UnityEngine;
using System;
using System.IO;

public class FFontEngine
{
	private TextAsset m_fontProperties;
	private StringReader sr;
	/// <summary>
	/// Indexed directly by character code, so strings may only hold characters below 256 that had a
	/// "char" line; other entries stay null and are read by the layout code as they are.
	/// </summary>
	private FCharacter[] m_characters = new FCharacter[256];
	/// <summary>
	/// Atlas size from the "common" line, passed to the sprite engine and used as the frame of each
	/// anchor sprite.
	/// </summary>
	private int m_width, m_height;
	/// <summary>
	/// In font pixels; layouts multiply it by the global scale times the requested size.
	/// </summary>
	public float m_lineHeight;
	private int m_baseLine;
	public FSpriteEngine m_spriteEngine;
	
	public FFontEngine(string _fontFolder, int maxCharacters, Camera cam, int layer, bool useDynamicMeshResize)
	{
		m_fontProperties = Resources.Load(_fontFolder + "/properties") as TextAsset;
		sr = new StringReader(m_fontProperties.text);
		string line;

		
		while((line = sr.ReadLine()) != null)
		{
			string[] data = line.Split(' ');
			// The "common" line is read by position, not by key: fields one to four are line
			// height, base line, atlas width and atlas height, each taken from the text after '='.
			if(data[0] == "common")
			{
				string[] info1 = data[1].Split('=');
				m_lineHeight = System.Convert.ToInt32(info1[1]);
				string[] info2 = data[2].Split('=');
				m_baseLine = System.Convert.ToInt32(info2[1]);
				string[] info3 = data[3].Split('=');
				m_width = System.Convert.ToInt32(info3[1]);
				string[] info4 = data[4].Split('=');
				m_height = System.Convert.ToInt32(info4[1]);
			}
			else if(data[0] == "char")
			{
				string[] info1 = data[1].Split('=');
				int iC = System.Convert.ToInt32(info1[1]);
				// Ids of zero or below are ignored; ids must be below 256 to fit the table.
				if(iC > 0)
				{
					m_characters[iC] = new FCharacter();
					// Starts again at field one, so the id field is read again but matches no key;
					// keys may come in any order, and unknown keys are ignored.
					for(int i = 1; i < data.Length; i ++)
					{
						info1 = data[i].Split('=');
						if(info1[0] == "x")
						{
							m_characters[iC].x = System.Convert.ToInt32(info1[1]);
						}
						
						else if(info1[0] == "y")
						{
							m_characters[iC].y = System.Convert.ToInt32(info1[1]);
						}
						
						else if(info1[0] == "width")
						{
							m_characters[iC].width = System.Convert.ToInt32(info1[1]);
						}
						
						else if(info1[0] == "height")
						{
							m_characters[iC].height = System.Convert.ToInt32(info1[1]);
						}
						else if(info1[0] == "xoffset")
						{
							m_characters[iC].offsetX = System.Convert.ToInt32(info1[1]);
						}
						else if(info1[0] == "yoffset")
						{
							m_characters[iC].offsetY = System.Convert.ToInt32(info1[1]);
						}
						else if(info1[0] == "xadvance")
						{
							m_characters[iC].xAdvance = System.Convert.ToInt32(info1[1]);
						}						
					}
				}
			}
		}

		// Created after parsing because it needs the atlas size; the material is loaded from the
		// same folder.
		m_spriteEngine = new FSpriteEngine(_fontFolder + "/material", cam, layer, maxCharacters, m_width, m_height, useDynamicMeshResize, true);
	}

	public void setGlobalScale(float scale)
	{
		m_spriteEngine.setEngineGlobalScale(scale);
	}

	public void destroy()
	{
		m_spriteEngine.destroy();
	}
	
	public void update()
	{
		m_spriteEngine.update();
	}

	public void clear()
	{
		m_spriteEngine.clear();
	}


	public void removeStringWithAnchor(int anchorId)
	{
		m_spriteEngine.removeSprite(anchorId);
	}

	public int createRadialString(string _string, Vector3 pos, float size, float radius, float startAngle, int mirrors, bool flipped, FAlign align)
	{
		// A negative id means no anchor was made and no glyphs were added.
		int anchorId = m_spriteEngine.addSprite(pos.x, pos.y, pos.z, new FFrame(0,0,m_width, m_height));
		if(anchorId >= 0)
		{
			createRadialString(anchorId, _string, size, radius, startAngle, mirrors, flipped, align);
		}

		return anchorId;
	}

	public void createRadialString(int anchorId, string _string, float size, float radius, float startAngle, int mirrors, bool flipped, FAlign align)
	{
		// mirrors counts extra copies spread evenly: mirrors 2 gives 3 copies at 0, 120 and 240
		// degrees.
		int mirrorAmount = mirrors + 1;
		if(anchorId >= 0)
		{
			m_spriteEngine.removeAndDeleteAllChildrenFromSprite(anchorId);
			Vector3 baseAnchor = m_spriteEngine.m_sprites[anchorId].globalPos;
			m_spriteEngine.setSpriteVisibility(anchorId, false, false);


			float mirrorAngleStep = 360.0f/mirrorAmount;
			float currentMirrorAngle = 0;
			float glS = m_spriteEngine.m_globalScale *size;

			//Get circumference
			float circum = Mathf.PI * radius * 2;
			// Degrees per world unit of arc: radius 10 gives a circumference of about 62.83, so
			// about 5.73 degrees per unit.
			float indivAngle = 360/circum;

			float tW = 0;
			// The total advance uses the same 1.2 spacing factor as the glyph loop. Shifting the
			// start back by half of it centers the text. LEFT removes the shift, and RIGHT doubles
			// the width so the shift is the full width.
			for(int i = 0; i < _string.Length; i++)
			{
				int iC = _string[i];
				tW += m_characters[iC].xAdvance * 1.2f * glS;				
			}
			if(align == FAlign.LEFT)
				tW = 0;
			else if(align == FAlign.RIGHT)
				tW = tW*2;

			// Flipped text runs counterclockwise, so the centering shift changes sign.
			if(flipped)
				startAngle += indivAngle * tW * 0.5f;
			else
				startAngle -= indivAngle * tW * 0.5f; 

			for(int mirrorCount  = 0; mirrorCount < mirrorAmount; mirrorCount++)
			{
				float currentAngle = startAngle + currentMirrorAngle;

				foreach(int iC in _string)
				{
					float advAngle = indivAngle * (m_characters[iC].xAdvance * 1.2f * glS);
					
					float offAngle = indivAngle * ((m_characters[iC].offsetX + m_characters[iC].width * 0.5f) * glS);
					float offR = (m_lineHeight - m_characters[iC].offsetY - m_characters[iC].height * 0.5f) * glS;
					offR -= m_lineHeight*0.5f;
					
					if(flipped)
					{
						advAngle = -advAngle;
						offAngle = -offAngle;
					}
					
					// Angles run clockwise from +y (sin gives x, cos gives y), so 0 is the top of
					// the circle.
					float useAngle = (currentAngle + offAngle) * Mathf.Deg2Rad;

					float nx = Mathf.Sin(useAngle) * (radius + offR);
					float ny = Mathf.Cos(useAngle) * (radius + offR);
					
					
					
					Vector3 nPos = baseAnchor;
					nPos.x += nx;
					nPos.y += ny;
					
					// Zero-width glyphs such as spaces make no sprite but still advance the angle.
					if(m_characters[iC].width > 0)
					{
						FFrame uF = new FFrame(m_characters[iC].x, m_characters[iC].y, m_characters[iC].width, m_characters[iC].height, flipped, flipped);
						int charId = m_spriteEngine.addSprite(nPos.x, nPos.y, nPos.z, uF);
						if(charId >= 0)
						{
							m_spriteEngine.addChildToSprite(anchorId, charId, true, true, true, true);
							// Each glyph is turned by the negated angle at the middle of its
							// advance so that it follows the circle.
							m_spriteEngine.setSpriteRotation(charId, new Vector3(0,0,-(currentAngle + advAngle*0.5f)));
							m_spriteEngine.setSpriteScale(charId, size);
						}
					}
					
					currentAngle += advAngle;
				}
				currentMirrorAngle += mirrorAngleStep;
			}
		}
	}

	public int createString(string _string, Vector3 pos, float size, FAlign xAlign, FAlign yAlign)
	{
		int anchorId = m_spriteEngine.addSprite(pos.x, pos.y, pos.z, new FFrame(0,0,m_width, m_height));
		if(anchorId >= 0)
		{
			createString(anchorId, _string, size, xAlign, yAlign);
		}
		return anchorId;	
	}

	public void createString(int anchorId, string _string, float size, FAlign xAlign, FAlign yAlign)
	{
		// A negative anchor id does nothing.
		if(anchorId >= 0)
		{
			m_spriteEngine.removeAndDeleteAllChildrenFromSprite(anchorId);
			Vector3 posInit = m_spriteEngine.m_sprites[anchorId].globalPos;
			m_spriteEngine.setSpriteVisibility(anchorId, false, false);

			float glS = m_spriteEngine.m_globalScale *size;

			string[] split = _string.Split('\n');

			// The first line starts half a line below the anchor. CENTER raises the block by half
			// its height and BOTTOM by all of it: 3 lines of height 32 at glS 0.5 give 48, so
			// CENTER raises it by 24.
			posInit.y -= m_lineHeight * 0.5f * glS;

			int lines = split.GetLength(0);
			float totalLength = lines * m_lineHeight * glS;
			if(yAlign == FAlign.CENTER)
				posInit.y += totalLength * 0.5f;
			else if(yAlign == FAlign.BOTTOM)
				posInit.y += totalLength;
			
			foreach(string subStr in split)
			{
				float totalWidth = 0;
				// A fixed multiplier of 1, so width and pen advance use plain xAdvance.
				float curVal = 1.0f;
				
				totalWidth = 0;

				for(int i = 0; i < subStr.Length; i++)
				{
					int iC = subStr[i];
					totalWidth += m_characters[iC].xAdvance * glS * curVal;
				}

				float pOff = 0;

				// RIGHT ends the line at the anchor's x, and CENTER puts its middle there.
				if(xAlign == FAlign.LEFT)
					pOff = 0;
				else if(xAlign == FAlign.RIGHT)
					pOff = -totalWidth;
				else if(xAlign == FAlign.CENTER)
					pOff = -totalWidth*0.5f;
				
				Vector3 cPos = posInit;
				cPos.x += pOff;
				
				foreach(int iC in subStr)
				{
					Vector3 charPos = cPos;
					// Glyph center is the pen plus offsetX plus half the width. Vertically it is
					// measured down from the top of the line by offsetY and half the height, then
					// lowered by the base line.
					charPos.x += (m_characters[iC].offsetX + m_characters[iC].width * 0.5f) * glS;
					charPos.y += (m_lineHeight - m_characters[iC].offsetY - m_characters[iC].height * 0.5f) * glS;
					charPos.y -= m_baseLine * glS;
					
					if(m_characters[iC].width > 0)
					{
						FFrame uF = new FFrame(m_characters[iC].x, m_characters[iC].y, m_characters[iC].width, m_characters[iC].height);
						int charId = m_spriteEngine.addSprite(charPos.x, charPos.y, charPos.z, uF);
						if(charId >= 0)
						{
							m_spriteEngine.setSpriteScale(charId, size);
							m_spriteEngine.addChildToSprite(anchorId, charId, true, true, true, true);
						}
					}
					
					// The pen moves even for zero-width glyphs, so spaces keep their gap.
					cPos.x += m_characters[iC].xAdvance * glS * curVal;
				}
				
				posInit.y -= m_lineHeight * glS;
			}// end lines loop
		} //end if anchorid
	} //end function

	
	public int createEntityFromEngineAndClear(FEntityEngine entityEngine, Vector3 position)
	{
		int entityId = entityEngine.addEntity(EntityType.Text, position, false);
		if(entityId >= 0)
		{
			// The sprite mesh is brought up to date before it is cloned. Its arrays are then
			// copied into a fresh Mesh that the clone owns.
			m_spriteEngine.update();
			GameObject cloneObj = m_spriteEngine.cloneAsGameObject();
			Mesh cloneMesh = new Mesh();
			//Copy the base mesh info over to make sure it is positioned properly
			MeshFilter cloneMF = (cloneObj.GetComponent(typeof(MeshFilter)) as MeshFilter);
			cloneMesh.vertices = cloneMF.mesh.vertices;
			cloneMesh.colors = cloneMF.mesh.colors;
			cloneMesh.uv = cloneMF.mesh.uv;
			cloneMesh.triangles = cloneMF.mesh.triangles;
			cloneMF.mesh = cloneMesh;
			
			// The clone is destroyed after the entity object is built from it. clear then removes
			// every string in this engine, not just the baked one.
			entityEngine.createEntityGameObject(entityId, cloneObj, 1, "FontEngineClone");
			GameObject.Destroy(cloneObj);
			clear();
		}
		
		return entityId;
	}

	public void setStringOrientation(int anchorId, float angle)
	{
		// The same z angle goes to the children and the anchor, so the glyphs turn as a group.
		Vector3 rot = new Vector3(0,0,angle);
		m_spriteEngine.setSpriteChildRotation(anchorId, rot);
		m_spriteEngine.setSpriteRotation(anchorId, rot);
	}

	public void rotateString(int anchorId, float angle)
	{
		float newAngle = 0;
		// The current angle is read from angle in 2D mode and from the rotation's z euler angle
		// otherwise; the delta is then added.
		if(m_spriteEngine.m_2dMode)
			newAngle = m_spriteEngine.m_sprites[anchorId].angle + angle;
		else
			newAngle = m_spriteEngine.m_sprites[anchorId].rotation.eulerAngles.z + angle;
		
		setStringOrientation(anchorId, newAngle);
	}

	public void setStringScale(int anchorId, float scale)
	{
		// Children are scaled along with the anchor.
		m_spriteEngine.setSpriteChildScale(anchorId, scale);
		m_spriteEngine.setSpriteScale(anchorId, scale);	
	}

	public void setStringColor(int anchorId, Color color)
	{
		m_spriteEngine.setSpriteColor(anchorId, color, false);
	}

	public void setStringAlpha(int anchorId, float alpha)
	{
		m_spriteEngine.setSpriteAlpha(anchorId, alpha);
	}
}
