/*
 * Tests font layout, sprite tweens, entities, mesh building and touch buttons. Expected glyph
 * positions are not hard-coded: they are worked out from the same fonts/basic/properties
 * descriptor the FFontEngine reads, so the checks hold for any metrics in it. Sprites are reached
 * by index into the sprite engine's m_sprites array. Entity moves carry child sprites along. Touch
 * goes from Input.feedTouch through FTouchManager to the buttons, which dispatch events to a
 * listener.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EngineTests
{
	private class Ear : IListenerDispatcher
	{
		public List<string> heard = new List<string>();

		public void handleEvent(int _eventIndex)
		{
			heard.Add(EventManager.m_events[_eventIndex].m_message);
		}
	}

	public EngineTests()
	{
		World.reset();
	}

	// The numbers of the first line of the font descriptor that starts with _start.
	private static Dictionary<string, float> metrics(string _start)
	{
		// Splits the line on spaces and then on '=', keeping only pairs whose value parses as a
		// float. Adding the space after _start stops "char id=6" from matching "char id=65". First
		// throws when no line matches.
		string text = ((TextAsset)Resources.Load("fonts/basic/properties")).text;
		string line = text.Split('\n').First(l => l.StartsWith(_start + " "));
		Dictionary<string, float> values = new Dictionary<string, float>();
		foreach (string[] kv in line.Trim().Split(' ').Select(p => p.Split('=')))
		{
			if (kv.Length == 2 && float.TryParse(kv[1], out float v))
			{
				values[kv[0]] = v;
			}
		}
		return values;
	}

	private static Dictionary<string, float> glyph(char _c)
	{
		// A glyph's line is found by its character code, so 'A' looks up "char id=65".
		return metrics("char id=" + (int)_c);
	}

	private static void near(Vector3 _expected, Vector3 _actual)
	{
		Assert.True((_expected - _actual).magnitude < 0.01f, $"expected {_expected.x},{_expected.y}, was {_actual.x},{_actual.y}");
	}

	[Fact]
	public void createStringPlacesACentredTwoLineStringByTheFontMetrics()
	{
		FFontEngine font = new FFontEngine("fonts/basic", 32, null, 8, true);
		Vector3 at = new Vector3(100f, 50f, 0f);
		float size = 2f;
		int anchor = font.createString("AB\nC", at, size, FAlign.CENTER, FAlign.CENTER);
		FSprite[] sprites = font.m_spriteEngine.m_sprites;
		List<int> glyphs = sprites[anchor].children;
		Assert.Equal(3, glyphs.Count);

		Dictionary<string, float> common = metrics("common");
		float lineHeight = common["lineHeight"] * size;
		string[] lines = { "AB", "C" };
		int n = 0;
		for (int k = 0; k < lines.Length; k++)
		{
			// Two lines centred on the anchor; each glyph sits by its offsets below the line's top, less the base line.
			float x = at.x - lines[k].Sum(c => glyph(c)["xadvance"]) * size * 0.5f;
			// With two centred lines, the first line's top is one scaled line height above at.y
			// and the second's is at at.y.
			float lineTop = at.y + lineHeight - k * lineHeight;
			foreach (char c in lines[k])
			{
				Dictionary<string, float> g = glyph(c);
				// A glyph's centre is half a line height below the line's top... less its scaled
				// yoffset, half its height and the base. With size 2, every metric doubles.
				float y = lineTop + lineHeight * 0.5f - (g["yoffset"] + g["height"] * 0.5f + common["base"]) * size;
				// Children follow the string order with no sprite for '\n', which is why "AB\nC"
				// gives three.
				near(new Vector3(x + (g["xoffset"] + g["width"] * 0.5f) * size, y, 0f), sprites[glyphs[n++]].globalPos);
				x += g["xadvance"] * size;
			}
		}
	}

	[Fact]
	public void aRadialStringsGlyphsLieOnItsCircleAndStayThereWhenTurned()
	{
		FFontEngine font = new FFontEngine("fonts/basic", 32, null, 8, true);
		Vector3 centre = new Vector3(-40f, 30f, 0f);
		float radius = 120f;
		// Six children are expected for "ABC". The n % 3 below pairs child n with letter n mod 3.
		int anchor = font.createRadialString("ABC", centre, 1f, radius, 0f, 1, false, FAlign.CENTER);
		FSprite[] sprites = font.m_spriteEngine.m_sprites;
		float lineHeight = metrics("common")["lineHeight"];
		Assert.Equal(6, sprites[anchor].children.Count);
		for (int turn = 0; turn < 2; turn++)
		{
			for (int n = 0; n < 6; n++)
			{
				Dictionary<string, float> g = glyph("ABC"[n % 3]);
				// At size 1, each glyph's centre lies at the radius plus half a line height, less
				// its yoffset and half its height.
				float onCircle = radius + lineHeight * 0.5f - g["yoffset"] - g["height"] * 0.5f;
				Assert.Equal(onCircle, (sprites[sprites[anchor].children[n]].globalPos - centre).magnitude, 2);
			}
			// Each pass turns the string 30 degrees, giving 60 in all. The distances from the
			// centre must not change.
			font.rotateString(anchor, 30f);
		}
		Assert.Equal(60f, sprites[anchor].angle, 3);
	}

	[Fact]
	public void aSpriteTweenReachesItsEndAfterItsDelayAndDuration()
	{
		FFontEngine font = new FFontEngine("fonts/basic", 32, null, 8, true);
		FSpriteEngine engine = font.m_spriteEngine;
		int anchor = font.createString("A", Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER);
		int letter = engine.m_sprites[anchor].children[0];
		Vector3 offset = engine.m_sprites[letter].globalPos;
		Vector3 to = new Vector3(50f, 20f, 0f);
		// Over the 14, 44 and 48 updates that follow, the anchor is expected to stay at zero, then
		// still fall short of the end, then sit exactly at the end. The given start of (10, 0, 0)
		// is not applied while waiting.
		engine.addTweenToSprite(anchor, TweenProperty.position, TweenStyle.in_out_cubic, new Vector3(10f, 0f, 0f), to, 0.5f, 0.25f);
		for (int i = 0; i < 14; i++)
		{
			engine.update();
		}
		near(Vector3.zero, engine.m_sprites[anchor].globalPos);
		for (int i = 0; i < 30; i++)
		{
			engine.update();
		}
		Assert.NotEqual(to, engine.m_sprites[anchor].globalPos);
		for (int i = 0; i < 4; i++)
		{
			engine.update();
		}
		Assert.Equal(to, engine.m_sprites[anchor].globalPos);
		// The letter keeps its original offset from the anchor once the tween ends.
		near(to + offset, engine.m_sprites[letter].globalPos);
	}

	[Fact]
	public void anEntityCarriesItsSpritesAndRemoveEntityTakesThemAway()
	{
		FSpriteEngine engine = new FSpriteEngine("fonts/basic/material", null, 8, 16, 256, 128, true, true);
		FEntityEngine entities = new FEntityEngine(8, null, 8);
		int entity = entities.addEntity(EntityType.Effect);
		int a = entities.createEntitySprite(entity, engine, new Vector3(5f, 0f, 0f), new FFrame(0f, 0f, 10f, 10f));
		int b = entities.createEntitySprite(entity, engine, Vector3.zero, new FFrame(0f, 0f, 10f, 10f));
		engine.setSpritePosition(b, new Vector3(100f, 100f, 0f), true);
		entities.setEntityPosition(entity, new Vector3(10f, 20f, 0f));
		entities.update();
		// Sprite a was created 5 units right of the entity, so moving the entity to (10, 20) puts
		// it at (15, 20).
		Assert.Equal(new Vector3(15f, 20f, 0f), engine.m_sprites[a].globalPos);
		// b was set with the flag true and ends at the entity plus (100, 100), so that position is
		// kept relative to the entity.
		Assert.Equal(new Vector3(110f, 120f, 0f), engine.m_sprites[b].globalPos);

		entities.removeEntity(entity);
		// The removed sprites leave the mesh only once the sprite engine updates.
		engine.update();
		Assert.Null(engine.m_sprites[a]);
		Assert.Null(engine.m_sprites[b]);
		Assert.Empty(engine.m_mesh.vertices);
	}

	[Fact]
	public void theMeshHoldsFourVerticesPerVisibleSpriteWithUVsFromTheFrame()
	{
		FSpriteEngine engine = new FSpriteEngine("fonts/basic/material", null, 8, 16, 256, 128, true, true);
		int a = engine.addSprite(10f, 20f, 0f, new FFrame(64f, 32f, 40f, 20f));
		int hidden = engine.addSprite(0f, 0f, 0f, new FFrame(0f, 0f, 8f, 8f));
		engine.addSprite(0f, 0f, 0f, new FFrame(0f, 0f, 8f, 8f, true, false));
		engine.setSpriteScale(a, 2f);
		engine.setSpriteOrder(a, 5f, false);
		engine.setSpriteVisibility(hidden, false, false);
		engine.update();

		Mesh mesh = engine.m_mesh;
		// Two visible sprites give 8 vertices and 12 triangle indices; the hidden sprite adds
		// none.
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(12, mesh.triangles.Length);
		// The higher order is drawn last; the flipped frame swaps its u.
		Assert.Equal(new Vector2(8f / 256f, 1f - 8f / 128f), mesh.uv[0]);
		// Sprite a's 40 x 20 frame at scale 2 covers 80 x 40 around (10, 20), which spans x -30 to
		// 50 and y 0 to 40.
		Assert.Equal(new Vector3(-30f, 0f, 0f), mesh.vertices[4]);
		Assert.Equal(new Vector3(50f, 40f, 0f), mesh.vertices[6]);
		// The u values are 64/256 = 0.25 and 104/256 = 0.40625. V is flipped from the top: 1 -
		// 52/128 = 0.59375 and 1 - 32/128 = 0.75.
		Assert.Equal(new Vector2(0.25f, 0.59375f), mesh.uv[4]);
		Assert.Equal(new Vector2(0.40625f, 0.75f), mesh.uv[6]);
	}

	private static void tap(float _x, float _y)
	{
		// A tap is a Began then an Ended touch. Each one gets its own touch-manager update and
		// frame.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.feedTouch(new Vector2(_x, _y), phase);
			FTouchManager.update();
			Player.runFrame();
		}
	}

	[Fact]
	public void aReleaseOverAButtonDispatchesItsEventButNotElsewhereOrOnceItsEntityIsGone()
	{
		Screen.width = 1024;
		Screen.height = 768;
		Camera camera = new GameObject("UI").AddComponent<Camera>();
		camera.orthographicSize = 384f;
		FSpriteEngine engine = new FSpriteEngine("fonts/basic/material", camera, 8, 16, 256, 128, true, true);
		engine.m_gameObject.transform.position = new Vector3(100f, 0f, 0f);
		engine.m_gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
		FEntityEngine entities = new FEntityEngine(8, camera, 8);
		BasicButton button = new BasicButton(null, entities, engine, new FFrame(0f, 0f, 100f, 50f), "go");
		FaceCreditsButton credits = new FaceCreditsButton(null, entities, engine, null, new FFrame(0f, 0f, 100f, 50f), "Credits");
		Ear ear = new Ear();
		EventManager.addEventListener(ear, TLEventType.State);
		EventManager.addEventListener(ear, TLEventType.Scene);
		// Entity (50, 10) in the engine is (200, 20) in the world, the screen's (712, 404); the area is 200 x 100 there.
		entities.setEntityPosition(button.entityId, new Vector3(50f, 10f, 0f));
		entities.setEntityPosition(credits.entityId, new Vector3(50f, 10f, 0f));
		// The button spans x 612 to 812 and y 354 to 454 on screen. (802, 364) is inside it; (822,
		// 404) misses by 10 pixels.
		tap(802f, 364f);
		// Both buttons share the spot and both fire, the plain button first.
		Assert.Equal(new[] { "go", "Credits" }, ear.heard);
		tap(822f, 404f);
		Assert.Equal(2, ear.heard.Count);

		entities.removeEntity(button.entityId);
		// The freed entity id is handed out again. Only the Credits button fires afterwards, and
		// the old button has left FTouchManager's receivers, so removal unregisters it and does
		// not go by id.
		Assert.Equal(button.entityId, entities.addEntity(EntityType.Effect));
		entities.setEntityPosition(button.entityId, new Vector3(50f, 10f, 0f));
		tap(712f, 404f);
		Assert.Equal(new[] { "go", "Credits", "Credits" }, ear.heard);
		Assert.DoesNotContain(button, World.get<List<IFTouchReceiver>>(typeof(FTouchManager), "m_receivers"));
	}
}
