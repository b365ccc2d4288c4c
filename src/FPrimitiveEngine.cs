/*
 * Draws debug outlines from thin, stretched sprites in its own sprite engine of up to 2000 sprites
 * with 128x128 frames. createLine is the building block. Boxes and circles are hidden anchor
 * sprites with line children, so moving the anchor moves the shape. The chipmunk methods walk
 * alive entities with chipmunk data, plus the plugin's static shapes and constraints. They turn
 * world coordinates into pixel offsets from the screen center before drawing lines.
 */
using UnityEngine;

public class FPrimitiveEngine
{
	public FSpriteEngine m_spriteEngine;
	/// <summary>
	/// Set as the width of every line sprite.
	/// </summary>
	public float m_lineWidth = 2;
	public static int m_tw = 128;
	public static int m_th = 128;
	
	/// <summary>
	/// Static scratch buffer of 100 entries that the chipmunk vertex queries fill; all instances
	/// share it.
	/// </summary>
	static Vector2[] pList = new Vector2[100];
	
	public FPrimitiveEngine(string materialPath, Camera cam, int layer)
	{
		m_spriteEngine = new FSpriteEngine(materialPath, cam, layer, 2000, m_tw, m_th, true, false);
	}

	public void update()
	{
		m_spriteEngine.update();
	}

	public void clear()
	{
		m_spriteEngine.clear();
	}

	public int createLine(Vector2 p1, Vector2 p2)
	{
		// The sprite's height runs along p1 - p2 and is set to its length: p1 (0,10) and p2 (0,0)
		// give center (0,5), atan2(0,-10) = 180 degrees and length 10.
		Vector2 toVec = p1 - p2;
		Vector2 center = p1 - toVec * 0.5f;
		float angle = Mathf.Atan2(toVec.x, -toVec.y) * Mathf.Rad2Deg;
		
		int anchorId = m_spriteEngine.addSprite((Vector3) center, new FFrame(0,0,m_tw, m_th));
		if(anchorId >= 0)
		{
			m_spriteEngine.setSpriteRotation(anchorId, new Vector3(0,0,angle));
			m_spriteEngine.setSpriteDimensions(anchorId, m_lineWidth, toVec.magnitude);
		}
		
		return anchorId;
	}
	
	public int createBox(Vector2 pos, float width, float height, bool createAngleMarker)
	{
		FFrame frame = new FFrame(0,0,m_tw, m_th);
		int boxAnchor = m_spriteEngine.addSprite((Vector3)pos, frame);
		
		if(boxAnchor >= 0)
		{
			// The anchor is hidden and only its child edges show.
			m_spriteEngine.setSpriteVisibility(boxAnchor, false, false);
			Vector2 p1 = new Vector2(pos.x - width*0.5f, pos.y - height*0.5f); //Left bottom
			Vector2 p2 = new Vector2(pos.x + width*0.5f, pos.y - height*0.5f); //Right Bottom
			Vector2 p3 = new Vector2(pos.x - width*0.5f, pos.y + height*0.5f); //left top
			Vector2 p4 = new Vector2(pos.x + width*0.5f, pos.y + height*0.5f); //right top
			int l1 = createLine(p1, p2);
			int l2 = createLine(p1, p3);
			int l3 = createLine(p2, p4);
			int l4 = createLine(p3, p4);
			
			m_spriteEngine.addChildToSprite(boxAnchor, l1);
			m_spriteEngine.addChildToSprite(boxAnchor, l2);
			m_spriteEngine.addChildToSprite(boxAnchor, l3);
			m_spriteEngine.addChildToSprite(boxAnchor, l4);
			
			if(createAngleMarker)
			{
				// Marks the angle with a line from the center down to the bottom edge.
				int l5 = createLine(pos, new Vector2(pos.x, p1.y));
				m_spriteEngine.addChildToSprite(boxAnchor, l5);
			}
		}
		
		return boxAnchor;
	}
	



	public int createCircle(Vector2 pos, float radius, bool createAngleMarker)
	{
		FFrame frame = new FFrame(0,0,m_tw, m_th);
		int maxSegments = 8;
		
		int circleAnchor = m_spriteEngine.addSprite((Vector3) pos, frame);
		if(circleAnchor >= 0)
		{
			m_spriteEngine.setSpriteVisibility(circleAnchor, false, false);
			float perAngle = 360f / maxSegments;
			float currentAngle = 0;
			Vector2 prevPoint = Vector2.zero;
			 
			// Nine points for 8 segments, so the last segment returns to the start and closes the
			// ring; points run clockwise from the top.
			for(int i = 0; i < maxSegments + 1; i++)
			{
				Vector2 cPoint = pos + new Vector2(Mathf.Sin(currentAngle * Mathf.Deg2Rad), Mathf.Cos(currentAngle * Mathf.Deg2Rad)) * radius;
				if(i > 0)
				{
					int l1 = createLine(cPoint, prevPoint);
					m_spriteEngine.addChildToSprite(circleAnchor, l1);
				}
				
				prevPoint = cPoint;
				currentAngle = ToolBox.getCappedAngle(currentAngle + perAngle);
			}
			
			if(createAngleMarker)
			{
				// sin 180 is about 0 and cos 180 is -1, so the marker points straight down.
				int l2 = createLine(pos, pos + new Vector2(Mathf.Sin(180 * Mathf.Deg2Rad), Mathf.Cos(180 * Mathf.Deg2Rad)) * radius);
				m_spriteEngine.addChildToSprite(circleAnchor, l2);
			}
		}
		return circleAnchor;
	}

