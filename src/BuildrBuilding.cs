/*
 * Builds the walls of a building into a multi-material mesh from its plan and design data. For
 * each volume of the plan and each facade edge marked for rendering, Build works out corner
 * directions, stacks the floors above any lower volume, and picks a facade design per floor by
 * cycling through that facade's style units. It fills each floor either with bays, which are plain
 * wall columns or openings with recessed surrounds, or with one plain wall, and can add a
 * foundation strip and an underside polygon. Every quad goes through AddPlane, which turns
 * world-unit UV extents into texture tiling. Both methods share the static data, textures and mesh
 * fields, which Build sets at its start and clears at its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildrBuilding
{
	/// <summary>
	/// Shared build state read by AddPlane. Build sets it on entry and nulls it on exit, so
	/// AddPlane only works during a Build call, and two Build calls must not overlap.
	/// </summary>
	private static BuildrData data;
	/// <summary>
	/// Indexed by the texture numbers that bays return. The same number is also passed to the mesh
	/// as the sub-mesh, so texture index and material slot are one value.
	/// </summary>
	private static BuildrTexture[] textures;
	private static DynamicMeshGenericMultiMaterialMesh mesh;

	/// <summary>
	/// Writes all facade geometry for every volume into _mesh. If a patterned design has no bays to
	/// use, it sets _data.illegal and returns at once, leaving whatever was already added in the
	/// mesh.
	/// </summary>
	public static void Build (DynamicMeshGenericMultiMaterialMesh _mesh, BuildrData _data)
	{
		data = _data;
		mesh = _mesh;

		// Copied to an array so that AddPlane and the column-texture lookup below can index
		// textures directly.
		textures = data.textures.ToArray ();

		//starts as the first facade design and is replaced by the design of each floor as it gets built
		BuildrFacadeDesign thisFacade = data.facades [0];

		// thisFacade, declared just above, is not reset between facades or volumes. The foundation
		// of each later facade and the underside of each volume therefore use whatever design the
		// most recent floor built.
		BuildrPlan plan = data.plan;

		// c caches the volume count so it is read once.
		for (int t=0,c=plan.numberOfVolumes; t<c; t++) {

			BuildrVolume tVolume = plan.volumes [t];

			int points = tVolume.points.Count;

			for (int f = 0; f < points; f++) {
				// Edges not flagged for rendering, for example walls shared with another volume,
				// get no geometry.
				if (!tVolume.renderFacade [f]) {
					continue;
				}
				//watch out for facades crossing the first point of each sector		
				int p0 = Mathf.Abs ((f - 1 + points) % points);
				// The facade is the edge p1→p2, and p0 and p3 are its neighbouring points, all
				// wrapped around the polygon. With 4 points and f = 3 this gives p0 = 2, p1 = 3,
				// p2 = 0, p3 = 1.
				int p1 = f;
				int p2 = (f + 1) % points;
				int p3 = (f + 2) % points;

				//worldspace position of facade vertices
				Vector3 w0 = plan.points [tVolume.points [p0]].vector3;
				Vector3 w1 = plan.points [tVolume.points [p1]].vector3;
				Vector3 w2 = plan.points [tVolume.points [p2]].vector3;
				Vector3 w3 = plan.points [tVolume.points [p3]].vector3;

				// Measured before the vertical lift, and used as the width that all bays of each
				// floor must fill.
				float facadeLength = Vector3.Distance (w1, w2);

				//facade right angle
				Vector3 v0 = (w2 - w1).normalized;

				//facade normal
				Vector3 n0 = Vector3.Cross (v0, Vector3.up);

				//1st corner direction
				Vector3 v1 = (w1 - w0).normalized;

				//2nd corner direction
				Vector3 v2 = (w3 - w2).normalized;

				// The neighbouring edge only counts as a valid corner when, seen from the corner, it
				// points back along the facade and behind its face: the previous edge arrives against
				// the normal at the 1st corner, the next edge leaves along it at the 2nd. Otherwise the
				// corner direction falls back to straight back from the face, so corner trims still
				// get a sensible direction.
				float dotRig0 = Vector3.Dot (-v0, v1);
				// With a facade along +x, n0 comes out as +z. All depth offsets below are
				// multiples of n0, so depth values are distances along that axis from the facade
				// plane.
				float dotNor0 = Vector3.Dot (-n0, v1);

				if (dotRig0 <= 0 || dotNor0 <= 0) {
					v1 = -n0;
				}

				// If the next edge carries straight on in the facade's direction, v2 equals v0, so
				// dotRig1 is -1 and v2 falls back to n0.
				float dotRig1 = Vector3.Dot (-v0, v2);
				float dotNor1 = Vector3.Dot (n0, v2);

				if (dotRig1 <= 0 || dotNor1 <= 0) {
					v2 = n0;
				}

				//floor number of the bottom of this facade
				int floorAtPoint = plan.GetFacadeFloorHeight (t, tVolume.points [p1], tVolume.points [p2]);

				//number of floors left above the foundation
				int floors = tVolume.numberOfFloors - floorAtPoint;

				// A volume whose floors all sit below the base of this edge, for example 3 floors
				// over a 3-floor-high lower volume, gets nothing on this facade.
				if (floors < 1) {
					continue;
				}

				float floorHeight = data.floorHeight;

				//lift this facade by the height of foundation
				Vector3 verticalShift = Vector3.up * (floorAtPoint * floorHeight); 
				// w1 and w2 are lifted after the directions above are taken. The rows below start
				// from w1 and run along v0, so they use the lifted base.
				w1 += verticalShift;
				w2 += verticalShift;

				//build texture setup for this facade
				BuildrVolumeStylesUnit[] facadeContents = tVolume.styles.GetContentsByFacade (tVolume.points [p1]);

				// Expands the style units into one entry per floor. For units A with 2 floors and
				// B with 1, the list becomes [0,0,1], and after the reverse it is [1,0,0]. Floor 0
				// then uses B, floors 1 and 2 use A, and floor 3 wraps back to B.
				int facadeContentsFloors = 0;
				List<int> floorOrderTypes = new List<int> ();
				
				// Index into facadeContents, advanced once per style unit, so the list stores
				// positions in that array rather than style IDs.
				int iTypes = 0;
				//load the floor types in order into a list
				foreach (BuildrVolumeStylesUnit styleUnit in facadeContents) {
					//update total number of floors
					facadeContentsFloors += styleUnit.floors;
					//build the order based on amount of floors present for each one
					for (int i=0; i<styleUnit.floors; i++) {
						floorOrderTypes.Add (iTypes);
					}
					iTypes++;
				}

				//reverse it so its easier to queue with a stack
				floorOrderTypes.Reverse ();

				//get the remaining floor height in this facade if it starts from an upper floor
				int floorsLimit = floors;

				// Foundation height is measured in world units below the lifted base of the
				// facade, not in floors.
				float foundationHeight = data.foundationHeight;

				//add foundation
				if (foundationHeight > 0) {
					// The foundation strip takes its wall texture from the first bay of the
					// pattern, or from the simple bay, of the design currently held in thisFacade.
					BuildrBay baseBay = (thisFacade.type == BuildrFacadeDesign.types.patterned ? data.bays [thisFacade.bayPattern [0]] : thisFacade.simpleBay);

					int frontTexture = baseBay.GetTexture (BuildrBay.TextureNames.WallTexture);
					bool flipped = baseBay.IsFlipped (BuildrBay.TextureNames.WallTexture);

					// The strip spans from foundationHeight below the lifted base up to that base,
					// across the full facade length.
					Vector3 baseBottomShift = Vector3.up * -foundationHeight;

					Vector3 baseFrontLeft = w1 + baseBottomShift;
					Vector3 baseFrontRight = w2 + baseBottomShift;

					Vector3 baseSideLeft = w1;
					Vector3 baseSideRight = w2;

					Vector2 baseDimensions = new Vector2 (facadeLength, foundationHeight);
					// AddPlane takes corners as bottom-left, bottom-right, top-left, top-right, as
					// every call here does, and takes the UV range in world units.
					AddPlane (baseFrontLeft, baseFrontRight, baseSideLeft, baseSideRight, frontTexture, flipped, Vector2.zero, baseDimensions);
				}

				// UV origin for this facade. x restarts at each floor row and advances with each
				// bay, and y climbs one floor height per row of bays, so textures run on across
				// bays and floors instead of restarting.
				Vector2 facadeUVStart = Vector2.zero;

				for (int j = 0; j < floorsLimit; j++) {

					bool isFirstFloor = j == 0;
					// isFirstFloor and isLastFloor count only the floors of this facade, so for a
					// lifted facade the first floor is the first one above the lower volume.
					bool isLastFloor = j == floorsLimit - 1;

					//height off ground
					float floor = floorHeight * j;

					//starting position for this floor
					Vector3 floorV3 = w1 + Vector3.up * floor;

					// Only used when j > 0, because at j = 0 C# gives (−1) % n = −1, which is not
					// a valid index. Floor 0 instead uses entry 0, which is its own design, so it
					// never counts as a design change.
					int prevFacadeIndex = (j - 1) % facadeContentsFloors;

					BuildrFacadeDesign nextFacade = null;
					BuildrFacadeDesign prevFacade = null;
					
					// All three lookups wrap with % so the style cycle repeats up the facade. On
					// the last floor nextFacade wraps to the design of floor 0.
					thisFacade =  data.facades[facadeContents[floorOrderTypes[j % facadeContentsFloors]].styleID]; 
					nextFacade = data.facades[facadeContents[floorOrderTypes[(j + 1) % facadeContentsFloors]].styleID];
					prevFacade = data.facades[facadeContents[floorOrderTypes[j > 0?prevFacadeIndex:0]].styleID];

					// A design without windows, a bay too wide for the facade, or an empty pattern
					// all collapse the floor into one plain wall. That wall is drawn in the else
					// branch at the end of the floor loop.
					bool hideFacade = !thisFacade.hasWindows;

					if (thisFacade.type == BuildrFacadeDesign.types.patterned) {

						// An empty bay list or pattern would make the indexing below fail, so the
						// whole build stops here.
						if (data.bays.Count == 0 || thisFacade.bayPattern.Count == 0) {
							data.illegal = true;
							return;
						}

						BuildrBay firstInStack = data.bays [thisFacade.bayPattern [0]];

						// For patterned designs only the first bay's opening width is tested
						// against the facade length.
						if (firstInStack.openingWidth > facadeLength) {
							hideFacade = true;
						}

						if (thisFacade.bayPattern.Count == 0) {
							hideFacade = true;
						}
					}
					else{

						// A simple bay needs room for its opening plus its minimum wall width at
						// least once.
						if (thisFacade.simpleBay.openingWidth + thisFacade.simpleBay.minimumBayWidth > facadeLength) {
							hideFacade = true;
						}
					}

					if (!hideFacade) {
						//calculate this floor's structure / index how many "bays" it will use to fill width
						float filledWidth = 0;
						// Counts how many bays fit, cycling through the pattern. Each bay consumes
						// openingWidth + minimumBayWidth, and a bay is added only while the total
						// stays strictly under facadeLength. With length 10 and step 3 the count
						// is 3, with filledWidth 9.
						int bays = 0;

						
						BuildrBay[] bayPattern;
						int bayPatternLength;

						//using premade stack
						if(thisFacade.type == BuildrFacadeDesign.types.patterned){
							// The pattern holds indices into data.bays, which are resolved once
							// here so the loop below can index bays directly.
							bayPatternLength = thisFacade.bayPattern.Count;
							bayPattern = new BuildrBay[bayPatternLength];
							
							for(int i = 0;i<bayPatternLength;i++){
								bayPattern[i] = data.bays[thisFacade.bayPattern[i]];
							}
						}
						else{
							bayPattern = new BuildrBay[]{thisFacade.simpleBay};
							bayPatternLength = 1;
						}
						
						// The loop ends after at most 101 added bays. This also ends it when a
						// step is zero, since such a step would always pass the width test.
						int safetyLimit = 100;

						while (true) {

							int thisBayIndex = bays % bayPatternLength;

							float step = bayPattern [thisBayIndex].openingWidth + bayPattern [thisBayIndex].minimumBayWidth;

							if (filledWidth + step < facadeLength) {
								filledWidth += step;
								bays++;
							} else {
								break;
							}

							safetyLimit -= 1;
							if (safetyLimit < 0) {
								break;
							}
						}

						//starting point for this floor row
						Vector3 lastV3 = floorV3;

						// The row's UV origin moves up one floor height before its bays are drawn,
						// so the first row of bays starts at v = floorHeight.
						facadeUVStart.x = 0;
						facadeUVStart.y += floorHeight;

						//extra wall width given to each bay
						float innerWidth = ((facadeLength - filledWidth) / bays);
						
						//Loop bays
						for (int i = 0; i < bays; i++) {

							BuildrBay currentBay,prevBay,nextBay;

							bool isFirstColumn = i == 0;
							// The first and last columns sit at the facade's corners. They keep
							// depths at the facade plane and turn their edge pieces along v1 or v2
							// so they meet the neighbouring facades.
							bool isLastColumn = i == bays - 1;

							if(thisFacade.type == BuildrFacadeDesign.types.patterned){
								//pick if this bay will be a window or a filler wall
								// Indices cycle through the pattern, so a pattern of [A,B] over 5
								// bays gives A,B,A,B,A. prev and next wrap the same way, and the
								// first bay uses index 0 as its own previous.
								currentBay = bayPattern[i % bayPatternLength];						
								int prevIndex = (i > 0?(i-1)%bayPatternLength: 0);
								prevBay = bayPattern[prevIndex];
								nextBay = bayPattern[(i+1)%bayPatternLength];
							}
							else{
								currentBay = thisFacade.simpleBay;
								// A simple facade repeats one bay, so its neighbours always
								// compare equal to it and no side walls or edge pieces between
								// bays are drawn.
								prevBay = thisFacade.simpleBay;
								nextBay = thisFacade.simpleBay;
							}

							//total wall width of this bay
							float bayWallWidth = (currentBay.minimumBayWidth + innerWidth);

							//widths of the walls before and after the opening
							float openingWallWidth = bayWallWidth * currentBay.openingWidthRatio;
							// The bay's wall width is split by openingWidthRatio into the wall
							// left of the opening and the wall right of it. For bayWallWidth 2 and
							// ratio 0.25 that gives 0.5 on the left and 1.5 on the right.
							float wallWidth = bayWallWidth - openingWallWidth;

							//width of the opening
							float openingWidth=currentBay.openingWidth;
							
							//row height of this bay
							BuildrTexture tTex = textures[currentBay.GetTexture(BuildrBay.TextureNames.ColumnTexture)];
							Vector2 ttUV = tTex.tileUnitUV;
							float openingHeight = currentBay.openingHeight;

							if(tTex.patterned){
								// With a patterned column texture the opening height is rounded up
								// to whole tile units. An opening of 1.3 with a tile height of 0.5
								// becomes ceil(2.6) × 0.5 = 1.5.
								openingHeight = Mathf.Ceil (currentBay.openingHeight / ttUV.y) * ttUV.y;
							}
							

							if (currentBay.openingHeight == floorHeight) {
								currentBay.openingHeight = floorHeight;
							}

							float spareHeight = floorHeight - openingHeight;
							
							//height of the band between the floor and the opening
							float lowerSpacerHeight = spareHeight * currentBay.openingHeightRatio;
							
							// The lower band is also rounded up to whole tile units, and the upper
							// band takes what is left, so the three bands always add up to
							// floorHeight. For floorHeight 3, opening 1.5, ratio 0.5 and tile 0.5,
							// the lower band becomes 1.0 and the upper band 0.5.
							if(tTex.patterned){
								lowerSpacerHeight = Mathf.Ceil (lowerSpacerHeight / ttUV.y) * ttUV.y;
							}
							
							//height of the band between the opening and the next floor
							float upperSpacerHeight = floorHeight - lowerSpacerHeight - openingHeight;

							//references to neighbouring bays so we know if we need to add a corresponding side wall
							bool sameAsNextBayWall = (currentBay == nextBay);
							// Neighbour bays are compared with ==. Matching neighbours share their
							// wall, so no side faces are drawn between them.
							bool sameAsPrevBayWall = (currentBay == prevBay);

							// When this bay matches the previous one, that bay stopped at the edge
							// of its opening and skipped its right wall (see lastV3 below). This
							// bay's left wall then grows to the full bayWallWidth. Since wallWidth
							// + openingWallWidth = bayWallWidth, the row keeps the same total
							// length.
							if (sameAsPrevBayWall && !isFirstColumn) {
								openingWallWidth = bayWallWidth;
							}

							Vector3 q0,q1,q2,q3;
							int ti;
							bool flipped;
							float sideDepth, frontDepth, edgeDepth;

							//if this is a plain wall column
							if (!currentBay.isOpening) {

								ti = currentBay.GetTexture (BuildrBay.TextureNames.WallTexture);
								flipped = currentBay.IsFlipped(BuildrBay.TextureNames.WallTexture);

								//place the outer front wall facade
								Vector3 outerSpace = v0 * (openingWidth + bayWallWidth);
								Vector3 wallHeight = Vector3.up * floorHeight;
								q0 = lastV3;
								q1 = lastV3 + outerSpace;
								q2 = lastV3 + wallHeight;
								q3 = lastV3 + outerSpace + wallHeight;

								Vector2 UV0 = facadeUVStart;
								Vector2 UV1 = facadeUVStart + new Vector2(openingWidth + bayWallWidth, floorHeight);

								AddPlane (q0, q1, q2, q3, ti, flipped, UV0, UV1);

								Vector2 sideF = new Vector2(1,floorHeight);
								
								//place the front side wall if this column is of a different type to the prev one
								if (!sameAsPrevBayWall && !isFirstColumn) {
									// The left side face is only needed where the previous column
									// is a different bay, since matching bays form one continuous
									// wall.
									Vector3 fc1 = q0 + n0;
									Vector3 fc2 = q2 + n0;
									AddPlane (q2, fc2, q0, fc1, ti, flipped, Vector2.zero, sideF);
								}

								//place the back side wall if this column is of a different type to the next one
								if (!sameAsNextBayWall && !isLastColumn) {
									Vector3 bc1 = q1 + n0;
									Vector3 bc2 = q3 + n0;
									AddPlane (q1, bc1, q3, bc2, ti, flipped, Vector2.zero, sideF);
								}

								// Bottom cap where the design changes from the floor below. At the
								// corner columns it runs along −v1 or v2 instead of n0, so it
								// follows the neighbouring wall.
								if (thisFacade != prevFacade && !isFirstFloor) {
									Vector3 u0 = q0 + (isFirstColumn?-v1:n0);
									Vector3 u1 = q1 + (isLastColumn?v2:n0);
									AddPlane (q0, u0, q1, u1, ti, flipped, Vector2.zero, sideF);
								}

								// Top cap where the design changes on the floor above, with the
								// same corner handling as the bottom cap.
								if (thisFacade != nextFacade && !isLastFloor) {
									Vector3 top0 = q2 + (isFirstColumn?-v1:n0);
									Vector3 top1 = q3 + (isLastColumn?v2:n0);
									AddPlane (q3, top1, q2, top0, ti, flipped, Vector2.zero, sideF);
								}

								// The next bay starts at this column's right edge, and UV x
								// advances by the same width so textures stay continuous.
								lastV3 = q1;
								facadeUVStart.x += openingWidth + bayWallWidth;
							}
							//if it's an opening
							else {

								//generate 16 points for the grid of this bay
								Vector3[] vs = new Vector3[16];

								//bottom row
								vs [0] = lastV3; 
								// Builds a 4×4 grid where index = row × 4 + column. Columns are
								// the bay start, the end of the left wall, the end of the opening
								// and the end of the right wall. Rows are the floor, the opening
								// bottom, the opening top and the floor top. vs[5], vs[6], vs[9]
								// and vs[10] therefore frame the opening.
								vs [1] = vs [0] + openingWallWidth * v0; 
								vs [2] = vs [1] + openingWidth * v0; 
								vs [3] = vs [2] + wallWidth * v0;

								//update for next bay
								lastV3 = sameAsNextBayWall ? vs [2] : vs [3];
								facadeUVStart.x += sameAsNextBayWall ? openingWallWidth + openingWidth : openingWallWidth + openingWidth + wallWidth;
								
								//bottom of the opening
								Vector3 lowerSpacerMove = Vector3.up * lowerSpacerHeight;
								vs [4] = vs [0] + lowerSpacerMove;
								vs [5] = vs [1] + lowerSpacerMove;
								vs [6] = vs [2] + lowerSpacerMove;
								vs [7] = vs [3] + lowerSpacerMove;
								
								//top of the opening
								Vector3 openingMove = Vector3.up * openingHeight;
								vs [8] = vs [4] + openingMove;
								vs [9] = vs [5] + openingMove;
								vs [10] = vs [6] + openingMove;
								vs [11] = vs [7] + openingMove;
								
								//top of the floor
								Vector3 upperSpacerMove = Vector3.up * upperSpacerHeight;
								vs [12] = vs [8] + upperSpacerMove;
								vs [13] = vs [9] + upperSpacerMove;
								vs [14] = vs [10] + upperSpacerMove;
								vs [15] = vs [11] + upperSpacerMove;
								
								//depth offsets of each element
								Vector3 openingDepthV = n0 * currentBay.openingDepth;
								Vector3 crossDepthV = n0 * currentBay.crossDepth;
								Vector3 rowDepthV = n0 * currentBay.rowDepth;
								Vector3 columnDepthV = n0 * currentBay.columnDepth;

								//opening back sheet
								ti = currentBay.GetTexture (BuildrBay.TextureNames.OpeningBackTexture);
								flipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningBackTexture);
								
								// The back sheet fills the opening, set back by openingDepth.
								q0 = vs [5] + openingDepthV;
								q1 = vs [6] + openingDepthV;
								q2 = vs [9] + openingDepthV;
								q3 = vs [10] + openingDepthV;

								Vector2 oUV0 = facadeUVStart + new Vector2(openingWallWidth, lowerSpacerHeight);
								Vector2 oUV1 = oUV0 + new Vector2(openingWidth, openingHeight);

								AddPlane (q0, q1, q2, q3, ti, flipped, oUV0, oUV1);

								//opening left side
								sideDepth = currentBay.columnDepth - currentBay.openingDepth;
								
								if (isFirstColumn) {
									sideDepth = currentBay.openingDepth;
								}
								if (sideDepth != 0) {
									float bezelDepth = (isFirstColumn ? -currentBay.openingDepth : sideDepth);
									Vector3 bv = n0 * bezelDepth;
									Vector3 mp0 = q0 + bv;
									Vector3 mp2 = q2 + bv;
									
									int bezelTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningSideTexture);
									bool bezelFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningSideTexture);
									
									Vector2 s0 = facadeUVStart + new Vector2(0, lowerSpacerHeight);
									Vector2 sL = s0 + new Vector2(bezelDepth, openingHeight);
									
									AddPlane (mp0, q0, mp2, q2, bezelTexture, bezelFlipped, s0, sL);
								}
								
								//opening sill
								frontDepth = currentBay.rowDepth - currentBay.openingDepth;
								// The sill normally runs from the back sheet out to the lower row
								// at rowDepth. With no lower band, a design change from the floor
								// below pushes it to depth 1. On the first floor above a
								// foundation it goes to depth 0, the facade plane.
								if (thisFacade != prevFacade && lowerSpacerHeight == 0) {
									frontDepth = 1f - currentBay.openingDepth;
								}
								if (lowerSpacerHeight == 0 && isFirstFloor && foundationHeight > 0){
									frontDepth = 0f - currentBay.openingDepth;
								}
								
								if (frontDepth != 0) {
									// The sill is skipped when the opening fills the whole floor
									// height, unless the design changed from the floor below.
									if (floorHeight != openingHeight || thisFacade != prevFacade) {
										if (thisFacade != prevFacade && lowerSpacerHeight == 0) {
											frontDepth = 1f - currentBay.openingDepth;
										}
										Vector3 tv = n0 * frontDepth;
										Vector3 mp0 = q0 + tv;
										Vector3 mp1 = q1 + tv;
										
										int sillTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningSillTexture);
										bool sillFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningSillTexture);
										
										Vector2 sT = new Vector2(openingWidth, frontDepth);
										
										AddPlane (mp0, mp1, q0, q1, sillTexture, sillFlipped, Vector2.zero, sT);
									}
								}
								
								//opening top on the last floor
								if (upperSpacerHeight == 0 && isLastFloor) {

									// On the last floor an opening reaching the ceiling gets a cap
									// across its top, running from the back sheet to the facade
									// plane. In the last column it runs along v2 to follow the
									// corner.
									Vector3 bottomDepth = (isLastColumn ? v2 : n0) * -currentBay.openingDepth;
									Vector3 bp0 = q2 + bottomDepth;
									Vector3 bp1 = q3 + bottomDepth;

									int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
									bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);
									Vector2 sB = new Vector2(openingWidth, frontDepth);

									AddPlane (bp1, bp0, q3, q2, rowTexture, rowFlipped, Vector2.zero, sB);
								}
								
								//column left of the opening
								ti = currentBay.GetTexture (BuildrBay.TextureNames.ColumnTexture);
								// The column texture and flip set here are reused for the right
								// column further down.
								flipped = currentBay.IsFlipped(BuildrBay.TextureNames.ColumnTexture);

								// The left column spans the opening's height beside it, between
								// vs[4] and vs[9], set back by columnDepth. The first column stays
								// on the facade plane.
								if (openingWallWidth > 0) {
									
									Vector3 expBackTraverse = (isFirstColumn ? Vector3.zero : columnDepthV);
									
									q0 = vs [4] + expBackTraverse;
									q1 = vs [5] + expBackTraverse;
									q2 = vs [8] + expBackTraverse;
									q3 = vs [9] + expBackTraverse;

									Vector2 wUV0 = facadeUVStart + new Vector2(0f, lowerSpacerHeight);
									Vector2 wUV1 = wUV0 + new Vector2(openingWallWidth, openingHeight);

									AddPlane (q0, q1, q2, q3, ti, flipped, wUV0, wUV1);

									// The left column's bezel reaches openingDepth when the
									// previous bay matches, and depth 1 otherwise. It is never
									// drawn for the first column.
									float sideBase = (sameAsPrevBayWall ? currentBay.openingDepth : 1f);
									sideDepth = sideBase - currentBay.columnDepth;
									
									//left wall bezel
									if (sideDepth != 0 && !isFirstColumn) {
										Vector3 bezelRightLeft = n0 * sideDepth;
										
										Vector3 bp0 = q0 + bezelRightLeft;
										Vector3 bp1 = q2 + bezelRightLeft;
										
										int bezelTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningSideTexture);
										bool bezelFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningSideTexture);

										Vector2 ttUV0 = facadeUVStart + new Vector2(0, lowerSpacerHeight);
										Vector2 ttUV1 = ttUV0 + new Vector2(sideDepth, openingHeight);
										
										AddPlane (bp0, q0, bp1, q2, bezelTexture, bezelFlipped, ttUV0, ttUV1);
									}
									
									// A strip along the bottom edge of the left column covers the
									// step between crossDepth and columnDepth. It needs both bands
									// present and is not drawn in the first column.
									frontDepth = currentBay.crossDepth - currentBay.columnDepth;
									if (frontDepth != 0 && upperSpacerHeight > 0 && lowerSpacerHeight > 0 && !isFirstColumn) {
										Vector3 ceilingFront = n0 * frontDepth;
										Vector3 p0_ = q0 + ceilingFront;
										Vector3 p1_ = q1 + ceilingFront;
										
										int ceilingTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningCeilingTexture);
										bool ceilingFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningCeilingTexture);

										Vector2 yUV0 = new Vector2(openingWallWidth, frontDepth);
										AddPlane (p0_, p1_, q0, q1, ceilingTexture, ceilingFlipped, Vector2.zero, yUV0);
									}
								}
								
								//column right of the opening
								Vector3 wallCrossMove = (isLastColumn ? Vector3.zero : columnDepthV);
								// The right column uses the opening's right edge, between vs[6]
								// and vs[11]. It is skipped when the next bay matches, because
								// that bay's widened left wall covers this span.
								q0 = vs [6] + wallCrossMove;
								q1 = vs [7] + wallCrossMove;
								q2 = vs [10] + wallCrossMove;
								q3 = vs [11] + wallCrossMove;

								if (!sameAsNextBayWall || isLastColumn) {
									if (wallWidth > 0) {
										Vector2 ccUV0 = facadeUVStart + new Vector2(openingWallWidth + openingWidth, lowerSpacerHeight);
										Vector2 ccUV1 = ccUV0 + new Vector2(wallWidth, openingHeight);
										AddPlane (q0, q1, q2, q3, ti, flipped, ccUV0, ccUV1);
									}
								}

								//opening right side
								sideDepth = currentBay.openingDepth - currentBay.columnDepth;
								// The right reveal runs from the right column (or the facade plane
								// in the last column) to the back sheet. Both cases land at
								// openingDepth.
								if (isLastColumn) {
									sideDepth = currentBay.openingDepth;
								}
								if (sideDepth != 0) {
									Vector3 cbl = n0 * sideDepth;
									Vector3 cbp0 = q0 + cbl;
									Vector3 cbp2 = q2 + cbl;

									int bezelTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningSideTexture);
									bool bezelFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningSideTexture);

									Vector2 c0 = facadeUVStart + new Vector2(0f, lowerSpacerHeight);
									Vector2 cL = c0 + new Vector2(sideDepth, openingHeight);
									
									AddPlane (cbp0, q0, cbp2, q2, bezelTexture, bezelFlipped, c0, cL);
								}

								// Where the next bay differs, the right column gets a bottom strip
								// and an edge face at its right end that closes it off to depth 1.
								if (!sameAsNextBayWall && !isLastColumn && wallWidth > 0) {
									frontDepth = currentBay.crossDepth - currentBay.columnDepth;
									if (frontDepth != 0 && upperSpacerHeight > 0 && lowerSpacerHeight > 0) {
										Vector3 wallUDv = n0 * frontDepth;
										Vector3 p0_ = q0 + wallUDv;
										Vector3 p1_ = q1 + wallUDv;
										
										int ceilingTexture = currentBay.GetTexture (BuildrBay.TextureNames.OpeningCeilingTexture);
										bool ceilingFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.OpeningCeilingTexture);

										Vector2 ceilingUV = new Vector2(frontDepth, wallWidth);

										AddPlane (p1_, q1, p0_, q0, ceilingTexture, ceilingFlipped, Vector2.zero, ceilingUV);
									}

									edgeDepth = 1f - currentBay.columnDepth;
									if (edgeDepth > 0) {
										Vector3 xcBezelDeepV = n0 * edgeDepth;
										Vector3 p0_ = q1 + xcBezelDeepV;
										Vector3 p1_ = q3 + xcBezelDeepV;
										
										int columnTexture = currentBay.GetTexture (BuildrBay.TextureNames.ColumnTexture);
										bool columnFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.ColumnTexture);
										
										Vector2 CCBezelDeepV0 = facadeUVStart + new Vector2(0, lowerSpacerHeight);
										Vector2 CCBezelDeepV1 = CCBezelDeepV0 + new Vector2(edgeDepth, openingHeight);

										AddPlane (p1_, q3, p0_, q1, columnTexture, columnFlipped, CCBezelDeepV0, CCBezelDeepV1);
									}
								}

								//rows below and above the opening
								ti = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
								// Rows are the bands below and above the opening, set back by
								// rowDepth and spanning only the opening's width.
								flipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

								q0 = vs [1] + rowDepthV;
								q1 = vs [2] + rowDepthV;
								q2 = vs [5] + rowDepthV;
								q3 = vs [6] + rowDepthV;

								if (lowerSpacerHeight > 0) {
									Vector2 rUV0 = facadeUVStart + new Vector2(openingWallWidth, 0f);
									Vector2 rUV1 = rUV0 + new Vector2(openingWidth, lowerSpacerHeight);
									AddPlane (q0, q1, q2, q3, ti, flipped, rUV0, rUV1);
								}

								// The row side runs to crossDepth, or in the first column back to
								// the facade plane. The sideDepth computed here is also used for
								// the upper row's side below.
								sideDepth = (isFirstColumn ? 1f : currentBay.crossDepth) - currentBay.rowDepth;
								if (sideDepth != 0) {
									Vector3 rowSide = n0 * (isFirstColumn ? 0f - currentBay.rowDepth : sideDepth);
									Vector3 rp0 = q0 + rowSide;
									Vector3 rp2 = q2 + rowSide;

									int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
									bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

									Vector2 rsUV0 = facadeUVStart + new Vector2(0f, 0f);
									Vector2 rsUV1 = rsUV0 + new Vector2(sideDepth, lowerSpacerHeight);
									AddPlane (rp0, q0, rp2, q2, rowTexture, rowFlipped, rsUV0, rsUV1);
								}

								// The front face under the lower row runs to depth 1, or to the
								// facade plane on the first floor above a foundation. It is drawn
								// only on the first floor or where the design changes from below.
								frontDepth = 1f - currentBay.rowDepth;
								if (isFirstFloor && foundationHeight > 0) {
									frontDepth = 0f - currentBay.rowDepth;
								}
								if (frontDepth != 0) {
									if (thisFacade != prevFacade || isFirstFloor) {
										if (lowerSpacerHeight > 0) {
											Vector3 rowFront = n0 * frontDepth;
											Vector3 rp0 = q0 + rowFront;
											Vector3 rp1 = q1 + rowFront;

											int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
											bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

											Vector2 rfUV = new Vector2(openingWidth, frontDepth);
											AddPlane (rp0, rp1, q0, q1, rowTexture, rowFlipped, Vector2.zero, rfUV);
										}
									}
								}

								// The upper row sits between the opening top and the floor top,
								// from vs[9] to vs[14].
								q0 = vs [9] + rowDepthV;
								q1 = vs [10] + rowDepthV;
								q2 = vs [13] + rowDepthV;
								q3 = vs [14] + rowDepthV;

								if (upperSpacerHeight > 0) {
									Vector2 upperRowUV0 = facadeUVStart + new Vector2(openingWallWidth, lowerSpacerHeight + openingHeight);
									Vector2 upperRowUV1 = upperRowUV0 + new Vector2(openingWidth, upperSpacerHeight);
									AddPlane (q0, q1, q2, q3, ti, flipped, upperRowUV0, upperRowUV1);
								}

								if (sideDepth != 0) {
									float rowSideDepth = (isFirstColumn ? 0f - currentBay.rowDepth : sideDepth);
									Vector3 rowSide = n0 * rowSideDepth;
									Vector3 rp0 = q0 + rowSide;
									Vector3 rp2 = q2 + rowSide;

									int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
									bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

									Vector2 rsUV0 = facadeUVStart + new Vector2(0f, upperSpacerHeight);
									Vector2 rsUV1 = rsUV0 + new Vector2(rowSideDepth, upperSpacerHeight);
									AddPlane (rp0, q0, rp2, q2, rowTexture, rowFlipped, rsUV0, rsUV1);
								}

								// The underside of the upper row bridges rowDepth and openingDepth
								// above the opening. It is skipped when the opening fills the
								// floor, unless this is the last floor with an upper band.
								frontDepth = currentBay.openingDepth - currentBay.rowDepth;
								if (frontDepth != 0) {
									if (floorHeight != openingHeight || isLastFloor && upperSpacerHeight > 0) {
										Vector3 cwtv = n0 * frontDepth;
										Vector3 cwtp0 = q0 + cwtv;
										Vector3 cwtp1 = q1 + cwtv;

										int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
										bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

										Vector2 cwUV = new Vector2(openingWidth, frontDepth);
										AddPlane (cwtp0, cwtp1, q0, q1, rowTexture, rowFlipped, Vector2.zero, cwUV);
									}
								}

								// The top of the upper row is capped on the last floor, where it
								// closes back to the facade plane, and wherever the floor above
								// uses another design, where it reaches depth 1.
								if (isLastFloor || thisFacade != nextFacade) {
									if (upperSpacerHeight > 0) {
										float bezelUnderDeep = 1f - currentBay.rowDepth;
										if (isLastFloor) {
											bezelUnderDeep = -currentBay.rowDepth;
										}
										if (bezelUnderDeep != 0) {
											Vector3 bv = (isLastColumn ? v2 : n0) * bezelUnderDeep;
											Vector3 cbp0 = q2 + bv;
											Vector3 cbp1 = q3 + bv;

											int rowTexture = currentBay.GetTexture (BuildrBay.TextureNames.RowTexture);
											bool rowFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.RowTexture);

											Vector2 rowTopUV = new Vector2(openingWidth, bezelUnderDeep);
											AddPlane (cbp1, cbp0, q3, q2, rowTexture, rowFlipped, Vector2.zero, rowTopUV);
										}
									}
								}

								//cross pieces left of the opening
								ti = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
								// Cross pieces are the corner blocks beside the rows, below and
								// above the left wall, set back by crossDepth except in the first
								// column.
								flipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

								Vector3 crossMove = (isFirstColumn ? Vector3.zero : crossDepthV);

								q0 = vs [0] + crossMove;
								q1 = vs [1] + crossMove;
								q2 = vs [4] + crossMove;
								q3 = vs [5] + crossMove;

								Vector2 crossUV0 = facadeUVStart + new Vector2(0f, 0f);
								Vector2 crossUV1 = crossUV0 + new Vector2(openingWallWidth, lowerSpacerHeight);

								AddPlane (q0, q1, q2, q3, ti, flipped, crossUV0, crossUV1);

								// The cross-piece side reaches rowDepth when the previous bay
								// matches, and depth 1 otherwise. The same sideDepth is used for
								// the upper left block below.
								float crossBase = (sameAsPrevBayWall ? currentBay.rowDepth : 1f);
								sideDepth = crossBase - currentBay.crossDepth;
								if (sideDepth != 0 && !isFirstColumn) {
									Vector3 crossSide = n0 * sideDepth;
									Vector3 cp0 = q0 + crossSide;
									Vector3 cp2 = q2 + crossSide;

									int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
									bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

									Vector2 btUV = new Vector2(sideDepth, lowerSpacerHeight);
									AddPlane (cp0, q0, cp2, q2, crossTexture, crossFlipped, Vector2.zero, btUV);
								}

								// The bottom face of the lower left block appears only where the
								// design changes from the floor below. In the first column it
								// turns along −v1.
								frontDepth = 1f - currentBay.crossDepth;
								if (frontDepth != 0 && thisFacade != prevFacade) {
									Vector3 backBezel = (isFirstColumn ? -v1 : n0) * frontDepth;
									Vector3 cp0 = q0 + backBezel;
									Vector3 cp1 = q1 + backBezel;

									int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
									bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

									Vector2 bbUV = new Vector2(openingWallWidth, frontDepth);
									AddPlane (cp0, cp1, q0, q1, crossTexture, crossFlipped, Vector2.zero, bbUV);
								}

								// The upper left block spans from the opening top to the floor
								// top, between vs[8] and vs[13].
								q0 = vs [8] + crossMove;
								q1 = vs [9] + crossMove;
								q2 = vs [12] + crossMove;
								q3 = vs [13] + crossMove;

								Vector2 upperCrossUV0 = facadeUVStart + new Vector2(0f, lowerSpacerHeight + openingHeight);
								Vector2 upperCrossUV1 = upperCrossUV0 + new Vector2(openingWallWidth, upperSpacerHeight);

								AddPlane (q0, q1, q2, q3, ti, flipped, upperCrossUV0, upperCrossUV1);

								if (sideDepth != 0 && !isFirstColumn) {
									Vector3 crossSide = n0 * sideDepth;
									Vector3 cp0 = q0 + crossSide;
									Vector3 cp2 = q2 + crossSide;

									int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
									bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

									Vector2 baUV = new Vector2(sideDepth, upperSpacerHeight);
									AddPlane (cp0, q0, cp2, q2, crossTexture, crossFlipped, Vector2.zero, baUV);
								}

								// This face bridges crossDepth and columnDepth at the bottom of
								// the upper left block, where the left column meets it.
								frontDepth = currentBay.columnDepth - currentBay.crossDepth;
								if (frontDepth != 0 && lowerSpacerHeight > 0 && !isFirstColumn) {
									Vector3 cfv = n0 * frontDepth;
									Vector3 cp0 = q0 + cfv;
									Vector3 cp1 = q1 + cfv;

									int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
									bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

									Vector2 cfUV = new Vector2(openingWallWidth, frontDepth);
									AddPlane (cp0, cp1, q0, q1, crossTexture, crossFlipped, Vector2.zero, cfUV);
								}

								// The top cap of the upper left block closes to the facade plane
								// on the last floor and to depth 1 under a different design above.
								if (isLastFloor || thisFacade != nextFacade) {
									if (upperSpacerHeight > 0 && !isFirstColumn) {
										float topCrossDepth = 1f - currentBay.crossDepth;
										if (isLastFloor) {
											topCrossDepth = -currentBay.crossDepth;
										}
										if (topCrossDepth != 0) {
											Vector3 topCrossDir = (isFirstColumn ? v1 : n0);
											Vector3 tcv = topCrossDir * topCrossDepth;
											Vector3 cp2 = q2 + tcv;
											Vector3 cp3 = q3 + tcv;

											int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
											bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

											Vector2 tcUV = new Vector2(openingWallWidth, topCrossDepth);
											AddPlane (cp3, cp2, q3, q2, crossTexture, crossFlipped, Vector2.zero, tcUV);
										}
									}
								}

								//cross pieces right of the opening
								if (!sameAsNextBayWall || isLastColumn) {
									// The right cross blocks follow the same skip rule as the
									// right column. In the last column crossDepthV is zeroed so
									// they sit on the facade plane. crossDepthV is local to this
									// bay, so the change does not carry over.
									if (wallWidth > 0) {
										if (isLastColumn) {
											crossDepthV = Vector3.zero;
										}
										q0 = vs [2] + crossDepthV;
										q1 = vs [3] + crossDepthV;
										q2 = vs [6] + crossDepthV;
										q3 = vs [7] + crossDepthV;

										Vector2 UUV0 = facadeUVStart + new Vector2(openingWallWidth + openingWidth, 0f);
										Vector2 UUV1 = UUV0 + new Vector2(wallWidth, lowerSpacerHeight);
										AddPlane (q0, q1, q2, q3, ti, flipped, UUV0, UUV1);

										// The side of the right blocks runs from crossDepth to
										// rowDepth, or in the last column from the plane to
										// rowDepth.
										sideDepth = (isLastColumn ? currentBay.rowDepth : currentBay.rowDepth - currentBay.crossDepth);
										if (sideDepth != 0) {
											Vector3 lwrb = n0 * sideDepth;
											Vector3 rbp0 = q0 + lwrb;
											Vector3 rbp1 = q2 + lwrb;

											int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
											bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

											Vector2 lwrbUV0 = new Vector2(sideDepth, lowerSpacerHeight);
											AddPlane (rbp0, q0, rbp1, q2, crossTexture, crossFlipped, Vector2.zero, lwrbUV0);
										}

										// The bottom face of the lower right block appears only
										// under a design change. In the last column it runs along
										// v2.
										frontDepth = 1f - currentBay.crossDepth;
										if (frontDepth != 0 && thisFacade != prevFacade) {
											Vector3 shiftCrossTraverse = (isLastColumn ? v2 : n0);
											Vector3 cp0 = q0 + shiftCrossTraverse * frontDepth;
											Vector3 cp1 = q1 + shiftCrossTraverse * frontDepth;

											int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
											bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

											Vector2 frontUV = new Vector2(frontDepth, wallWidth);
											AddPlane (cp1, q1, cp0, q0, crossTexture, crossFlipped, Vector2.zero, frontUV);
										}

										// Where the next bay differs, the lower right block is
										// closed at its right end, out to depth 1.
										if (!sameAsNextBayWall && !isLastColumn) {
											edgeDepth = 1f - currentBay.crossDepth;
											if (edgeDepth != 0) {
												Vector3 edv = n0 * edgeDepth;
												Vector3 ep1 = q1 + edv;
												Vector3 ep3 = q3 + edv;

												int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
												bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

												Vector2 edUV = new Vector2(edgeDepth, lowerSpacerHeight);
												AddPlane (ep3, q3, ep1, q1, crossTexture, crossFlipped, Vector2.zero, edUV);
											}
										}

										// The upper right block spans from the opening top to the
										// floor top on the right wall, between vs[10] and vs[15].
										q0 = vs [10] + crossDepthV;
										q1 = vs [11] + crossDepthV;
										q2 = vs [14] + crossDepthV;
										q3 = vs [15] + crossDepthV;

										Vector2 eUUV0 = facadeUVStart + new Vector2(openingWallWidth + openingWidth, lowerSpacerHeight + openingHeight);
										Vector2 eUUV1 = eUUV0 + new Vector2(wallWidth, upperSpacerHeight);
										AddPlane (q0, q1, q2, q3, ti, flipped, eUUV0, eUUV1);

										sideDepth = (isLastColumn ? currentBay.rowDepth : currentBay.rowDepth - currentBay.crossDepth);
										if (sideDepth != 0) {
											Vector3 crossSide = n0 * sideDepth;
											Vector3 rbp0 = q0 + crossSide;
											Vector3 rbp1 = q2 + crossSide;

											int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
											bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

											Vector2 crossSideUV = new Vector2(sideDepth, upperSpacerHeight);
											AddPlane (rbp0, q0, rbp1, q2, crossTexture, crossFlipped, Vector2.zero, crossSideUV);
										}

										// In the last column frontDepth is 0, so this face is only
										// drawn between bays.
										frontDepth = (isLastColumn ? 0f : currentBay.columnDepth - currentBay.crossDepth);
										if (frontDepth != 0) {
											Vector3 crossFront = (isLastColumn ? -v2 : n0) * frontDepth;
											Vector3 cp0 = q0 + crossFront;
											Vector3 cp1 = q1 + crossFront;

											int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
											bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

											Vector2 frontUV = new Vector2(frontDepth, wallWidth);
											AddPlane (cp1, q1, cp0, q0, crossTexture, crossFlipped, Vector2.zero, frontUV);
										}

										// The top cap of the upper right block is drawn on the
										// last floor or under a design change, but never in the
										// last column.
										if (isLastFloor || thisFacade != nextFacade) {
											if (!isLastColumn) {
												float topCrossDepth = 1f - currentBay.crossDepth;
												if (topCrossDepth != 0) {
													Vector3 tcv = (isLastColumn ? -v2 : n0) * topCrossDepth;
													Vector3 cp2 = q2 + tcv;
													Vector3 cp3 = q3 + tcv;

													int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
													bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

													Vector2 tcUV = new Vector2(wallWidth, topCrossDepth);
													AddPlane (cp3, cp2, q3, q2, crossTexture, crossFlipped, Vector2.zero, tcUV);
												}
											}
										}

										// This closes the upper right block's right end where the
										// next bay differs, matching the lower block's edge face.
										if (!sameAsNextBayWall && !isLastColumn) {
											edgeDepth = 1f - currentBay.crossDepth;
											if (edgeDepth != 0) {
												Vector3 edv = n0 * edgeDepth;
												Vector3 ep1 = q1 + edv;
												Vector3 ep3 = q3 + edv;

												int crossTexture = currentBay.GetTexture (BuildrBay.TextureNames.CrossTexture);
												bool crossFlipped = currentBay.IsFlipped(BuildrBay.TextureNames.CrossTexture);

												Vector2 edUV = new Vector2(edgeDepth, upperSpacerHeight);
												AddPlane (ep3, q3, ep1, q1, crossTexture, crossFlipped, Vector2.zero, edUV);
											}
										}
									}
								}
							}
						}
					}
					else {
						//plain wall across the whole facade
						Vector3 facadeSpan = v0 * facadeLength;
						// A floor without bays is one wall quad across the whole facade. Its
						// texture always comes from simpleBay, even for patterned designs.
						Vector3 floorSpan = Vector3.up * floorHeight;
						Vector3 hp0 = floorV3;
						Vector3 hp1 = floorV3 + facadeSpan;
						Vector3 hp2 = floorV3 + floorSpan;
						Vector3 hp3 = floorV3 + facadeSpan + floorSpan;

						int wallTexture = thisFacade.simpleBay.GetTexture (BuildrBay.TextureNames.WallTexture);
						bool wallFlipped = thisFacade.simpleBay.IsFlipped (BuildrBay.TextureNames.WallTexture);
						Vector2 wallUV0 = facadeUVStart;
						Vector2 wallUV1 = facadeUVStart + new Vector2(facadeLength, floorHeight);
						AddPlane (hp0, hp1, hp2, hp3, wallTexture, wallFlipped, wallUV0, wallUV1);

						//close the top if the floor above has openings
						if (nextFacade.hasWindows && !isLastFloor) {
							// When the floor above has openings, this strip closes the top of the
							// plain wall. It runs along −v1 and v2 at the ends so it meets both
							// neighbouring facades.
							Vector3 topLeft = hp2 - v1;
							Vector3 topRight = hp3 + v2;
							Vector2 topUV = new Vector2(facadeLength, 1f);
							AddPlane (hp3, topRight, hp2, topLeft, wallTexture, wallFlipped, Vector2.zero, topUV);
						}
					}
				}
			}

			// The underside is the volume's footprint, dropped by foundationHeight from the plan
			// point heights, with all UVs zero.
			if (data.drawUnderside) {
				Vector3 off = Vector3.down * data.foundationHeight;
				
				Vector3[] vertices = new Vector3[points];
				
				Vector2[] uvs = new Vector2[points];
				for (int v = 0; v < points; v++) {
					vertices [v] = plan.points [tVolume.points [v]].vector3 + off;
					uvs [v] = Vector2.zero;
				}
				
				List<int> tris = new List<int>(plan.GetTrianglesBySectorBase(t));
				// Reversing the flat index list reverses each triple, for example [a,b,c] to
				// [c,b,a]. This flips the winding of every triangle so the footprint faces the
				// other way.
				tris.Reverse ();
				
				// The underside texture comes from whatever design the last floor of this volume's
				// last facade used.
				int undersideTexture = thisFacade.GetTexture (BuildrFacadeDesign.textureNames.columnTexture);
				
				mesh.AddData (vertices, uvs, tris.ToArray (), undersideTexture);
			}
		}

		// Clearing the statics ends the build state, so AddPlane cannot be called again until the
		// next Build.
		data = null;
		mesh = null;
		textures = null;
	}

		/// <summary>
		/// Converts a world-unit UV range into tiling for the given texture. For a tiled texture,
		/// both ends are divided by textureUnitSize. A patterned texture then snaps the start down
		/// and the end up to whole tile units, with the end at least one unit. A non-tiled texture
		/// ignores the range and uses 0 to (tiledX, tiledY).
		/// </summary>
		private static void AddPlane (Vector3 w0, Vector3 w1, Vector3 w2, Vector3 w3, int subMesh, bool flipped, Vector2 uvStart, Vector2 uvEnd)
		{
			BuildrTexture bTexture = textures [subMesh];

			Vector2 UV0 = uvStart;
			Vector2 UV1 = uvEnd;
			//convert units to square unit count
			if(bTexture.tiled){
				UV0 = new Vector2(uvStart.x*(1/bTexture.textureUnitSize.x),uvStart.y*(1/bTexture.textureUnitSize.y));
				UV1 = new Vector2(uvEnd.x*(1/bTexture.textureUnitSize.x), uvEnd.y*(1/bTexture.textureUnitSize.y));
				
				if(bTexture.patterned){
					Vector2 unit =  bTexture.tileUnitUV;
					// For example, with unit size 1 and tile unit 0.5, a start of 2.3 becomes
					// floor(4.6) × 0.5 = 2.0 and an end of 3.1 becomes ceil(6.2) × 0.5 = 3.5.
					UV0.x = Mathf.Max(Mathf.Floor(UV0.x / unit.x),0) * unit.x;
					UV0.y = Mathf.Max(Mathf.Floor(UV0.y / unit.y),0) * unit.y;
					UV1.x = Mathf.Max(Mathf.Ceil(UV1.x / unit.x),1) * unit.x;
					UV1.y = Mathf.Max(Mathf.Ceil(UV1.y / unit.y),1) * unit.y;
				}
			}else{
				UV0 = Vector2.zero;
				UV1.x = bTexture.tiledX;
				UV1.y = bTexture.tiledY;
			}


			//this thing has trouble with non uniform scales for non tiled textures
			if (!flipped) {
				mesh.AddPlane (w0, w1, w2, w3, UV0, UV1, subMesh);
			} else {
				// A flipped texture swaps the u and v axes and passes the corners rotated as w2,
				// w0, w3, w1, which turns the texture a quarter turn on the same quad.
				UV0 = new Vector2(UV0.y,UV0.x);
				UV1 = new Vector2(UV1.y,UV1.x);
				mesh.AddPlane (w2, w0, w3, w1, UV0, UV1, subMesh);
			}
	}

	/// <summary>
	/// Same as the overload above, but with no UV range passed in. The range is taken from the
	/// quad's own edge lengths: w0→w1 for width and w0→w2 for height. The start is always zero, and
	/// patterned textures round the end up with no minimum.
	/// </summary>
	private static void AddPlane (Vector3 w0, Vector3 w1, Vector3 w2, Vector3 w3, int subMesh, bool flipped)
	{
			BuildrTexture bTexture = textures [subMesh];

			Vector2 UV0 = Vector2.zero;
			Vector2 UV1 = Vector2.one;

			//convert units to square unit count
			if(bTexture.tiled){

				float width = Vector3.Distance(w0,w1);
				float height = Vector3.Distance(w0,w2);

				UV1 = new Vector2(width*(1/(bTexture.textureUnitSize.x)),height*(1/(bTexture.textureUnitSize.y)));

				if(bTexture.patterned){
					Vector2 unit =  bTexture.tileUnitUV;
					UV1.x = Mathf.Ceil(UV1.x / unit.x) * unit.x;
					UV1.y = Mathf.Ceil(UV1.y / unit.y) * unit.y;
				}
			}else{
				UV1.x = bTexture.tiledX;
				UV1.y = bTexture.tiledY;
			}

			if (!flipped) {
				mesh.AddPlane (w0, w1, w2, w3, UV0, UV1, subMesh);
			} else {
				UV0 = new Vector2(UV0.y,UV0.x);
				UV1 = new Vector2(UV1.y,UV1.x);
				mesh.AddPlane (w2, w0, w3, w1, UV0, UV1, subMesh);
			}
	}

}
