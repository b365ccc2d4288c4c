/*
 * Moves every alive entity that has simple physics data by one step, then pushes overlapping ones
 * apart. tickPhysics adds gravity, applies damping and moves each entity by velocity times
 * timeScale. It then calls the broad-phase solveEntityEntityCollisions, which sorts the alive list
 * along an axis and sweeps it. Pairs whose bounding spheres overlap go to the narrow-phase
 * overload, which tests collision zones, shares the separation by inverse weight and exchanges an
 * impulse. The axis lives in a static field set by tickPhysics, so a direct broad-phase call uses
 * the axis from the last tick.
 */
using UnityEngine;
using System;

public static class FEntityPhysics
{
	/// <summary>
	/// Set at the start of each tickPhysics and read by the broad phase; before any tick it holds
	/// the enum's default value.
	/// </summary>
	private static SortAxis sAxis;
	/// <summary>
	/// Added to velocity once per tick; unlike the position step, it is not multiplied by
	/// timeScale.
	/// </summary>
	public static Vector3 FGravity = new Vector3(0.0f, -0.001f, 0.0f);

	public static void setGravity(Vector3 gVector)
	{
		FGravity = gVector;
	}

	public static void tickPhysics(FEntityEngine engine, SortAxis axis, float timeScale)
	{
		sAxis = axis;
		////APPLY GLOBAL, AND ENTITY PHYSICS -------------
		for(int i = 0; i < engine.m_aliveCount; i++)
		{
			int e1 = engine.m_aliveList[i];
			if(engine.m_entities[e1].hasSimplePhysicsData)
			{
				if(engine.m_entities[e1].simplePhysicsData.affectedByGravity)
				{
					engine.m_entities[e1].simplePhysicsData.velocity += FGravity;
				}
				// Damping comes after gravity, so gravity is damped in the same tick: dampValue
				// 0.9 and velocity y of -0.009 before gravity give (-0.009 - 0.001) * 0.9 =
				// -0.009.
				engine.m_entities[e1].simplePhysicsData.velocity *= engine.m_entities[e1].simplePhysicsData.dampValue;


				Vector3 pos = engine.m_entities[e1].position;
				pos += engine.m_entities[e1].simplePhysicsData.velocity * timeScale;
				engine.setEntityPosition(e1, pos);
			}
		}
		///COLLISION RESOLUTION-------------------------------
		solveEntityEntityCollisions(engine);
	}

	public static void solveEntityEntityCollisions(FEntityEngine engine)
	{
		// The sort must come first: the inner loop's early break assumes later entries never have
		// a smaller sortVal along sAxis.
		engine.sortAliveListByDistanceFromWorldCenter(sAxis);

		// A -1 entry in the sorted list ends both scans.
		int sortedAliveCount = engine.m_aliveCount;
		for(int j = 0; j < sortedAliveCount; j++)
		{
			int e1 = engine.m_aliveList[j];
			if (e1 == -1) break;
			if(engine.m_entities[e1].hasSimplePhysicsData && engine.m_entities[e1].collisionData.collisionResponse != CollisionResponse.disabled) //this thing has physics
			{
				//a) Initial Positions
				Vector3 ePos1 = engine.m_entities[e1].position;
				float e1Radius = engine.m_entities[e1].collisionData.bbRad;
				// Upper reach of e1 along the axis, e.g. x 5 and bbRad 2 give 7; the first later
				// entity whose sortVal exceeds 7 stops the inner loop.
				float e1MaxSort = 0;
				if(sAxis == SortAxis.x)
				{
					e1MaxSort = engine.m_entities[e1].position.x + e1Radius;		
				}
				else if(sAxis == SortAxis.y)
				{
					e1MaxSort = engine.m_entities[e1].position.y + e1Radius;
				}
				else if(sAxis == SortAxis.z)
				{
					e1MaxSort = engine.m_entities[e1].position.z + e1Radius;
				}
				// Only e1's mask is checked against e2's type, so a pair is tested when e1 wants
				// e2, even if e2's mask excludes e1's type.
				int compareMask = engine.m_entities[e1].collisionData.collisionMask;

				for(int i = j + 1; i < sortedAliveCount; i++)
				{
					int e2 = engine.m_aliveList[i];
					if(e2 == -1) break;

					if(engine.m_entities[e2].hasSimplePhysicsData) //this thing has physics
					{
						float e2MinSort = engine.m_entities[e2].simplePhysicsData.sortVal;
						// Entities without simple physics data are skipped without reaching this
						// break.
						if(e1MaxSort < e2MinSort) //we've reached the end of all close things
						{
							break;
						}
						if(engine.m_entities[e2].collisionData.collisionResponse == CollisionResponse.disabled)
							continue;
						if(FEntityEngine.getFlag(compareMask, (int) engine.m_entities[e2].collisionData.collisionType)) // check if these types of objects are desired to attempt a collision
						{
							float e2Radius = engine.m_entities[e2].collisionData.bbRad;
							float dist = e1Radius + e2Radius;
							Vector3 ePos2 = engine.m_entities[e2].position;
							Vector3 fromE2 = ePos1 - ePos2;
							float sqrDistance = fromE2.sqrMagnitude;
							// Squared distances avoid a square root: radii 1 and 2 with centers
							// 2.5 apart give 6.25 < 9, so the pair goes to the zone test.
							if(sqrDistance < dist*dist) // get closer, but not too close. this is a bb-to-bb collision test
							{
								solveEntityEntityCollisions(engine, e1, e2);
							}
						} //end iff type of e2 is of a desired type to test collision against for e1
					} //end test physics
				} //end overlap loop
			}
		}// end e1 loop
	}// end function