	public void drawAllChipmunkBodies(FEntityEngine engine, bool clearFirst)
	{
		if(clearFirst)
			clear();
		for(int i = 0; i < engine.m_aliveCount; i++)
		{
			int entityId = engine.m_aliveList[i];
			if(engine.m_entities[entityId].hasChipmunkData)
			{
				drawEntityChipmunkBody(entityId, engine);
			}
		}
		
		// The world origin as a pixel offset from the screen center. pixelDiff is how far world
		// (1,1) lies from it, and its x component alone scales both axes.
		Vector2 screenZeroPixels = engine.m_camera.WorldToScreenPoint(Vector3.zero);
		screenZeroPixels.x -= Screen.width * 0.5f;
		screenZeroPixels.y -= Screen.height * 0.5f;
		Vector2 pixelDiff = engine.m_camera.WorldToScreenPoint(new Vector2(1,1));
		pixelDiff.x -= Screen.width * 0.5f;
		pixelDiff.y -= Screen.height * 0.5f;
		pixelDiff -= screenZeroPixels;
		
		int shapeAmount = chipmunk.ucpGetStaticShapeAmount();
		for(int i = 0; i < shapeAmount; i++)
		{
			int sides = chipmunk.ucpGetStaticShapeVerts(i, pList);
			Vector2 prevP = Vector2.zero;
			for(int j = 0; j < sides; j++)
			{
				// Vertex to pixels: origin (-100,0), scale 20 and vertex (3,2) give (-40,40).
				Vector2 cP = screenZeroPixels + pList[j] * pixelDiff.x;
				if(j > 0)
				{
					createLine(cP, prevP);
				}
				prevP = cP;
			}
			// Closed back to the first vertex only with more than two vertices.
			if(sides > 2)
			{
				createLine(screenZeroPixels + pList[0]*pixelDiff.x, prevP);
			}
		}
		
		// Constraints are drawn as open green polylines.
		shapeAmount = chipmunk.ucpGetConstraintCount();
		for(int i = 0; i < shapeAmount; i++)
		{
			int sides = chipmunk.ucpGetConstraintVerts(i, pList);
			Vector2 prevP = Vector2.zero;
			for(int j = 0; j < sides; j++)
			{
				Vector2 cP = screenZeroPixels + pList[j] * pixelDiff.x;
				if(j > 0)
				{
					// The color is set only if the line sprite was created.
					int l = createLine(cP, prevP);
					if(l >= 0)
						m_spriteEngine.setSpriteColor(l, new Color(0, 1, 0, 1), false);
				}
				prevP = cP;
			}
		}
		
	}
	
	public void drawEntityChipmunkBody(int entityId, FEntityEngine engine)
	{
		// The body's values are fetched into a struct by id before drawing.
		int bodyId = engine.m_entities[entityId].chipmunkData.bodyId;
		ucpBody thisBody = new ucpBody();
		chipmunk.ucpGetBodyValues(bodyId, ref thisBody);
		
		Vector2 screenZeroPixels = engine.m_camera.WorldToScreenPoint(Vector3.zero);
		
		screenZeroPixels.x -= Screen.width * 0.5f;
		screenZeroPixels.y -= Screen.height * 0.5f;
		Vector2 entityPixels = engine.m_camera.WorldToScreenPoint(thisBody.p);
		
		entityPixels.x -= Screen.width * 0.5f;
		entityPixels.y -= Screen.height * 0.5f;
		
		// The scale is measured at the body's position rather than at the origin.
		Vector2 pixelDiff = engine.m_camera.WorldToScreenPoint(thisBody.p + new Vector2(1,1));
		pixelDiff.x -= Screen.width * 0.5f;
		pixelDiff.y -= Screen.height * 0.5f;
		pixelDiff -= entityPixels;
		
		// Bodies more than a full screen width or height from the center are skipped.
		if(entityPixels.x < -Screen.width || entityPixels.x > Screen.width)
			return;
		if(entityPixels.y < -Screen.height || entityPixels.y > Screen.height)
			return;
		
		switch ((ucpShapeType)thisBody.shapeType)
		{
		//Draw Circle
		case (ucpShapeType.CP_CIRCLE_SHAPE):
			createCircle(entityPixels, thisBody.radius * pixelDiff.x, false);
			// The body angle a goes straight into Mathf.Sin, which takes radians; the line shows
			// its heading.
			Vector2 dirVector = new Vector2(Mathf.Sin(thisBody.a), -Mathf.Cos(thisBody.a));
			dirVector *= (thisBody.radius * pixelDiff.x);
			createLine(entityPixels, entityPixels + dirVector);
			break;
		case (ucpShapeType.CP_POLY_SHAPE):
			int sides = chipmunk.ucpGetBodyPolyArray(bodyId, pList);
			Vector2 prevP = Vector2.zero;
			for(int i = 0; i < sides; i++)
			{
				Vector2 cP = screenZeroPixels + pList[i] * pixelDiff.x;
				if(i > 0)
				{
					createLine(cP, prevP);
				}
				prevP = cP;
			}
			// The closing edge and the heading line read the first two buffer entries, so polygons
			// need at least two vertices.
			createLine(screenZeroPixels + pList[0]*pixelDiff.x, prevP);
			
			float dist = (pList[0] - pList[1]).magnitude * 0.5f;
			Vector2 dirPoly = new Vector2(Mathf.Sin(thisBody.a), -Mathf.Cos(thisBody.a));
			dirPoly *= (dist * pixelDiff.x);
			createLine(entityPixels, entityPixels + dirPoly);
			break;
		}
		
	}
	
	public void destroy()
	{
		m_spriteEngine.destroy();
	}
	
}
