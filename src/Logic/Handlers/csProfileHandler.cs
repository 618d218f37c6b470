/*
 * Builds solid profile breps by sweeping cross-section curves along picked stretches of selected
 * curves, trims their ends with cutter breps, adds them to the Rhino document with user-string
 * attributes, and moves profiles that already exist. GetCrossSectionCurves supplies the section
 * curves, which are drawn around the WorldXY origin. GetBreps places them on each curve's plane
 * and sweeps them along the stretch that GetCurveInterval returns. ApplyEndTypes then trims the
 * ends, falling back to ApplyCurveSplit, which nudges the cutter until GetResultOfCurveSplit
 * reports a solid. AddToDocAndSetAttrs expects its lists to be index-aligned, and MoveProfiles
 * keeps the document objects and the stored profile data in step.
 */
using TalnoLor.Logic;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using SteelerLicense;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TalnoLor.Logic.Handlers
{
    internal class csProfileHandler
	{
		/// <summary>
		/// selCrvRefs[i] pairs with crvPlanes[i]. Start and end points are looked up by ObjectId,
		/// and First() throws if a curve has no entry. A curve whose sweep yields no brep is
		/// skipped, so the result can be shorter than selCrvRefs. An end-cut failure shows a
		/// message and throws, which aborts every curve.
		/// </summary>
		internal static List<Brep> GetBreps(Curve[] crossSectionCrvs, List<ObjRef> selCrvRefs, List<(ObjRef, Point3d)> startPtList, List<(ObjRef, Point3d)> endPtList, List<Plane> crvPlanes, string startCut, string endCut, double w1, double h1, double h1Real, double w2, string type)
        {
            List<Plane> transCrvPlanes = new List<Plane>(crvPlanes);
			List<Brep> profileBreps = new List<Brep>();
			for (int i = 0; i < selCrvRefs.Count; i++)
			{
				// The section curves are copied for each curve because Transform and Translate
				// change them in place; reusing them would stack each curve's placement on top of
				// the one before.
				Curve[] recentCSCrvs = crossSectionCrvs.Select(r => r.DuplicateCurve()).ToArray();
				Point3d point3d = startPtList.Where(r => r.Item1.ObjectId == selCrvRefs[i].ObjectId).First().Item2;
				Point3d point3d2 = endPtList.Where(r => r.Item1.ObjectId == selCrvRefs[i].ObjectId).First().Item2;
				Curve curveInterval = csProfileHandler.GetCurveInterval(selCrvRefs[i].Curve(), point3d, point3d2);
                // Maps the origin-centred sections onto the curve's plane, then shifts them by the
                // picked start minus the curve start. For example, a curve starting at (0,0,0)
                // with a pick at (50,0,0) moves them by (50,0,0).
                for (int j = 0; j < recentCSCrvs.Length; j++)
                    recentCSCrvs[j].Transform(Transform.PlaneToPlane(Plane.WorldXY, transCrvPlanes[i]));
                for (int k = 0; k < recentCSCrvs.Length; k++)
					recentCSCrvs[k].Translate(point3d - selCrvRefs[i].Curve().PointAtStart);

                Brep[] moveSweeppedBreps;
				// One section curve gives a single sweep. With two or more, "BP" builds a box from
				// the first two. Any other type becomes a thick pipe.
				if (recentCSCrvs.Count() == 1)
					moveSweeppedBreps = Brep.CreateFromSweep(curveInterval, recentCSCrvs, true, 0.1);

				else
				{
                    if (type == "BP")
                        moveSweeppedBreps = GetBoxProfileBrep(curveInterval, recentCSCrvs);

                    else
                    {
                        // The radii are read from the untransformed crossSectionCrvs, so the
                        // distance to the world origin is a radius. For example, origin-centred
                        // circles of radius 30 and 25 give outer 30 and inner 25.
                        crossSectionCrvs[0].ClosestPoint(Point3d.Origin, out double param);
                        double outerRadius = crossSectionCrvs[0].PointAt(param).DistanceTo(Point3d.Origin);
                        crossSectionCrvs[1].ClosestPoint(Point3d.Origin, out double param2);
                        double innerRadius = crossSectionCrvs[1].PointAt(param2).DistanceTo(Point3d.Origin);
                        moveSweeppedBreps = Brep.CreateThickPipe(curveInterval, outerRadius, innerRadius, true, PipeCapMode.Flat, true, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
                    }
                }
                // Null results are dropped; if nothing is left, this curve produces no profile.
                moveSweeppedBreps = moveSweeppedBreps.Where(r => r != null).ToArray();
				if (moveSweeppedBreps.Count() == 0)
					continue;
                if (type != "BP")
                {
                    // CapPlanarHoles returns null when it fails, so the uncapped brep is restored
                    // in that case.
                    Brep tmp = moveSweeppedBreps[0]; // backup in case capping fails
                    moveSweeppedBreps[0] = moveSweeppedBreps[0].CapPlanarHoles(0.1);
                    if (moveSweeppedBreps[0] == null)
                        moveSweeppedBreps[0] = tmp;
                }


                double startCrvParam;
				curveInterval.ClosestPoint(point3d, out startCrvParam);
				double param3;
				curveInterval.ClosestPoint(point3d2, out param3);
				// copyPlane receives the same shift as the section curves, so it sits on the
				// sweep's start section.
				Plane copyPlane = new Plane(transCrvPlanes[i]);
				bool translationSuccess = copyPlane.Translate(point3d - selCrvRefs[i].Curve().PointAtStart);
				Plane copySelPlane = new Plane(copyPlane);
				Plane copySelPlane2 = new Plane(copyPlane);
				// The two origin terms cancel, so the shift is point3d2 - point3d. The half turn
				// about Y flips the plane's X and Z axes, so the end cutter built from this
				// transform faces back along the profile.
				copySelPlane2.Translate(point3d2 - copyPlane.Origin - (point3d - copyPlane.Origin));
                copySelPlane2.Rotate(Math.PI, copySelPlane2.YAxis);
				Transform transformation = Transform.PlaneToPlane(copySelPlane, copySelPlane2);
				
				// reverseDir is true when the start tangent is closer to -normal than to normal.
				// For example, a tangent equal to -normal gives startDeg = π and endDeg = 0, so it
				// is reversed.
				Vector3d tangent = selCrvRefs[i].Curve().TangentAtStart;
                double startDeg = Math.Abs(Vector3d.VectorAngle(tangent, copyPlane.Normal));
				double endDeg = Math.Abs(Vector3d.VectorAngle(tangent, -copyPlane.Normal));
				bool reverseDir = startDeg > endDeg;
				try
				{
					moveSweeppedBreps[0] = ApplyEndTypes(moveSweeppedBreps[0], copyPlane, startCut, endCut, w1, h1, transformation, Rhino.Geometry.Transform.Unset, reverseDir);
					if (!moveSweeppedBreps[0].IsValid)
                        throw new Exception();
				}
				catch
				{
                    csLogger.showMB("Failed to apply endcut(s)! Please change them to 'A' type.");
                    throw new Exception();
				}

                // Tags the brep with the Guid of the curve it was swept along.
                moveSweeppedBreps[0].SetUserString("NSConnectedCurveGuid", selCrvRefs[i].ObjectId.ToString());
                profileBreps.Add(moveSweeppedBreps[0]);
			}
			return profileBreps;
		}
        /// <summary>
        /// Sweeps the first two section curves into two walls, builds planar breps from all the
        /// section curves, merges the three, and caps the result. Each [0] index throws if that
        /// call returns no brep. A failed cap yields a null entry, which GetBreps filters out.
        /// </summary>
        public static Brep[] GetBoxProfileBrep(Curve crvInterval, Curve[] recentCSCrvs)
        {
            Brep sideBrepA = Brep.CreateFromSweep(crvInterval, recentCSCrvs[0], true, 0.1)[0];
            Brep sideBrepB = Brep.CreateFromSweep(crvInterval, recentCSCrvs[1], true, 0.1)[0];
            Brep planarBrepA = Brep.CreatePlanarBreps(recentCSCrvs, 0.1)[0];

            Brep joinedBrep = Brep.MergeBreps(new Brep[]{ sideBrepA, sideBrepB, planarBrepA }, 0.1);
            joinedBrep = joinedBrep.CapPlanarHoles(0.1);
            return new Brep[] { joinedBrep };
        }

		/// <summary>
		/// Leaves the brep unchanged when both cuts are empty or "None"; otherwise it cuts a
		/// duplicate. The start cut is applied first, and the end cut is applied to that result.
		/// The cutters are built at WorldXY and moved onto start and end planes, both offset 0.095
		/// along their Z.
		/// </summary>
		private static Brep ApplyEndTypes(Brep _brep, Plane plane, string startCut, string endCut, double w1, double h1, Transform xform, Transform mirrorXform, bool reverseDir)
        {
			if ((startCut == "" || startCut == "None") && (endCut == "" || endCut == "None"))
				return _brep;
			Brep _dupBrep_ = _brep.DuplicateBrep();
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			double tol = 0.1;
			Plane startPlane = new Plane(plane);
			Plane endPlane = new Plane(plane);
			endPlane.Transform(xform);
            startPlane.Translate(0.095 * startPlane.ZAxis);
            endPlane.Translate(0.095 * endPlane.ZAxis);
            Brep startCutterBrep = csStiffenerHandler.getCutterBrep(startCut, tol, h1, w1, 0, 0, 0, _dupBrep_, startPlane);
			Brep endCutterBrep = csStiffenerHandler.getCutterBrep(endCut, tol, h1, w1, 0, 0, 0, _dupBrep_, endPlane);
			bool flag;
			Brep result = _dupBrep_;
			if (startCutterBrep != null)
			{
				Brep startDupCutterBrep = startCutterBrep.DuplicateBrep();
				Plane startDupCutterPlane = new Plane(startPlane);
				Vector3d copyZAxis = startDupCutterPlane.ZAxis;
				startDupCutterBrep.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, startDupCutterPlane));
				// Mirroring through its own plane makes the cutter extend along -Z, and the -0.2
				// move then puts its plane at 0.095 − 0.2 = −0.105 along the original Z. copyZAxis
				// is flipped so that ApplyCurveSplit nudges the cutter in the matching direction.
				if (reverseDir)
				{
					startDupCutterBrep.Transform(Rhino.Geometry.Transform.Mirror(startDupCutterPlane));
					startDupCutterBrep.Transform(Rhino.Geometry.Transform.Translation(-0.2 * startDupCutterPlane.ZAxis));
					copyZAxis = -startDupCutterPlane.ZAxis;
				}
				// Each piece is capped and failed caps are dropped. A single remaining piece means
				// the cut did not separate anything, so a boolean split is tried. If no valid
				// piece exists, the curve-split fallback is used.
				Brep[] remainingBreps = _dupBrep_.Split(startDupCutterBrep, 0.1);
				remainingBreps = remainingBreps.Select(r => r.CapPlanarHoles(0.1)).Where(r => r != null).ToArray();
				if (remainingBreps.Count() == 1)
				{
					remainingBreps = Brep.CreateBooleanSplit(_dupBrep_, startDupCutterBrep, 0.1);
				}
				if (remainingBreps.Length == 0 || remainingBreps.FirstOrDefault(r => r.IsValid) == null)
				{
					remainingBreps = ApplyCurveSplit(_dupBrep_, startDupCutterBrep, copyZAxis);
				}
				// Total edge length is used as the size measure, with the largest piece first.
				// flag is false if any piece is a sliver under 0.1, or if there are no pieces; in
				// that case the curve-split result is taken.
				var vm = remainingBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
				flag = vm.Where(r => r.Item2 < 0.1).Select(r => r.Item1).FirstOrDefault() == null;
				if (remainingBreps.Count() == 0)
					flag = false;
				if (!flag)
				{
					remainingBreps = ApplyCurveSplit(_dupBrep_, startDupCutterBrep, copyZAxis);
					vm = remainingBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
					result = vm.First().Item1;
				}
				else
				{
					if (remainingBreps.Count() != 0)
					{
						result = vm.First().Item1;
						// oriVolume holds edge length, not volume: the brep's edge sum plus the
						// cutter's. For example, with brep 1000 and cutter 400, a piece of 1300
						// sits nearer 1400 than 1000 and is treated as having absorbed the cutter,
						// so the fallback runs. A piece of 900 is kept.
						double oriVolume = _dupBrep_.Edges.Sum(e => e.GetLength()) + startDupCutterBrep.Edges.Sum(e => e.GetLength());
						if (!result.IsValid || Math.Abs(oriVolume - result.Edges.Sum(e => e.GetLength())) < Math.Abs(_dupBrep_.Edges.Sum(e => e.GetLength()) - result.Edges.Sum(e => e.GetLength())))
						{
							remainingBreps = ApplyCurveSplit(_dupBrep_, startDupCutterBrep, copyZAxis);
							vm = remainingBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
							result = vm.First().Item1;
						}
					}
				}
				// An empty or "None" start cut discards any start cutting, even if a cutter was
				// returned.
				if (startCut == "" || startCut == "None")
					result = _dupBrep_;
			}
			Brep result2 = result;
			if (endCutterBrep != null)
			{
				Brep endDupCutterBrep = endCutterBrep.DuplicateBrep();
				Plane endDupCutterPlane = new Plane(endPlane);
				Vector3d copyZAxis2 = endDupCutterPlane.ZAxis;
				endDupCutterBrep.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, endDupCutterPlane));
				if (reverseDir)
				{
					endDupCutterBrep.Transform(Rhino.Geometry.Transform.Mirror(endDupCutterPlane));
					endDupCutterBrep.Transform(Rhino.Geometry.Transform.Translation(-0.2 * endDupCutterPlane.ZAxis));
					copyZAxis2 = -endDupCutterPlane.ZAxis;
				}
				// The end cut repeats the start-cut steps, but on the start-cut result.
				Brep[] remainingBreps2 = result.Split(endDupCutterBrep, 0.1);
				remainingBreps2 = remainingBreps2.Select(r => r.CapPlanarHoles(0.1)).Where(r => r != null).ToArray();
				if (remainingBreps2.Count() == 1)
				{
					remainingBreps2 = Brep.CreateBooleanSplit(result, endDupCutterBrep, 0.1);
				}
				if (remainingBreps2.Length == 0 || remainingBreps2.FirstOrDefault(r => r.IsValid) == null)
				{
					remainingBreps2 = ApplyCurveSplit(result, endDupCutterBrep, copyZAxis2);
				}
				var remainingBreps3 = remainingBreps2.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
				flag = remainingBreps3.Where(r => r.Item2 < 0.1).Select(r => r.Item1).FirstOrDefault() == null;
				if (remainingBreps2.Count() == 0)
					flag = false;
				if (!flag)
				{
					remainingBreps2 = ApplyCurveSplit(result, endDupCutterBrep, copyZAxis2);
					remainingBreps3 = remainingBreps2.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
					result2 = remainingBreps3.First().Item1;
				}
				else
				{
					if (remainingBreps2.Count() != 0)
					{
						result2 = remainingBreps3.First().Item1;
						double oriVolume2 = result.Edges.Sum(e => e.GetLength()) + endDupCutterBrep.Edges.Sum(e => e.GetLength());
						if (!result2.IsValid || Math.Abs(oriVolume2 - result2.Edges.Sum(e => e.GetLength())) < Math.Abs(result.Edges.Sum(e => e.GetLength()) - result2.Edges.Sum(e => e.GetLength())))
						{
							remainingBreps2 = ApplyCurveSplit(result, endDupCutterBrep, copyZAxis2);
							remainingBreps3 = remainingBreps2.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
							result2 = remainingBreps3.First().Item1;
						}
					}
				}
				if (endCut == "" || endCut == "None")
					result2 = result;
			}
			return result2;
		}

		/// <summary>
		/// Splits the brep along its intersection curves with the cutter. It moves cBrep1 in place,
		/// so the caller's cutter keeps every nudge across repeated calls.
		/// </summary>
		private static Brep[] ApplyCurveSplit(Brep brep, Brep cBrep1, Vector3d backupDir)
		{
			bool flag = false;
			Brep[] array;
			Curve[] intCrvs;
			

			Point3d[] array2;
			Intersection.BrepBrep(brep, cBrep1, 0.1, out intCrvs, out array2);
			intCrvs = Curve.JoinCurves(intCrvs, 0.1);
			Brep[] array3 = brep.Split(intCrvs, 0.1);
			int num = 0;
			// flag starts false, so this loop always runs at least once. It makes up to 20 steps
			// of +0.07 until the split gives two pieces and the closed result is solid.
			while ((array3.Count() != 2 || !flag) && num < 20)
			{
				cBrep1.Transform(Rhino.Geometry.Transform.Translation(0.07 * backupDir));
				Intersection.BrepBrep(brep, cBrep1, 0.1, out intCrvs, out array2);
				intCrvs = Curve.JoinCurves(intCrvs, 0.1);
				array3 = brep.Split(intCrvs, 0.1);
				num++;
				var tuple = csProfileHandler.GetResultOfCurveSplit(array3, cBrep1, intCrvs);
				flag = tuple.Item1;
				array = tuple.Item2;
			}
			num = 0;
			// Runs only if the first loop failed. It then steps back by −0.17; after 20 steps the
			// offset goes from +1.4 to 1.4 − 3.4 = −2.0.
			while ((array3.Count() != 2 || !flag) && num < 20)
			{
				cBrep1.Transform(Rhino.Geometry.Transform.Translation(-0.17 * backupDir));
				Intersection.BrepBrep(brep, cBrep1, 0.1, out intCrvs, out array2);
				intCrvs = Curve.JoinCurves(intCrvs, 0.1);
				array3 = brep.Split(intCrvs, 0.1);
				num++;
				var tuple2 = csProfileHandler.GetResultOfCurveSplit(array3, cBrep1, intCrvs);
				flag = tuple2.Item1;
				array = tuple2.Item2;
			}
			// Returns the joined breps from GetResultOfCurveSplit, not the raw split pieces.
			var tuple3 = csProfileHandler.GetResultOfCurveSplit(array3, cBrep1, intCrvs);
			flag = tuple3.Item1;
			array = tuple3.Item2;
			return array;
		}

		/// <summary>
		/// Takes the largest piece by edge length, splits the cutter along the same curves, and
		/// drops the cutter's largest piece. It joins the remaining cutter pieces to close the
		/// opening. Empty input returns (false, input).
		/// </summary>
		private static (bool, Brep[]) GetResultOfCurveSplit(Brep[] diffBreps, Brep cBrep1, Curve[] intCrvs)
		{
			var someB = diffBreps.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(r => r.Item2).ToList();
			if (someB.Count == 0)
				return (false, diffBreps);
			Brep[] qqq = cBrep1.Split(intCrvs, 0.1);
			Brep[] arrg = qqq.OrderBy(r => r.Edges.Sum(e => e.GetLength())).Take(qqq.Count() - 1).ToArray();
			Brep[] brepg = Brep.JoinBreps(new Brep[]
			{
                            someB.First().Item1
			}.Union(arrg), 0.1);


			(bool, Brep[]) splitResult;
			// On an empty join, FirstOrDefault gives a null brep, so IsSolid throws; the catch
			// reports that case as not solid.
			try
			{
				var tupleg = brepg.Select(r => (r, r.Edges.Sum(e => e.GetLength()))).OrderByDescending(m => m.Item2).FirstOrDefault();
				Brep brepggg = tupleg.Item1;
				double len = tupleg.Item2;
				splitResult = (brepggg.IsSolid, brepg);
			}
			catch
			{
				splitResult = (false, brepg);
			}
			return splitResult;
		}

		/// <summary>
		/// Splits the curve at the points nearest the two picks and keeps the piece nearest the
		/// point at their mid-parameter. For example, domain 0..10 with picks at t=2 and t=8 gives
		/// pieces [0,2], [2,8] and [8,10]. The mid t=5 lies on [2,8] at distance 0, so that piece
		/// is chosen. The order of the picks does not matter.
		/// </summary>
		internal static Curve GetCurveInterval(Curve curve, Point3d startPt, Point3d endPt)
		{
			curve.ClosestPoint(startPt, out double startCrvParam);
			curve.ClosestPoint(endPt, out double param);
			Curve[] splittedCrvs = curve.Split(new double[]
			{
				startCrvParam,
				param
			});
			double midParam = startCrvParam + (param - startCrvParam) / 2.0;
			Point3d midPt = curve.PointAt(midParam);
			List<(Curve, double)> list = new List<(Curve, double)>();
			foreach (Curve crv in splittedCrvs)
			{
				crv.ClosestPoint(midPt, out double crvParam);
				list.Add((crv, crv.PointAt(crvParam).DistanceTo(midPt)));
			}
			
			return list.OrderBy(r => r.Item2).First().Item1;
		}

		internal static Curve[] GetCrossSectionCurves(string profileType, string profile, string material)
		{
			// Most types pass only the text after the first "-" in profile, so "X-Y" becomes "Y".
			// "Angle Bar" reads its dimensions from the full name and also uses material. An
			// unknown type is logged and returns null.
			switch (profileType)
			{
				case "Flat Bar":
					return csStiffenerEditer.drawFlatBar(profile.Split("-".ToArray())[1]);
				case "T Bar":
					return csStiffenerEditer.DrawTBar(profile.Split("-".ToArray())[1]);
				case "Angle Bar":
					var tuple = csStiffenerHandler.getProfileInfo(profile);
					string profileFullName = tuple.Item1;
					double A = tuple.Item2;
					double B = tuple.Item3;
					double t = tuple.Item4;
					double r = tuple.Item5;
					return csStiffenerDrawer.createAB(A, B, t, r, material);
				case "Bulb Flat Bar":
					return csStiffenerEditer.drawHPBar(profile.Split("-".ToArray())[1], -1.0, -1.0).Item1;
				case "Round Pipe":
					return csStiffenerDrawer.createRND(profile.Split("-".ToArray())[1]);
				case "Box Profile":
					return csStiffenerDrawer.createBoxProfile(profile.Split("-".ToArray())[1]);
				case "U Profile":
					return csStiffenerDrawer.CreateUProfile(profile.Split("-".ToArray())[1]);
				case "Half Round Pipe":
					return csStiffenerDrawer.createHRND(profile.Split("-".ToArray())[1]);
				case "Filled Round Pipe":
					return csStiffenerDrawer.createFRND(profile.Split("-".ToArray())[1]);
				default:
					csLogger.log("Cross section is not defined for type '" + profileType + "'");
					return null;
			}
		}

		/// <summary>
		/// Keeps the part from startPt to the curve's end. For example, domain 0..10 with a start
		/// at t=4 gives mid t=7, so [4,10] is returned. If Split gives null, as at an endpoint, the
		/// whole curve is kept.
		/// </summary>
		internal static Curve GetRemainingCrv(Curve currentCrv, Point3d startPt)
		{
			currentCrv.ClosestPoint(startPt, out double startCrvParam);
			currentCrv.ClosestPoint(currentCrv.PointAtEnd, out double param);
			Curve[] splittedCrvs = currentCrv.Split(startCrvParam);
			double midParam = startCrvParam + (param - startCrvParam) / 2.0;
			Point3d midPt = currentCrv.PointAt(midParam);
			List<(Curve, double)> list = new List<(Curve, double)>();
			if (splittedCrvs == null)
				splittedCrvs = new Curve[]
				{
					currentCrv
				};
			foreach (Curve crv in splittedCrvs)
			{
				crv.ClosestPoint(midPt, out double crvParam);
				list.Add((crv, crv.PointAt(crvParam).DistanceTo(midPt)));
			}
			
			return list.OrderBy(r => r.Item2).First().Item1;
		}

		/// <summary>
		/// Enter with no pick returns Point3d.Unset. Cancel or any other result throws, so callers
		/// must catch it to handle an abort.
		/// </summary>
		internal static Point3d GetPointOnCrv(Curve currentCrv, string pointDesc)
		{
			GetPoint getPoint = new GetPoint();
            getPoint.SetCommandPrompt("Select " + pointDesc + " Point");
			getPoint.Constrain(currentCrv, false);
			getPoint.AcceptNothing(true);
			GetResult result = getPoint.Get();
			if (result == GetResult.Point)
			{
				return getPoint.Point();
			}
			if (result == GetResult.Nothing)
			{
				return Point3d.Unset;
			}
            throw new Exception();
        }

		/// <summary>
		/// recIDs and profileNumbers must have at least as many entries as profileBreps, matched by
		/// index. Attribute edits take effect only after CommitChanges, and the layer is set after
		/// that. Only "Flat Bar" profiles get the NSGetProfile2D flag.
		/// </summary>
		internal static void AddToDocAndSetAttrs(List<Brep> profileBreps, List<int> recIDs, List<int> profileNumbers, int materialID, string materialName, string profileType, string profileName, bool get2D, string profileAssemblyName)
		{
			for (int i = 0; i < profileBreps.Count; i++)
			{
				Guid g = RhinoDoc.ActiveDoc.Objects.Add(profileBreps[i]);
				RhinoObject ro = new ObjRef(RhinoDoc.ActiveDoc, g).Object();
                ro.Attributes.SetUserString("NSProfileID", recIDs[i].ToString());
                ro.Attributes.SetUserString("NSProfileNumber", profileNumbers[i].ToString());
                ro.Attributes.SetUserString("PartType", "Profile");
                ro.Attributes.SetUserString("NSMaterialID", materialID.ToString());
                ro.Attributes.SetUserString("NSMaterialName", materialName);
                ro.Attributes.SetUserString("NSProfileType", profileType);
                ro.Attributes.SetUserString("NSProfileName", profileName);
                ro.Attributes.SetUserString("NDAssemblyName", profileAssemblyName);
                ro.Attributes.SetUserString("NSBlockID", Settings.Default.activeBlockID.ToString());
                ro.Attributes.SetUserString("NSBlockName", Settings.Default.activeBlock);
                ro.Attributes.WireDensity = -1;
                if (profileType == "Flat Bar")
                    ro.Attributes.SetUserString("NSGetProfile2D", get2D ? "true" : "false");

                ro.CommitChanges();
                csLayerHandler.setLayer(Settings.Default.activeBlock, profileName, ro.Id, true);
			}
		}

        /// <summary>
        /// Each selected profile is loaded from the repository, its document object is moved by
        /// endPt - startPt, and its stored geometry is shifted and saved.
        /// </summary>
        internal static void MoveProfiles(ObjRef[] selProfileRefs, Point3d startPt, Point3d endPt)
        {
            Vector3d movementVector = endPt - startPt;
            foreach (ObjRef objRef in selProfileRefs)
            {
                csProfile currentProfile = DataAccessLayer.repoProfile.GetObjects(new ObjRef[] { objRef })[0];
                moveDocObj(currentProfile, movementVector);
                moveOriginsAndUpdateDatabase(ref currentProfile, movementVector);
            }
        }

        private static void moveOriginsAndUpdateDatabase(ref csProfile profile, Vector3d movementVector)
        {
            profile.Curve.Translate(movementVector);
            profile.StartPt += movementVector;
            profile.EndPt += movementVector;
            // The plane is rebuilt at the moved origin with its original X and Y axes.
            profile.Plane = new Plane(profile.Plane.Origin + movementVector, profile.Plane.XAxis, profile.Plane.YAxis);

            DataAccessLayer.repoProfile.UpdateMovement(profile);
        }

        private static void moveDocObj(csProfile profile, Vector3d movementVector)
        {
            // Transforming with deleteOriginal true removes the original object, so the delete
            // listener is off for that call. finally turns it back on. Lookup or transform errors
            // are swallowed, so the stored data is still moved afterward.
            csEventHandler.setDeleteListener(false);
            try
            {
                RhinoDoc rDoc = RhinoDoc.ActiveDoc;
                RhinoObject rObj = rDoc.Objects.FindByUserString("NSProfileID", profile.ID.ToString(), true).First();
                rDoc.Objects.Transform(rObj, Transform.Translation(movementVector), true);
            }
            catch { }
            finally { csEventHandler.setDeleteListener(true); }

        }
    }
}