	/// <summary>
	/// Copies positions and velocities into locals, adds the push and impulse of every overlapping
	/// zone pair to them, and writes them back at the end, even when nothing overlapped. Logic
	/// objects are told only after the write-back, and only if an impulse was applied.
	/// </summary>
	public static void solveEntityEntityCollisions(FEntityEngine engine, int e1, int e2)
	{
		//do a more exhaustive check, using bodies and final velocity data for both objects. solve

		//a) RESULTING Positions
		Vector3 ePos1 = engine.m_entities[e1].position;
		Vector3 ePos2 = engine.m_entities[e2].position;
		//b) Velocity
		Vector3 v1 = engine.m_entities[e1].simplePhysicsData.velocity;
		Vector3 v2 = engine.m_entities[e2].simplePhysicsData.velocity;
		//c) Weights
		float f1 = engine.m_entities[e1].simplePhysicsData.weight;
		float f2 = engine.m_entities[e2].simplePhysicsData.weight;
		//d) Type of Physics
		CollisionResponse pType1 = engine.m_entities[e1].collisionData.collisionResponse;
		CollisionResponse pType2 = engine.m_entities[e2].collisionData.collisionResponse;

		// If either side is a sensor, the first overlapping zone pair is reported to both sides,
		// and the method returns before any position or velocity is written.
		bool pTypeIsSensor = (pType1 == CollisionResponse.sensor || pType2 == CollisionResponse.sensor);

		bool happened = false;
		// A huge weight makes the inverse weight almost zero. With weights 1 and 3, the inverse
		// weights are 1 and 0.333 and the shares are h1 0.75 and h2 0.25, so the lighter body
		// moves more.
		if(pType1 == CollisionResponse.immovable)
			f1 = float.MaxValue;
		if(pType2 == CollisionResponse.immovable)
			f2 = float.MaxValue;
		//iterate all collision zones in each object
		FCollision coll1 = new FCollision();
		FCollision coll2 = new FCollision();
		for(int e1CZ = 0; e1CZ < engine.m_entities[e1].collisionData.collisionZoneCount; e1CZ++)
		{
			Vector3 e1CZPos = ePos1 + engine.m_entities[e1].collisionData.collisionZones[e1CZ].rotatedLocalPos;
			float e1CZRad = engine.m_entities[e1].collisionData.collisionZones[e1CZ].radius * engine.m_entities[e1].scale;
			for(int e2CZ = 0; e2CZ < engine.m_entities[e2].collisionData.collisionZoneCount; e2CZ++)
			{
				Vector3 e2CZPos = ePos2 + engine.m_entities[e2].collisionData.collisionZones[e2CZ].rotatedLocalPos;
				float e2CZRad = engine.m_entities[e2].collisionData.collisionZones[e2CZ].radius * engine.m_entities[e2].scale;
				Vector3 delta = e1CZPos - e2CZPos;
				float magnitude = delta.magnitude;
				// Keeps the divisions below finite when zone centers coincide.
				if(magnitude == 0)
				{
					magnitude = 0.0000001f;
				}
				if(magnitude < e1CZRad + e2CZRad)// GOT'EM
				{
					// Scales delta to the overlap depth, pointing from e2 toward e1: radii summing
					// to 3 and delta (2,0,0) give (3-2)/2 = 0.5 and delta2 (1,0,0).
					Vector3 delta2 = delta * ((e1CZRad + e2CZRad - magnitude)/( magnitude));
					if(pTypeIsSensor)
					{
						coll1.normal = Vector3.Normalize(delta2);
						// Contact point on the surface of e1's zone, facing e2.
						coll1.position = e1CZPos - (delta*e1CZRad/magnitude);
						coll1.impulse = 0;		
						coll1.collidedWithId = e2;
						if(engine.m_entities[e1].hasLogicObject)
							engine.m_entities[e1].logicObject.handleCollision(coll1, 1);

						// The same record is reused for e2 with only the id swapped; the normal
						// stays as seen from e1, and the second argument tells which side is being
						// called.
						coll1.collidedWithId = e1;
						if(engine.m_entities[e2].hasLogicObject)
							engine.m_entities[e2].logicObject.handleCollision(coll1, 2);
						return;
					}
					float IW1 = 1.0f/f1;
					float IW2 = 1.0f/f2;
					float IW1pIW2 = IW1 + IW2;
					float h1 = IW1/IW1pIW2;
					float h2 = IW2/IW1pIW2;

					//a) Position
					if (pType1 != CollisionResponse.immovable)
						ePos1 += delta2 * h1;
					if (pType2 != CollisionResponse.immovable)
						ePos2 -= delta2 * h2;
					//b) Velocity
					Vector3 relativeVelocity = v1 - v2;
					Vector3 normal = Vector3.Normalize(delta2);
					float dot = Vector3.Dot(relativeVelocity, normal);
					// The normal points from e2 to e1, so dot <= 0 means closing. With cr 1 the
					// bounce is fully elastic: equal weights 1, v1 (-1,0,0), v2 zero and normal
					// (1,0,0) give dot -1 and jr 1, so v1 becomes zero and v2 becomes (-1,0,0).
					if(dot <= 0) // only when they are coming at each other do we do velocity collision resolution
					{
						float cr = 1.0f;
						float jr = -((1.0f + cr) * dot)/(IW1pIW2);
						Vector3 jj = normal * jr;
						Vector3 jj1 = jj * IW1;
						Vector3 jj2 = -jj * IW2;

						if (pType1 != CollisionResponse.immovable)
							v1 += jj1;
						if (pType2 != CollisionResponse.immovable)
							v2 += jj2;
						happened = true;
						if(engine.m_entities[e1].hasLogicObject)
						{
							coll1.normal = normal;
							coll1.position = e1CZPos - (delta*e1CZRad/magnitude);
							coll1.collidedWithId = e2;
							// Each side's reported impulse is jr scaled by its own inverse weight.
							coll1.impulse = jr * IW1;
						}
						if(engine.m_entities[e2].hasLogicObject)
						{
							coll2.normal = -normal;
							// Both records share the contact point on e1's zone.
							coll2.position = e1CZPos - (delta*e1CZRad/magnitude);
							coll2.collidedWithId = e1;
							coll2.impulse = jr * IW2;
						}
					}

				}
			}
		}

		engine.m_entities[e1].position = ePos1;
		engine.m_entities[e2].position = ePos2;
		engine.m_entities[e1].simplePhysicsData.velocity = v1;
		engine.m_entities[e2].simplePhysicsData.velocity = v2;



		// coll1 and coll2 are overwritten per closing zone pair, so only the last one is reported.
		if(happened)
		{
			if(engine.m_entities[e1].hasLogicObject)
				engine.m_entities[e1].logicObject.handleCollision(coll1, 1);
			if(engine.m_entities[e2].hasLogicObject)
				engine.m_entities[e2].logicObject.handleCollision(coll2, 2);
		}

	} //end function

} // END CLASS FEntityPhysics
