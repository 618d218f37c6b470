/*
 * Builds planar steel brackets in the active Rhino document from surfaces the user picked:
 * tripping brackets, two kinds of bottom-support brackets, and normal brackets placed between two
 * surfaces. Each kind has a pair of methods. The create...Breps method computes the bracket
 * outlines in memory, and for bottom-support T2 and normal brackets it tags them with NS* user
 * strings. The create...Brackets method then adds those breps to the document and either passes
 * them to the part-definition command through defineBracket, or replaces them with a thickened
 * solid through createSolid. The geometry helpers intersect surfaces, offset curves and choose
 * between candidate curves or points by their distance to reference points. Nearly every tolerance
 * is a fixed 0.1. Some steps share global state through Settings.Default and static fields on
 * command and form classes, so the order of calls inside defineBracket matters.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.View.Commands;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using ObjectType = Rhino.DocObjects.ObjectType;

#endregion

namespace TalnoLor.Logic.Handlers
{
  /// <summary>
  /// All members are static and keep no state of their own; the only shared state is in
  /// Settings.Default and static fields of other classes.
  /// </summary>
  internal class csBracketHandler
  {
    /// <summary>
    /// Builds one tripping bracket per stiffener in data.stiffenerSrfRefs. For each stiffener it
    /// gets a support plane from the faceplate, side and stiffener surfaces, then cuts the
    /// faceplate and the side surface with that plane. It cuts the stiffener with a second plane
    /// through the same origin, and passes the first curve of each cut to
    /// csBracketGeometryHandler.buildTrippingBracket. Any exception for one stiffener is swallowed,
    /// so that stiffener simply yields no brep. The returned list can therefore be shorter than the
    /// selection, or empty.
    /// </summary>
    internal static List<Brep> createTrippingBreps(csTrippingBracketFormData data)
    {
      var breps = new List<Brep>();
      foreach (var stiffenerSrfRef in data.stiffenerSrfRefs)
      {
        try
        {
          var fpSrf = data.fpSrf;
          var sideSrfRef = data.sideSrfRef.Surface();
          var stiffenerSrf = stiffenerSrfRef.Surface();
          // Only the plane is used here. Its origin lies on the stiffener surface, because
          // getBottomSupportPlaneAndRefIntPt takes it from the stiffener's frame.
          var (supportPlane, refIntPt) = getBottomSupportPlaneAndRefIntPt(fpSrf, sideSrfRef, stiffenerSrf, 0.1);

          Intersection.BrepPlane(fpSrf.ToBrep(), supportPlane, 0.1, out var intSrf1Edges, out _);
          Intersection.BrepPlane(sideSrfRef.ToBrep(), supportPlane, 0.1, out var intSrf2Edges, out _);

          sideSrfRef.ClosestPoint(supportPlane.Origin, out var side3SelectionPointU, out var side3SelectionPointV);
          // This plane's normal is the side surface's normal at the point nearest the support
          // origin, so it cuts the stiffener parallel to the side surface's tangent plane.
          var pln = new Plane(supportPlane.Origin, sideSrfRef.NormalAt(side3SelectionPointU, side3SelectionPointV));
          Intersection.BrepPlane(stiffenerSrf.ToBrep(), pln, 0.1, out var intSrf3Edges, out _);

          // Only element 0 of each intersection is used. An empty intersection throws here and is
          // absorbed by the catch below.
          var bracketBrep = csBracketGeometryHandler.buildTrippingBracket(intSrf1Edges[0], intSrf2Edges[0], intSrf3Edges[0], data, stiffenerSrfRef.SelectionPoint(), supportPlane);
          breps.Add(bracketBrep);
        }
        catch
        {
        }
      }

      return breps;
    }

    /// <summary>
    /// Adds each brep to the active document. When data.defineSolids is set, the brep becomes a
    /// defined part as a surface and its user strings are carried onto that part. Otherwise it is
    /// replaced by a solid of data.Thickness. Each brep is wrapped in its own try/catch, so the
    /// remaining breps are still processed after one fails.
    /// </summary>
    internal static void createTrippingBrackets(csTrippingBracketFormData data, List<Brep> breps)
    {
      foreach (var brep in breps)
      {
        try
        {
          // The brep must be in the document first, because both follow-up paths work only through
          // its Guid.
          var guid = RhinoDoc.ActiveDoc.Objects.AddBrep(brep);
          if (data.defineSolids)
          {
            defineBracket(guid, brep.GetUserStrings(), RhinoDoc.ActiveDoc, data.Thickness, data.materialName, true);
          }
          else
          {
            createSolid(guid, RhinoDoc.ActiveDoc, data.Thickness, true);
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Replaces document object guid with a solid offset by bracketThickness, deletes the source
    /// object and puts the solid on the active block's Bracket layer. The sign of the offset comes
    /// from the face normal at the point nearest the bounding-box centre. VectorBul.decompose
    /// returns two Throw candidates, and one is picked by which side of a reference value the
    /// centre lies on. If the normal is 90 degrees or more from the picked direction, the thickness
    /// is negated.
    /// </summary>
    private static void createSolid(Guid guid, RhinoDoc activeDoc, double bracketThickness, bool fromSrf)
    {
      var objRef = new ObjRef(guid);
      var brep = objRef.Brep();
      Brep[] offsetBreps;
      try
      {
        // The tight bounding-box centre serves both as the point for the tangent plane of face 0
        // and as the position tested against the reference values below.
        var cualtyPt = brep.GetBoundingBox(true).Center;
        brep.Faces[0].ClosestPoint(cualtyPt, out var u3, out var v3);
        var t3Pln = new Plane(brep.Faces[0].PointAt(u3, v3), brep.Faces[0].NormalAt(u3, v3));

        var vecBul = new VectorBul();
        var vectors = vecBul.decompose(t3Pln, null);

        // If vectors[0] is none of Up, Stb or Aft, chosenThrow stays Unset and is passed to
        // VectorBul.yonvektor unchanged.
        Enums.csEnum.Throw chosenThrow = Enums.csEnum.Throw.Unset;
        switch (vectors[0])
        {
          case Enums.csEnum.Throw.Up:
            // Example: a centre at Z = 40 keeps vectors[0], while Z = 0 or Z = -40 takes
            // vectors[1].
            if (cualtyPt.Z > 0) chosenThrow = vectors[0];
            else chosenThrow = vectors[1];
            break;
          case Enums.csEnum.Throw.Stb:
            if (cualtyPt.Y > 0) chosenThrow = vectors[0];
            else chosenThrow = vectors[1];
            break;
          case Enums.csEnum.Throw.Aft:
            // For this case the dividing value along X is Settings.Default.mastori, not zero.
            if (cualtyPt.X > Settings.Default.mastori) chosenThrow = vectors[0];
            else chosenThrow = vectors[1];
            break;
        }

        // VectorAngle returns radians between 0 and π, which are converted to degrees. Example: 30
        // degrees keeps +thickness, while 120 degrees, or exactly 90, gives -thickness.
        var angle = Vector3d.VectorAngle(VectorBul.yonvektor(chosenThrow), brep.Faces[0].NormalAt(u3, v3)
              ) * (180d / Math.PI);
        if (!(angle < 90))
        {
          bracketThickness = -bracketThickness;
        }
      }
      catch { }

      // If anything in the direction logic threw, the thickness keeps the sign it was passed with.
      // Both boolean flags are true, asking Rhino for a closed, extended offset solid.
      offsetBreps = Brep.CreateOffsetBrep(brep, bracketThickness,
              true,
              true, 0.1, out var _, out var _);

      // When Rhino returns no offset, partgen.getOffsetBreps is tried instead. Only element 0 of
      // whichever result is used, so at least one brep has to come back.
      if (offsetBreps.Count() == 0)
      {
        offsetBreps = partgen.getOffsetBreps(brep, bracketThickness, activeDoc);
      }

      var guid2 = activeDoc.Objects.AddBrep(offsetBreps[0]);
      // The source surface is deleted only after its solid has been added. An exception before
      // this line leaves the surface in the document.
      activeDoc.Objects.Delete(new ObjRef(guid), purgeHistory: true, quiet: true);
      csLayerHandler.setLayer(Settings.Default.activeBlock, "Bracket", guid2, false);
    }

    /// <summary>
    /// Turns a brep already in the document into a defined part by driving CmdDefinePart through
    /// its static fields, then copies collection onto the part named by
    /// FormDefinePart.createdPartGuid. With asSrf the brep is defined directly. Otherwise it is
    /// defined from its surface through defBrepAsCrv and the source object is deleted. The
    /// thickness is formatted with the invariant culture, so its decimal separator is always a dot.
    /// At the end the flags are set to false, not back to the values they had before the call.
    /// </summary>
    internal static void defineBracket(Guid brepid, NameValueCollection collection, RhinoDoc doc, double bracketThickness, string bracketMaterial, bool asSrf = false)
    {
      // The flag is saved to persistent settings both here and at the end, so code that reads
      // Settings.Default during the definition sees it as true.
      Settings.Default.autoDefCrvOri = true;
      Settings.Default.Save();

      if (asSrf) FormPlaceStringer.autoDefineSrf = true;
      // The layer is assigned before definition, so the part is built from an object already on
      // the Bracket layer, when the block check passes.
      setBracketLayer(brepid);
      // CmdDefinePart is handed a batch of exactly one object, starting at index 0.
      CmdDefinePart.allBreps = new[] { new ObjRef(brepid) };
      CmdDefinePart.brepIndex = 0;
      if (asSrf) CmdDefinePart.defineBrep(new ObjRef(brepid), "", bracketThickness.ToString(CultureInfo.InvariantCulture), bracketMaterial);
      else
      {
        CmdDefinePart.defBrepAsCrv(brepid, doc, bracketThickness.ToString(CultureInfo.InvariantCulture), new ObjRef(brepid).Surface(), bracketMaterial);
        doc.Objects.Delete(new ObjRef(brepid),
            true,
            true);
      }

      CmdAddBracketOld.standardBracketPartName = "";
      // This depends on the define call above having updated FormDefinePart.createdPartGuid.
      // Calling it earlier would write to the previously created part.
      SetBracketAttrsToCreatedPart(FormDefinePart.createdPartGuid, collection);

      if (asSrf) FormPlaceStringer.autoDefineSrf = false;
      Settings.Default.autoDefCrvOri = false;
      Settings.Default.Save();
    }
    /// <summary>
    /// Writes every key of collection as a user string on the object and commits once. Existing
    /// keys are overwritten. An empty collection just commits unchanged attributes.
    /// </summary>
    internal static void SetBracketAttrsToCreatedPart(Guid newBracketGuid, NameValueCollection collection)
    {
      var RhObj = new ObjRef(newBracketGuid).Object();
      foreach (var key in collection.AllKeys)
      {
        RhObj.Attributes.SetUserString(key, collection[key]);
      }

      RhObj.CommitChanges();
    }
    /// <summary>
    /// Does nothing when csBlockHandler.DoProjectBlockControl(true) fails. Otherwise it finds the
    /// layer STRUCTURE::BLOCK_&lt;activeBlock&gt;::Bracket, with -2 passed as the not-found value.
    /// If the lookup returns that value, it runs CmdImportStandards.createLayers and looks the
    /// layer up once more.
    /// </summary>
    private static void setBracketLayer(Guid brepid)
    {
      if (!csBlockHandler.DoProjectBlockControl(true))
      {
        return;
      }
      var rhDoc = RhinoDoc.ActiveDoc;

      var ililayer = rhDoc.Layers.FindByFullPath("STRUCTURE::BLOCK_" + Settings.Default.activeBlock + "::Bracket", -2);
      if (ililayer == -2)
      {
        CmdImportStandards.createLayers();
        ililayer = rhDoc.Layers.FindByFullPath("STRUCTURE::BLOCK_" + Settings.Default.activeBlock + "::Bracket", -2);
      }

      var rhino_obj = new ObjRef(brepid).Object();
      rhino_obj.Attributes.LayerIndex = ililayer;
      rhino_obj.CommitChanges();
    }

    /// <summary>
    /// Returns a plane on surface3 and a point on the surface1–surface2 intersection. getSrf23MidPt
    /// gives a point near where surfaces 2 and 3 meet, and refIntPt is the point nearest it on the
    /// first 1–2 intersection curve. The plane is surface3's frame at the point nearest the
    /// midpoint, rotated about its own normal. At least one 1–2 intersection curve is required, or
    /// the index below throws.
    /// </summary>
    internal static (Plane supportPlane, Point3d refIntPt) getBottomSupportPlaneAndRefIntPt(Surface surface1, Surface surface2, Surface surface3, double tol)
    {
      Intersection.SurfaceSurface(surface1, surface2, tol, out var intSrf12Crvs, out _);
      Intersection.SurfaceSurface(surface2, surface3, tol, out var intSrf23Crvs, out _);

      var srf2MidPt = getSrf23MidPt(intSrf12Crvs, intSrf23Crvs, surface2, surface3);
      intSrf12Crvs[0].ClosestPoint(srf2MidPt, out var t);
      var refIntPt = intSrf12Crvs[0].PointAt(t);
      surface3.ClosestPoint(srf2MidPt, out var u, out var v);
      // FrameAt puts the plane's ZAxis along the surface3 normal, which is the axis the rotation
      // below turns about.
      surface3.FrameAt(u, v, out var supportPlane);
      var pt3 = surface3.PointAt(u, v);
      surface2.ClosestPoint(refIntPt, out var u2, out var v2);
      var angle = Vector3d.VectorAngle(supportPlane.XAxis, surface2.NormalAt(u2, v2));
      // VectorAngle is unsigned, from 0 to π, so the turn is always in the negative sense about
      // ZAxis. Example: X axis 30 degrees from the side normal gives a turn of -30 degrees.
      supportPlane.Rotate(-angle, supportPlane.ZAxis);
      return (supportPlane, refIntPt);
    }

    /// <summary>
    /// Picks a point where surface2 and surface3 meet, in three cases. If they intersect, it
    /// returns the midpoint of their first curve. If only the 1–2 curves exist, it cuts surface3
    /// with the tangent plane of surface2 at that curve's midpoint and takes the point nearest
    /// surface3's area centroid. Otherwise it starts at the centroid of surface3 and projects back
    /// and forth, surface2 then surface3 then surface2, and returns the last point, which lies on
    /// surface2.
    /// </summary>
    internal static Point3d getSrf23MidPt(Curve[] intSrf12Crvs, Curve[] intSrf23Crvs, Surface surface2, Surface surface3)
    {
      if (intSrf23Crvs.Count() > 0) return intSrf23Crvs[0].PointAtNormalizedLength(0.5);
      else if (intSrf12Crvs.Count() > 0)
      {
        surface2.ClosestPoint(intSrf12Crvs[0].PointAtNormalizedLength(0.5), out var u, out var v);
        var pln = new Plane(surface2.PointAt(u, v), surface2.NormalAt(u, v));
        // A ±999999 square in local XY, made into a planar brep, represents the tangent plane,
        // since Intersection.BrepSurface needs a bounded brep.
        var fullPlnSrf = Brep.CreatePlanarBreps(new Curve[] { new Polyline(new Point3d[]
                    {
                        new Point3d(-999999,-999999,0),
                        new Point3d(-999999,999999,0),
                        new Point3d(999999,999999,0),
                        new Point3d(999999,-999999,0),
                        new Point3d(-999999,-999999,0),
                    }).ToNurbsCurve() }, 0.1)[0];
        // PlaneToPlane maps world XY onto pln, whose normal is surface2's normal, so the square
        // lies tangent to surface2 at that point.
        fullPlnSrf.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln));
        Intersection.BrepSurface(fullPlnSrf, surface3, 0.1, out var strEdge1, out var _);
        // Only the first cut curve is used. The point chosen on it is the one nearest surface3's
        // area centroid.
        strEdge1[0].ClosestPoint(AreaMassProperties.Compute(surface3).Centroid, out var t);
        var refIntPt = strEdge1[0].PointAt(t);
        return refIntPt;
      }
      else
      {
        var centerPt = AreaMassProperties.Compute(surface3).Centroid;
        surface2.ClosestPoint(centerPt, out var u1, out var v1);
        var intPt1 = surface2.PointAt(u1, v1);
        surface3.ClosestPoint(intPt1, out var u2, out var v2);
        var intPt2 = surface3.PointAt(u2, v2);
        surface2.ClosestPoint(intPt2, out var u3, out var v3);
        return surface2.PointAt(u3, v3);
      }
    }

    /// <summary>
    /// Same add-then-define-or-thicken flow as createTrippingBrackets, but without a try/catch. An
    /// exception on one brep stops the remaining ones.
    /// </summary>
    internal static void createBottomSupportBrackets(csBottomSupportFormData data, List<Brep> breps)
    {
      var sideSrfRef = data.sideSrfRef.Surface();
      foreach (var brep in breps)
      {
        var guid = RhinoDoc.ActiveDoc.Objects.AddBrep(brep);
        if (data.defineSolids)
        {
          defineBracket(guid, brep.GetUserStrings(), RhinoDoc.ActiveDoc, data.Thickness, data.materialName, true);
        }
        else
        {
          createSolid(guid, RhinoDoc.ActiveDoc, data.Thickness, true);
        }
      }
    }

    /// <summary>
    /// For each second-stiffener pick, gets a plane from getBottomSupportT2Plane, builds the
    /// outline in world XY with buildBottomSupportGeometry, and maps it onto that plane. Unlike the
    /// T2 and normal builders, this one attaches no NS* user strings.
    /// </summary>
    internal static List<Brep> createBottomSupportBreps(csBottomSupportFormData data)
    {
      var breps = new List<Brep>();
      var sideSrfRef = data.sideSrfRef.Surface();
      foreach (var stiffenerSrfRef in data.secondStiffenerSrfRefs)
      {
        var stiffenerSrf = stiffenerSrfRef.Surface();
        // The plane is used twice. The builder uses only its origin, to measure the gap to the
        // first stiffener. The next-but-one line then maps the brep onto it.
        var supportePlane = getBottomSupportT2Plane(sideSrfRef, stiffenerSrf, data.sideSrfRef.SelectionPoint(), stiffenerSrfRef.SelectionPoint());
        var bracketBrep = buildBottomSupportGeometry(data, supportePlane);
        bracketBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, supportePlane));
        breps.Add(bracketBrep);
      }
      return breps;
    }

    /// <summary>
    /// Makes sure brep overlaps srf1SectionCrv, counting only intersection curves longer than 0.1.
    /// If the first test passes, the brep is returned untouched. Otherwise it is turned 180 degrees
    /// about srf3Pln's Z axis, mirrored in srf3Pln's XZ plane, rotated by the angle between -XAxis
    /// and vec, and tested again. If that test also fails, one more rotation of -2×angle is
    /// applied. Rotate and Transform change the Brep in place, and firstResult refers to the same
    /// object.
    /// </summary>
    internal static Brep controlReversePlane(Brep brep, Curve srf1SectionCrv, Plane srf3Pln, Point3d pt12Int)
    {
      var mainCondition = false;
      // d is the negated Settings.Default.addBracketH2. Example: a setting of 100 gives a 20-long
      // probe segment from (-60,-20) to (-40,-20) in srf3Pln. Its midpoint (-50,-20) is projected
      // onto the section curve to get vec, measured from pt12Int.
      var d = -Settings.Default.addBracketH2;
      var cutoutDiaLine = new Line(new Point3d(d / 2 - 10, -20, 0), new Point3d((d / 2) + 10, -20, 0)).ToNurbsCurve();
      cutoutDiaLine.Transform(Transform.PlaneToPlane(Plane.WorldXY, srf3Pln));
      srf1SectionCrv.ClosestPoint(cutoutDiaLine.PointAtNormalizedLength(0.5), out var t);
      var vec = srf1SectionCrv.PointAt(t) - pt12Int;
      Intersection.CurveBrep(srf1SectionCrv, brep, 0.1, out var intSectBrepCrvs, out _);
      if (intSectBrepCrvs.Count() > 0)
      {
        // Point intersections in the second out list are ignored, so touching at a point does not
        // count as overlap.
        var crv = intSectBrepCrvs.FirstOrDefault(r => r.GetLength(0.1) > 0.1);
        if (crv != null) mainCondition = true;
      }
      var firstResult = brep;
      if (!mainCondition)
      {
        brep.Rotate(Math.PI, srf3Pln.ZAxis, srf3Pln.Origin);
        brep.Transform(Transform.Mirror(new Plane(srf3Pln.Origin, srf3Pln.XAxis, srf3Pln.ZAxis)));
        var angle = Vector3d.VectorAngle(-srf3Pln.XAxis, vec);
        brep.Rotate(angle, srf3Pln.ZAxis, srf3Pln.Origin);
        mainCondition = false;
        Intersection.CurveBrep(srf1SectionCrv, brep, 0.1, out intSectBrepCrvs, out _);
        if (intSectBrepCrvs.Count() > 0)
        {
          var crv = intSectBrepCrvs.FirstOrDefault(r => r.GetLength(0.1) > 0.1);
          if (crv != null) mainCondition = true;
        }

        if (!mainCondition)
        {
          brep = firstResult;
          angle = Vector3d.VectorAngle(-srf3Pln.XAxis, vec);
          brep.Rotate(2 * (-angle), srf3Pln.ZAxis, srf3Pln.Origin);
        }
      }

      return brep;
    }

    /// <summary>
    /// Builds the bottom-support outline in world XY. It runs down x = 0 from B-R1 to R2, then
    /// through arcs of R2 and R3 to the bottom edge at y = -R3, out to D-R4, and up the R4 arc to x
    /// = D. From there it rises to E-R3, follows an arc through a bulge point to (A,B), runs back
    /// along y = B to R1, and closes with an R1 arc. The arcs come from
    /// csCutoutHandler.getlimberArc, which is given start, end, tolerance, a centre point and the
    /// radius. The face is then shifted along local Y, so that plane is only used for that
    /// distance.
    /// </summary>
    internal static Brep buildBottomSupportGeometry(csBottomSupportFormData data, Plane plane)
    {
      var tol = 0.1;

      var line1 = new Line(new Point3d(0, data.B - data.R1, 0), new Point3d(0, data.R2, 0)).ToNurbsCurve();
      var line2 = new Line(new Point3d(data.R2 + data.R3, -data.R3, 0), new Point3d(data.D - data.R4, -data.R3, 0)).ToNurbsCurve();
      var line3 = new Line(new Point3d(data.D, -data.R3 + data.R4, 0), new Point3d(data.D, data.E - data.R3, 0)).ToNurbsCurve();
      var line4 = new Line(new Point3d(data.A, data.B, 0), new Point3d(data.R1, data.B, 0)).ToNurbsCurve();
      var arc1 = csCutoutHandler.getlimberArc(new Point3d(0, data.R2, 0), new Point3d(data.R2, 0, 0), tol, new Point3d(0, 0, 0), data.R2);
      var arc2 = csCutoutHandler.getlimberArc(new Point3d(data.R2, 0, 0), new Point3d(data.R2 + data.R3, -data.R3, 0), tol, new Point3d(data.R2 + data.R3, 0, 0), data.R3);
      var arc3 = csCutoutHandler.getlimberArc(new Point3d(data.D - data.R4, -data.R3, 0), new Point3d(data.D, -data.R3 + data.R4, 0), tol, new Point3d(data.D - data.R4, -data.R3 + data.R4, 0), data.R4);
      // The bulge point is found this way: the chord from (D, E-R3) to (A,B) is rotated 90 degrees
      // about its midpoint, and the midpoint moves distance C toward whichever rotated end is
      // nearer the world origin. Example: chord (200,0)–(100,100) has midpoint (150,50) and
      // rotated ends (200,100) and (100,0). With C = 10 the midpoint moves toward (100,0), giving
      // about (142.93, 42.93).
      var line5 = new Line(new Point3d(data.D, data.E - data.R3, 0), new Point3d(data.A, data.B, 0));
      var ctr = new Point3d(line5.ToNurbsCurve().PointAtNormalizedLength(0.5));
      line5.Transform(Transform.Rotation(Math.PI / 2, Vector3d.ZAxis, ctr));
      var ctrPts = new[] { line5.To, line5.From }.OrderBy(r => r.DistanceTo(Point3d.Origin)).First();
      ctr.Transform(Transform.Translation(data.C * ((ctrPts - ctr) / (ctrPts - ctr).Length)));
      var arc4 = new Arc(new Point3d(data.D, data.E - data.R3, 0), ctr, new Point3d(data.A, data.B, 0));
      var arc5 = csCutoutHandler.getlimberArc(new Point3d(data.R1, data.B, 0), new Point3d(0, data.B - data.R1, 0), tol, new Point3d(0, data.B, 0), data.R1);

      // The first joined curve is taken as the whole closed outline. Pieces that failed to join
      // would remain as further array entries.
      var allCurves = Curve.JoinCurves(new[] { line1, arc1, arc2, line2, arc3, line3, arc4.ToNurbsCurve(), line4, arc5 }.ToList(), tol);
      var outCrv = allCurves[0];

      var breps = Brep.CreatePlanarBreps(outCrv, tol);
      var brep = breps[0];
      var s = data.firstStiffenerSrf;
      s.ClosestPoint(plane.Origin, out var u, out var v);
      var pt = s.PointAt(u,v);
      // Example: the first stiffener point is 130 from the plane origin and B = 100, so the face
      // moves +30 in local Y. That becomes +30 along the plane's Y axis once the caller maps it.
      var y = pt.DistanceTo(plane.Origin) - data.B;
      brep.Translate(new Vector3d(0, y, 0));
      return brep;
    }

    /// <summary>
    /// For each second-stiffener pick, computes the T2 plane from both selection points and builds
    /// a tagged T2 brep on it. There is no try/catch, so a failing pick aborts the whole list.
    /// </summary>
    internal static List<Brep> createBottomSupportT2Breps(csBottomSupportFormData data)
    {
      var breps = new List<Brep>();
      var sideSrfRef = data.sideSrfRef.Surface();
      foreach (var stiffenerSrfRef in data.secondStiffenerSrfRefs)
      {
        var stiffenerSrf = stiffenerSrfRef.Surface();
        var supportPlane = getBottomSupportT2Plane(sideSrfRef, stiffenerSrf, data.sideSrfRef.SelectionPoint(), stiffenerSrfRef.SelectionPoint());

        var bracketBrep = CreateBST2BrepOnPlane(supportPlane, data);
        breps.Add(bracketBrep);
      }

      return breps;
    }

    /// <summary>
    /// Builds the T2 outline at the origin and shifts it 15 down in local Y. It then maps the
    /// outline onto plane, makes a planar face, and moves that face by data.Thickness along its
    /// normal. Finally it tags the face with its plane and dimensions. data is passed by ref, but
    /// the curve builder only reads it.
    /// </summary>
    internal static Brep CreateBST2BrepOnPlane(Plane plane, csBottomSupportFormData data)
    {
      var crv = getBottomSupportT2BracketCurve(RhinoDoc.ActiveDoc, 0.1,ref data);
      // The -15 shift happens before the mapping, so on the model it lies along plane.YAxis.
      crv.Translate(new Vector3d(0, -15, 0));
      crv.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
      var brep = Brep.CreatePlanarBreps(crv, 0.1)[0];
      brep = alignBottomSupportT2BracketBrep(brep, data.Thickness);
      SetBST2BracketAttrs(ref brep, plane.Origin, plane.XAxis, plane.YAxis, data);
      return brep;
    }

    /// <summary>
    /// Stores the bracket type, the plane origin and axes as '#'-joined coordinate strings made
    /// with ToStr, and the A, B, C, R1, R2, E1 and E2 values. defineBracket later copies these
    /// strings onto the defined part.
    /// </summary>
    private static void SetBST2BracketAttrs(ref Brep brep, Point3d origin, Vector3d xAxis, Vector3d yAxis, csBottomSupportFormData data)
    {
      brep.SetUserString("NSBracketType", "BottomSupportT2");
      brep.SetUserString("NSBracketPlaneOrigin", origin.X.ToStr() + "#" + origin.Y.ToStr() + "#" + origin.Z.ToStr());
      brep.SetUserString("NSBracketPlaneXAxis", xAxis.X.ToStr() + "#" + xAxis.Y.ToStr() + "#" + xAxis.Z.ToStr());
      brep.SetUserString("NSBracketPlaneYAxis", yAxis.X.ToStr() + "#" + yAxis.Y.ToStr() + "#" + yAxis.Z.ToStr());
      brep.SetUserString("NSBracketA", data.A.ToStr());
      brep.SetUserString("NSBracketB", data.B.ToStr());
      brep.SetUserString("NSBracketC", data.C.ToStr());
      brep.SetUserString("NSBracketR1", data.R1.ToStr());
      brep.SetUserString("NSBracketR2", data.R2.ToStr());
      brep.SetUserString("NSBracketE1", data.E1.ToStr());
      brep.SetUserString("NSBracketE2", data.E2.ToStr());
    }

    /// <summary>
    /// Same add-then-define-or-thicken flow as createTrippingBrackets, without a try/catch.
    /// </summary>
    internal static void createBottomSupportT2Brackets(csBottomSupportFormData data, List<Brep> breps)
    {
      foreach (var brep in breps)
      {
        var guid = RhinoDoc.ActiveDoc.Objects.AddBrep(brep);
        if (data.defineSolids)
        {
          defineBracket(guid, brep.GetUserStrings(), RhinoDoc.ActiveDoc, data.Thickness, data.materialName, true);
        }
        else
        {
          createSolid(guid, RhinoDoc.ActiveDoc, data.Thickness, true);
        }
      }
    }

    /// <summary>
    /// Builds the T2 outline in world XY. It runs along the bottom from (R1,0) to (A,0), up to
    /// (A,E2), across to (E1,B) by a line when C is 0 or by an arc otherwise, back along y = B to
    /// (R2,B), and down x = 0 from B-R2 to R1. The arcs of radius R1 and R2 are centred on the
    /// corners at the origin and at (0,B), so they cut those corners out in a curve. Each of these
    /// arcs is added only when its radius is nonzero.
    /// </summary>
    internal static Curve getBottomSupportT2BracketCurve(RhinoDoc doc, double tol, ref csBottomSupportFormData data)
    {
      var line1 = new Line(new Point3d(data.R1, 0, 0), new Point3d(data.A, 0, 0)).ToNurbsCurve();
      var line2 = new Line(new Point3d(data.A, 0, 0), new Point3d(data.A, data.E2, 0)).ToNurbsCurve();
      var ctr = new Line(new Point3d(data.A, data.E2, 0), new Point3d(data.E1, data.B, 0)).ToNurbsCurve().
              PointAtNormalizedLength(0.5);
      // The bulge direction is the chord from (A,E2) to (E1,B) rotated +90 degrees. Example: chord
      // (150,20)→(30,120) gives direction (-120,100), rotated to (-100,-120). With C = 10 the
      // midpoint (90,70) moves to about (83.6, 62.3).
      var atVec = new Point3d(data.E1, data.B, 0) - new Point3d(data.A, data.E2, 0);
      atVec.Rotate(Math.PI / 2, Vector3d.ZAxis);

      ctr.Transform(Transform.Translation(data.C * (atVec / atVec.Length)));
      Curve arc1;
      if (data.C == 0) arc1 = new Line(new Point3d(data.A, data.E2, 0), new Point3d(data.E1, data.B, 0)).ToNurbsCurve();
      else arc1 = new Arc(new Point3d(data.A, data.E2, 0), ctr, new Point3d(data.E1, data.B, 0)).ToNurbsCurve();
      var line3 = new Line(new Point3d(data.E1, data.B, 0), new Point3d(data.R2, data.B, 0)).ToNurbsCurve();
      var line4 = new Line(new Point3d(0, data.B - data.R2, 0), new Point3d(0, data.R1, 0)).ToNurbsCurve();
      var ctr1 = Point3d.Origin;
      // Example: for R1 = 20 the arc runs through (0,20), (14.14,14.14) and (20,0), all 20 from
      // the origin.
      ctr1.Transform(Transform.Translation(new Vector3d(1 / (Math.Sqrt(2)), 1 / (Math.Sqrt(2)), 0) * data.R1));
      var allCurves = new List<Curve>() { line1, line2, arc1, line3, line4 };
      if (data.R1 != 0) allCurves.Add(new Arc(new Point3d(0, data.R1, 0), ctr1, new Point3d(data.R1, 0, 0)).ToNurbsCurve());
      // Adding a Point3d to a Point3d gives a componentwise sum here. For R2 = 20 and B = 120 the
      // middle point is (14.14, 105.86), 20 from (0,120).
      var ctr2 = new Point3d(0, data.B, 0) + new Point3d(data.R2 / Math.Sqrt(2), -data.R2 / Math.Sqrt(2), 0);
      if (data.R2 != 0) allCurves.Add(new Arc(new Point3d(0, data.B - data.R2, 0), ctr2, new Point3d(data.R2, data.B, 0)).ToNurbsCurve());
      // The first joined curve is returned as the closed outline.
      var arc2 = Curve.JoinCurves(allCurves, tol)[0];
      return arc2;
    }

    /// <summary>
    /// Returns the first intersection curve of the two referenced surfaces at tolerance 0.1. If
    /// they do not intersect, it logs a message and returns null.
    /// </summary>
    internal static Curve getIntersectionCurve(ObjRef firstSrfRef, ObjRef secondSrfRef)
    {
      var surface1 = firstSrfRef.Surface();
      var surface2 = secondSrfRef.Surface();
      Intersection.SurfaceSurface(surface1, surface2, 0.1, out var curves, out _);
      if (curves.Count() == 0)
      {
        csLogger.log("Surfaces not overlapping!");
        return null;
      }

      return curves[0];
    }

    /// <summary>
    /// Intersects the two surfaces and shows a message box and throws when none is found. The
    /// midpoint is taken at half the arc length of the first curve. The intersection is then
    /// computed a second time with the same inputs. The returned curve comes from that second run,
    /// and the midpoint from the first.
    /// </summary>
    internal static (Curve intCrv, Point3d midPt) getIntCrvAndMidPt(Surface srf1, Surface srf2, double tol)
    {
      Intersection.SurfaceSurface(srf1, srf2, tol, out var curves, out _);
      if (curves.Count() == 0)
      {
        csLogger.showMB("Surfaces not overlapping!");
        throw new Exception();
      }

      var intCrv = curves[0];
      var midPt = intCrv.PointAtNormalizedLength(0.5);
      Intersection.SurfaceSurface(srf1, srf2, tol, out curves, out _);
      if (curves.Count() == 0)
      {
        csLogger.log("SURFACE 1 IS NOT INTERSECTING WITH SURFACE 2!");
        throw new Exception();
      }
      intCrv = curves[0];
      return (intCrv, midPt);
    }

    /// <summary>
    /// Produces brackets only when data.type is "Normal"; any other type returns an empty list. If
    /// the two surfaces do not intersect, a single bracket is built on a plane from
    /// getNotIntNormalBracketPlane, and the placement points are not used. If they do intersect,
    /// the outline is assembled from trimmed side lines, a cutout arc of radius R1 at the
    /// intersection point, corner arcs, end cuts and a closing edge. Then one brep is made per
    /// placement point and slid along the intersection curve.
    /// </summary>
    internal static List<Brep> createNormalBreps(csNormalBracketFormData data)
    {
      var doc = RhinoDoc.ActiveDoc;
      var tol = 0.1;
      var breps = new List<Brep>();
      Curve bracketCrv;
      if (data.type == "Normal")
      {
        bracketCrv = null;
        Intersection.SurfaceSurface(data.firstSrfRef.Surface(), data.secondSrfRef.Surface(), tol, out var curves, out var points);
        if (curves.Count() < 1)
        {
          var pln = getNotIntNormalBracketPlane(data);
          Brep bracketBrep = GetNormalNotIntBracketBrep(data, ref bracketCrv, pln, RhinoDoc.ActiveDoc);
          breps.Add(bracketBrep);
        }
        else
        {
          // The edge curves are the intersection curve offset by A on surface1 and by B on
          // surface2.
          var (srf1EdgeCrv, srf2EdgeCrv) = getEdgeCrvs(data.firstSrfRef.Surface(), data.secondSrfRef.Surface(), data);

          var (intCrv, midPt) = getIntCrvAndMidPt(data.firstSrfRef.Surface(), data.secondSrfRef.Surface(), tol);
          // data.R1 is passed by ref. With type "Normal" it is left unchanged; only "Support" adds
          // 25.
          var (shortSrfEdgeCrv, longSrfEdgeCrv, intPt) = getSrfIntEdgesAndIntCrv(intCrv, srf1EdgeCrv, srf2EdgeCrv, "Normal", ref data.R1);

          var (shortSrfCrv, longSrfCrv, reverseCondition, ctPlnShortPt, ctPlnLongPt) = getShortLongCrvsPts(shortSrfEdgeCrv, longSrfEdgeCrv, data, intPt, tol);
          double shortLength, longLength, shortRadius, longRadius;
          // The E1/R2 pair always follows the side built from the first surface, and E2/R3 the
          // side from the second. reverseCondition swaps them when the short side came from
          // surface2.
          if (reverseCondition)
          {
            shortLength = data.E2;
            longLength = data.E1;
            shortRadius = data.R3;
            longRadius = data.R2;
          }
          else
          {
            shortLength = data.E1;
            longLength = data.E2;
            shortRadius = data.R2;
            longRadius = data.R3;
          }
          var outCrvList = new List<Curve>();
          // This plane passes through the intersection point and both far corner points. Every
          // circle below is drawn in it.
          var pln = new Plane(intPt, ctPlnShortPt, ctPlnLongPt);
          Point3d midCt = intPt, shortCt = intPt, shortEndPt = ctPlnShortPt, longCt = ctPlnLongPt;
          if (data.R1 != 0) //FILLET EXISTS
          {
            // The circle of radius R1 around intPt meets both side lines. Its shorter arc between
            // those hits replaces the sharp inner corner, and the hits become the start points of
            // the side curves.
            var ctRadCrv = new Circle(pln, intPt, data.R1).ToNurbsCurve();
            var (shortPt, longPt) = getCutoutShortLongPts(ctRadCrv, shortSrfCrv, longSrfCrv, ctPlnShortPt, tol);
            midCt = shortPt;
            shortCt = longPt;
            var ctCrv = getCtArc(ctRadCrv, midCt, shortCt);
            outCrvList.Add(ctCrv);
          }
          Curve bigFilletCrv = null, smallFilletCrv = null;
          // The side ends where a circle of radius longRadius around the far corner crosses it,
          // taking the crossing nearest intPt. First() throws if the circle misses the line.
          if (longRadius != 0)
          {
            bigFilletCrv = new Circle(pln, ctPlnLongPt, longRadius).ToNurbsCurve();
            var intEvent = Intersection.CurveCurve(longSrfCrv, bigFilletCrv, 0.1, 0.1);
            longCt = intEvent.OrderBy(r => r.PointA.DistanceTo(intPt)).First().PointA;
          }
          if (shortRadius != 0)
          {
            smallFilletCrv = new Circle(pln, ctPlnShortPt, shortRadius).ToNurbsCurve();
            var intEvent = Intersection.CurveCurve(shortSrfCrv, smallFilletCrv, 0.1, 0.1);
            shortEndPt = intEvent.OrderBy(r => r.PointA.DistanceTo(intPt)).First().PointA;
          }

          // The first call keeps the sides up to the full corner points, to be used for
          // offsetting. The second keeps them up to the points shortened by the corner radii, to
          // be used in the outline.
          var (shortSideCrv, longSideCrv) = getShortLongSideCrvs(shortSrfCrv, longSrfCrv, midCt, ctPlnShortPt, shortCt, ctPlnLongPt);
          var (shortSideCrv2, longSideCrv2) = getShortLongSideCrvs(shortSrfCrv, longSrfCrv, midCt, shortEndPt, shortCt, longCt);

          outCrvList.AddRange(new[] { shortSideCrv2, longSideCrv2 });

          // The midpoint between the two corner points lies inside the bracket. Each end-cut
          // offset is chosen toward it.
          var cutLine = new Line(ctPlnShortPt, ctPlnLongPt).ToNurbsCurve();
          var inPt = cutLine.PointAtNormalizedLength(0.5);
          var (offsetCrv1, endCutCrv1, endCutLen1) = getFinalOffsetAndEndCutCrv(shortSideCrv, pln, shortLength, tol, inPt, ctPlnShortPt, smallFilletCrv);
          var (offsetCrv2, endCutCrv2, endCutLen2) = getFinalOffsetAndEndCutCrv(longSideCrv, pln, longLength, tol, inPt, ctPlnLongPt, bigFilletCrv);
          outCrvList.AddRange(new[] { endCutCrv1, endCutCrv2 });
          // Each corner arc is built only when its radius is nonzero. It connects the shortened
          // side line to that side's end cut.
          if (longRadius != 0) outCrvList.Add(csFrameHandler.getCutoutArcCrv(ctPlnLongPt, longRadius, longSideCrv2, endCutCrv2, inPt, pln, null));
          if (shortRadius != 0) outCrvList.Add(csFrameHandler.getCutoutArcCrv(ctPlnShortPt, shortRadius, shortSideCrv2, endCutCrv1, inPt, pln, null));
          // This closing edge joins the end-cut points on the two offset curves, so it forms the
          // bracket's free edge.
          var fileletCondition = new Line(offsetCrv1.PointAt(endCutLen1), offsetCrv2.PointAt(endCutLen2)).ToNurbsCurve();
          outCrvList.Add(fileletCondition);
          bracketCrv = Curve.JoinCurves(outCrvList, tol)[0];
          foreach (var placementPoint in data.placementPoints)
          {
            // A fresh planar brep is made for each point, because alignWrtType moves the brep it
            // is given in place.
            var bracketBrep = Brep.CreatePlanarBreps(bracketCrv, 0.1)[0];
            bracketBrep = alignWrtType("Normal", bracketBrep, intCrv, placementPoint, data.Thickness, doc, intPt);

            SetNormalBracketAttrs(ref bracketBrep, placementPoint, pln.XAxis, pln.YAxis, data);

            breps.Add(bracketBrep);
          }
        }
      }

      return breps;
    }

    /// <summary>
    /// Builds the origin outline from getNormalBracketCrvOnOrigin and maps it onto pln. It returns
    /// the mapped curve through bracketCrv and a face tagged with pln's origin and axes.
    /// </summary>
    internal static Brep GetNormalNotIntBracketBrep(csNormalBracketFormData data, ref Curve bracketCrv, Plane pln, RhinoDoc doc)
    {
      bracketCrv = getNormalBracketCrvOnOrigin(data);
      bracketCrv.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln));
      // A 100-long line along pln's normal is used as the intersection curve. Because placement
      // and intPt are both pln.Origin, alignWrtType moves the face by a zero vector.
      var intCrv = new Line(new Point3d(0, 0, -50), new Point3d(0, 0, 50)).ToNurbsCurve();
      intCrv.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln));
      var bracketBrep = Brep.CreatePlanarBreps(bracketCrv, 0.1)[0];
      bracketBrep = alignWrtType("Normal", bracketBrep, intCrv, pln.Origin, data.Thickness, doc, pln.Origin);
      SetNormalBracketAttrs(ref bracketBrep, pln.Origin, pln.XAxis, pln.YAxis, data);
      return bracketBrep;
    }

    /// <summary>
    /// Stores the type "Normal", the placement origin and plane axes as '#'-joined strings, and A,
    /// B, E1, E2 and R1 to R3.
    /// </summary>
    private static void SetNormalBracketAttrs(ref Brep brep, Point3d origin, Vector3d xAxis, Vector3d yAxis, csNormalBracketFormData data)
    {
      brep.SetUserString("NSBracketType", "Normal");
      brep.SetUserString("NSBracketPlaneOrigin", origin.X.ToStr() + "#" + origin.Y.ToStr() + "#" + origin.Z.ToStr());
      brep.SetUserString("NSBracketPlaneXAxis", xAxis.X.ToStr() + "#" + xAxis.Y.ToStr() + "#" + xAxis.Z.ToStr());
      brep.SetUserString("NSBracketPlaneYAxis", yAxis.X.ToStr() + "#" + yAxis.Y.ToStr() + "#" + yAxis.Z.ToStr());
      brep.SetUserString("NSBracketA", data.A.ToStr());
      brep.SetUserString("NSBracketB", data.B.ToStr());
      brep.SetUserString("NSBracketE1", data.E1.ToStr());
      brep.SetUserString("NSBracketE2", data.E2.ToStr());
      brep.SetUserString("NSBracketR1", data.R1.ToStr());
      brep.SetUserString("NSBracketR2", data.R2.ToStr());
      brep.SetUserString("NSBracketR3", data.R3.ToStr());
    }

    /// <summary>
    /// Adds each brep and either defines it or thickens it. defineBracket is called without asSrf
    /// here, so the part is built through defBrepAsCrv and the added object is deleted.
    /// </summary>
    internal static void createNormalBrackets(csNormalBracketFormData data, List<Brep> breps)
    {
      var doc = RhinoDoc.ActiveDoc;
      var tol = 0.1;
      foreach (var brep in breps)
      {
        var guid = doc.Objects.AddBrep(brep);
        if (data.defineSolids)
        {
          defineBracket(guid, brep.GetUserStrings(), doc, data.Thickness, data.materialName);
        }
        else
        {
          createSolid(guid, doc, data.Thickness, true);
        }
      }
    }

    /// <summary>
    /// Places a bracket plane between two surfaces that do not intersect. It takes the edge of the
    /// bigger surface nearest the smaller one, and finds a closest-point pair across the gap;
    /// normVec runs from the big surface to the small one. A copy of the edge is moved across by
    /// normVec, and the point is picked on that moved copy. The plane's X axis is -normVec. Its Y
    /// axis is -normVec turned 90 degrees about the edge's start tangent, flipped if needed to face
    /// the small surface's selection point.
    /// </summary>
    private static Plane getNotIntNormalBracketPlane(csNormalBracketFormData data)
    {
      var (bigSrf, bigSrfSelPt, smallSrf, smallSrfSelPt) = categorizeNormalBracketSurfaces(data);
      var smallSrfPt = smallSrf.ClosestPoint(bigSrfSelPt);
      var bigSrfPt = bigSrf.ClosestPoint(smallSrfPt);
      // The edge chosen is the one whose midpoint is nearest the point on the small surface facing
      // the big surface's selection point.
      Curve bigEdge = bigSrf.Edges.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(smallSrfPt)).First();
      smallSrfPt = smallSrf.ClosestPoint(bigEdge.PointAtNormalizedLength(0.5));
      bigSrfPt = bigSrf.ClosestPoint(smallSrfPt);
      var normVec = smallSrfPt - bigSrfPt;
      // The edge is duplicated before Translate, so the face geometry is not moved.
      bigEdge = bigEdge.DuplicateCurve();
      var result = bigEdge.Translate(normVec);
      var middlePt = getEdgePtWRTAxAndMidship(bigEdge, data);
      var vec1 = -normVec;
      var vec2 = -normVec;
      vec2.Rotate(Math.PI / 2, bigEdge.TangentAtStart);
      var localPt1 = new Point3d(middlePt);
      var localPt2 = new Point3d(middlePt);
      localPt1.Transform(Transform.Translation(vec2));
      localPt2.Transform(Transform.Translation(-vec2));
      // The two test points are middlePt ± vec2, so they sit one gap-length apart on each side.
      // Whichever is nearer the small surface's selection point fixes the sign of the Y axis.
      if (localPt1.DistanceTo(smallSrfSelPt) > localPt2.DistanceTo(smallSrfSelPt))
      {
        vec2 = -vec2;
      }
      var pln = new Plane(middlePt, vec1, vec2);
      return pln;
    }

    /// <summary>
    /// Returns an end of the edge, or, when a faceplate-type stiffener is selected, the edge
    /// midpoint shifted half the thickness back along that end's tangent. For a "Z" edge it picks
    /// the end farther from a point at Z = 999999, which is the lower end. For other edges it picks
    /// the end farther from (mastori, 0.5, start Z). Example: thickness 10 moves the midpoint 5
    /// along -tangent.
    /// </summary>
    private static Point3d getEdgePtWRTAxAndMidship(Curve smallSrfEdge, csNormalBracketFormData data)
    {
      var faceplateSelected = hasFaceplateSelection(data);
      var yonString = csStiffenerHandler.getRefCrvAxis(smallSrfEdge.TangentAtEnd);
      var mastOrt = Settings.Default.mastori;
      // The reference point's Z is overwritten with the start point's Z on the next lines, so its
      // initial 5000 is never used.
      var refPt = new Point3d(mastOrt, 0.5, 5000);
      var pt1 = smallSrfEdge.PointAtStart;
      var pt2 = smallSrfEdge.PointAtEnd;
      refPt.Z = pt1.Z;

      var dist1 = pt1.DistanceTo(refPt);
      var dist2 = pt2.DistanceTo(refPt);
      if (yonString == "Z")
      {
        var refPt2 = new Point3d(refPt.X, refPt.Y, 999999);
        var dist21 = pt1.DistanceTo(refPt2);
        var dist22 = pt2.DistanceTo(refPt2);
        if (dist21 > dist22)
        {
          var outPt = smallSrfEdge.PointAtNormalizedLength(0.5);
          outPt.Transform(Transform.Translation(-smallSrfEdge.TangentAtStart * data.Thickness / 2));
          return faceplateSelected ? outPt : smallSrfEdge.PointAtStart;
        }
        else
        {
          var outPt = smallSrfEdge.PointAtNormalizedLength(0.5);
          outPt.Transform(Transform.Translation(-smallSrfEdge.TangentAtEnd * data.Thickness / 2));
          return faceplateSelected ? outPt : smallSrfEdge.PointAtEnd;
        }
      }
      else
      {
        if (dist2 > dist1)
        {
          var outPt = smallSrfEdge.PointAtNormalizedLength(0.5);
          outPt.Transform(Transform.Translation(-smallSrfEdge.TangentAtEnd * data.Thickness / 2));
          return faceplateSelected ? outPt : smallSrfEdge.PointAtEnd;
        }
        else
        {
          var outPt = smallSrfEdge.PointAtNormalizedLength(0.5);
          outPt.Transform(Transform.Translation(-smallSrfEdge.TangentAtStart * data.Thickness / 2));
          return faceplateSelected ? outPt : smallSrfEdge.PointAtStart;
        }
      }
    }

    /// <summary>
    /// Returns true if either pick is a "Stiffener" part whose NSProfile starts with "FB-" and
    /// whose first dimension is larger than its second. Example: "FB-150x12" gives 150 &gt; 12,
    /// which is true. A missing profile or a parse failure throws inside the try and moves on to
    /// the other pick.
    /// </summary>
    private static bool hasFaceplateSelection(csNormalBracketFormData data)
    {
      foreach (var srfRef in new[] { data.firstSrfRef, data.secondSrfRef })
      {
        try
        {
          var attributes = srfRef.Object().Attributes;
          if (attributes.GetUserString("PartType") != "Stiffener") continue;
          var profile = attributes.GetUserString("NSProfile");
          if (!profile.StartsWith("FB-")) continue;
          // Splits only on the first '-' segment and then on 'x'. The two numbers are parsed with
          // the invariant culture, so a dot is expected as the decimal separator.
          var dimensions = profile.Split('-')[1].Split('x');
          var width = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
          var thickness = double.Parse(dimensions[1], CultureInfo.InvariantCulture);
          if (width > thickness) return true;
        }
        catch
        {
        }
      }

      return false;
    }

    /// <summary>
    /// Sorts the two picks into a big face and a small face. For each face, it finds the edge whose
    /// midpoint is nearest the point on the other face closest to this face's selection point. The
    /// face whose edge comes closer is returned as the big face. On a tie, brep2 is treated as big.
    /// Both refs must resolve to a BrepFace.
    /// </summary>
    private static (Brep bigFaceBrep, Point3d bigFacePt, Brep smallFaceBrep, Point3d smallFacePt) categorizeNormalBracketSurfaces(csNormalBracketFormData data)
    {
      var brep1 = (data.firstSrfRef.Geometry() as BrepFace).DuplicateFace(true);
      var brep2 = (data.secondSrfRef.Geometry() as BrepFace).DuplicateFace(true);
      var srf1SelPt = data.firstSrfRef.SelectionPoint();
      var srf2SelPt = data.secondSrfRef.SelectionPoint();
      var brep2PointClose = brep2.ClosestPoint(srf1SelPt);
      var brep1PointClose = brep1.ClosestPoint(srf2SelPt);
      var firstBrepFirstEdge = brep1.Edges.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(brep2PointClose)).First();
      var secondBrepFirstEdge = brep2.Edges.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(brep1PointClose)).First();
      return firstBrepFirstEdge.PointAtNormalizedLength(0.5).DistanceTo(brep2PointClose)
             < secondBrepFirstEdge.PointAtNormalizedLength(0.5).DistanceTo(brep1PointClose)
             ? (brep1, srf1SelPt, brep2, srf2SelPt)
             : (brep2, srf2SelPt, brep1, srf1SelPt);
    }

    /// <summary>
    /// Builds the normal bracket outline in world XY. Its leg along y = 0 is B long and its leg
    /// along x = 0 is A long. The corner is cut off from (E1,A) to (B,E2). At the corners (0,0),
    /// (0,A) and (B,0) there are arcs centred on the corner, with radii R1, R2 and R3, that cut the
    /// corner out.
    /// </summary>
    private static Curve getNormalBracketCrvOnOrigin(csNormalBracketFormData data)
    {
      var pt1 = new Point3d(0, data.R1, 0);
      var pt2 = new Point3d(0, data.A - data.R2, 0);
      // Example: R2 = 20 and A = 200 give (14.14, 185.86), which lies 20 from (0,200).
      var pt3 = new Point3d(0, data.A, 0) + new Point3d(data.R2 / (Math.Sqrt(2)), -data.R2 / (Math.Sqrt(2)), 0);
      var pt4 = new Point3d(data.R2, data.A, 0);

      var pt5 = new Point3d(data.E1, data.A, 0);
      var pt6 = new Point3d(data.B, data.E2, 0);
      var pt7 = new Point3d(data.B, data.R3, 0);
      var pt8 = new Point3d(data.B, 0, 0) + new Point3d(-data.R3 / (Math.Sqrt(2)), data.R3 / (Math.Sqrt(2)), 0);
      var pt9 = new Point3d(data.B - data.R3, 0, 0);
      var pt10 = new Point3d(data.R1, 0, 0);
      var pt11 = new Point3d(data.R1 / (Math.Sqrt(2)), data.R1 / (Math.Sqrt(2)), 0);
      return Curve.JoinCurves(new[]
                                 {
                                     new Line(pt1,pt2).ToNurbsCurve(),
                                     new Arc(pt2, pt3,pt4).ToNurbsCurve(),
                                     new Polyline(new []{pt4,pt5,pt6,pt7}).ToNurbsCurve(),
                                     new Arc(pt7,pt8,pt9).ToNurbsCurve(),
                                     new Line(pt9,pt10).ToNurbsCurve(),
                                     new Arc(pt10,pt11,pt1).ToNurbsCurve(),
                                 }, 0.1)[0];
    }

    /// <summary>
    /// Offsets sideCrv by ±endCutLen in plane and keeps the offset nearer centerPt, meaning toward
    /// the bracket's inside. The end cut is the line from sidePt to its closest point on that
    /// offset. If CtCircCrv is given, the cut is split where it meets the circle, and the piece
    /// whose midpoint is farther from sidePt is kept. The third value returned is the curve
    /// parameter of that closest point on the offset. The caller passes it to PointAt.
    /// </summary>
    private static (Curve outCrv, Curve cutoutCrv, double endCutLen) getFinalOffsetAndEndCutCrv(Curve sideCrv, Plane plane, double endCutLen, double tol, Point3d centerPt, Point3d sidePt, Curve CtCircCrv)
    {
      var firstOffsetCurves = sideCrv.Offset(plane, endCutLen, tol, CurveOffsetCornerStyle.None);
      var secondOffsetCurves = sideCrv.Offset(plane, -endCutLen, tol, CurveOffsetCornerStyle.None);

      firstOffsetCurves[0].ClosestPoint(centerPt, out var t1);
      secondOffsetCurves[0].ClosestPoint(centerPt, out var t2);
      var length1 = firstOffsetCurves[0].PointAt(t1).DistanceTo(centerPt);
      var length2 = secondOffsetCurves[0].PointAt(t1).DistanceTo(centerPt);
      Curve resultCurve = null;
      if (length2 < length1) resultCurve = secondOffsetCurves[0];
      else resultCurve = firstOffsetCurves[0];

      // Example: an offset of 15 with sidePt at the side's end gives a cut about 15 long, square
      // to the side for a straight side.
      resultCurve.ClosestPoint(sidePt, out var length);
      Curve cutoutCrv = new Line(sidePt, resultCurve.PointAt(length)).ToNurbsCurve();
      if (CtCircCrv != null)
      {
        var p = Intersection.CurveCurve(cutoutCrv, CtCircCrv, 0.1, 0.1)[0].PointA;
        cutoutCrv.ClosestPoint(p, out var t);
        // Intersection element 0 must exist, or the indexer throws. After the split the kept piece
        // starts at the circle, not at sidePt.
        cutoutCrv = cutoutCrv.Split(t).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(sidePt)).Last();
      }

      return (resultCurve, cutoutCrv, length);
    }

    /// <summary>
    /// For each curve, splits it at the parameters nearest the two given points. It keeps the piece
    /// whose midpoint is nearest the midpoint of those two points, which is the span between them.
    /// Null pieces are dropped before sorting.
    /// </summary>
    private static (Curve shortSideCrv, Curve longSideCrv) getShortLongSideCrvs(Curve shortCrv, Curve longCrv, Point3d ctShortPt, Point3d shortSidePt, Point3d ctLongPt, Point3d longSidePt)
    {
      shortCrv.ClosestPoint(ctShortPt, out var shortSrfCutParam);
      shortCrv.ClosestPoint(shortSidePt, out var shortSrfEndParam);
      var shortRefPt = (ctShortPt + shortSidePt) / 2;
      var wantedShortCrv = shortCrv.Split(new[] { shortSrfCutParam, shortSrfEndParam }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(shortRefPt)).First();
      longCrv.ClosestPoint(ctLongPt, out var longSrfCutParam);
      longCrv.ClosestPoint(longSidePt, out var longSrfEndParam);
      var longRefPt = (ctLongPt + longSidePt) / 2;
      var wantedLongCrv = longCrv.Split(new[] { longSrfCutParam, longSrfEndParam }).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(longRefPt)).First();

      return (wantedShortCrv, wantedLongCrv);
    }

    /// <summary>
    /// Splitting the closed circle at two parameters gives two arcs. The shorter one is returned,
    /// as the inner cutout arc.
    /// </summary>
    private static Curve getCtArc(Curve ctCircCrv, Point3d ctShortPt, Point3d ctLongPt)
    {
      ctCircCrv.ClosestPoint(ctShortPt, out var cutCircShortParam);
      ctCircCrv.ClosestPoint(ctLongPt, out var cutCircLongParam);
      var wantedCircCrv = ctCircCrv.Split(new[] { cutCircShortParam, cutCircLongParam });
      return wantedCircCrv[0].GetLength() < wantedCircCrv[1].GetLength() ? wantedCircCrv[0] : wantedCircCrv[1];
    }

    /// <summary>
    /// Finds where the circle meets each line. With one hit that hit is used. With more, the one of
    /// the first two that is nearer shortSidePt is used, for both the short and the long line. No
    /// hit makes the indexer throw.
    /// </summary>
    private static (Point3d shortPt, Point3d longPt) getCutoutShortLongPts(Curve ctCircCrv, Curve shortCrv, Curve longCrv, Point3d shortSidePt, double tol)
    {
      var _shortPt = new Point3d();
      Point3d _longPt = new Point3d();
      var shortIntResult = Intersection.CurveCurve(ctCircCrv, shortCrv, tol, tol);
      if (shortIntResult.Count == 1) _shortPt = shortIntResult[0].PointA;
      else
      {
        if (shortIntResult[0].PointA.DistanceTo(shortSidePt) < shortIntResult[1].PointA.DistanceTo(shortSidePt)) _shortPt = shortIntResult[0].PointA;
        else _shortPt = shortIntResult[1].PointA;
      }

      var longIntResult = Intersection.CurveCurve(ctCircCrv, longCrv, tol, tol);
      if (longIntResult.Count == 1) _longPt = longIntResult[0].PointA;
      else
      {
        if (longIntResult[0].PointA.DistanceTo(shortSidePt) < longIntResult[1].PointA.DistanceTo(shortSidePt)) _longPt = longIntResult[0].PointA;
        else _longPt = longIntResult[1].PointA;
      }

      return (_shortPt, _longPt);
    }

    /// <summary>
    /// The short curve is the edge that has an end within tol of intPt. Each corner point lies
    /// along its curve at the A or B distance from intPt. The normalized position uses the curve
    /// length rounded to an integer. Example: length 300.4 rounds to 300, and A = 100 gives 100/300
    /// ≈ 0.333 from the start, or (300-100)/300 ≈ 0.667 if intPt is at the end.
    /// </summary>
    private static (Curve shortSrfCrv, Curve longSrfCrv, bool reverseCondition, Point3d ctPlnShortPt, Point3d ctPlnLongPt) getShortLongCrvsPts(Curve srf1IntEdge, Curve srf2IntEdge, csNormalBracketFormData data, Point3d intPt, double tol)
    {
      Curve shortSrfCrv = null, longSrfCrv = null;
      double normalShortLength, normalLongLength;
      var reverseCondition = false;
      if (intPt.DistanceTo(srf1IntEdge.PointAtEnd) < tol || intPt.DistanceTo(srf1IntEdge.PointAtStart) < tol)
      {
        shortSrfCrv = srf1IntEdge; longSrfCrv = srf2IntEdge;
        normalShortLength = data.A; normalLongLength = data.B;
      }
      else
      {
        shortSrfCrv = srf2IntEdge; longSrfCrv = srf1IntEdge;
        normalShortLength = data.B; normalLongLength = data.A; reverseCondition = true;
      }
      var shortSrfLength = Convert.ToInt32(shortSrfCrv.GetLength());
      var longSrfLength = Convert.ToInt32(longSrfCrv.GetLength());

      Point3d ctPlnShortPt = new Point3d();
      if (intPt.DistanceTo(shortSrfCrv.PointAtStart) < tol) ctPlnShortPt = shortSrfCrv.PointAtNormalizedLength(normalShortLength / shortSrfLength);
      else ctPlnShortPt = shortSrfCrv.PointAtNormalizedLength((shortSrfLength - normalShortLength) / shortSrfLength);
      Point3d ctPlnLongPt = new Point3d();
      if (intPt.DistanceTo(longSrfCrv.PointAtStart) < tol) ctPlnLongPt = longSrfCrv.PointAtNormalizedLength(normalLongLength / longSrfLength);
      else ctPlnLongPt = longSrfCrv.PointAtNormalizedLength((longSrfLength - normalLongLength) / longSrfLength);
      return (shortSrfCrv, longSrfCrv, reverseCondition, ctPlnShortPt, ctPlnLongPt);
    }

    /// <summary>
    /// Offsets the intersection curve by ±A on surface1 and by ±B on surface2. For each surface it
    /// keeps the offset whose midpoint is nearer a point pushed off the intersection midpoint by
    /// the sum of the two unit normals. If a surface gives no offset in either direction,
    /// GetEdgeOffsetsByMovePull is used instead. Surfaces that do not intersect go to
    /// getNotIntersectingEdgeCrvs.
    /// </summary>
    internal static (Curve srf1Crv, Curve srf2Crv) getEdgeCrvs(Surface surface1, Surface surface2, csNormalBracketFormData data)
    {
      var tol = 0.1;
      Intersection.SurfaceSurface(surface1, surface2, tol, out var curves, out _);
      var srf1Edges = surface1.ToBrep().DuplicateEdgeCurves();
      var srf2Edges = surface2.ToBrep().DuplicateEdgeCurves();
      if (curves.Count() < 1)
      {
        return getNotIntersectingEdgeCrvs(surface1, surface2, srf1Edges, srf2Edges);
      }
      var intCrv = curves[0];
      var midSrfCrv = intCrv.PointAtNormalizedLength(0.5);
      surface1.ClosestPoint(midSrfCrv, out var u1, out var v1);
      var srf1VecAtMidCrv = surface1.NormalAt(u1, v1);
      surface2.ClosestPoint(midSrfCrv, out var u2, out var v2);
      var srf2VecAtMidCrv = surface2.NormalAt(u2, v2);
      // Converting the summed normals to a Point3d and adding it moves the midpoint by n1 + n2,
      // toward the side both normals face.
      var dummyMidPt = midSrfCrv + new Point3d(srf1VecAtMidCrv + srf2VecAtMidCrv);
      var offsetCrvs1 = intCrv.OffsetOnSurface(surface1, data.A, tol);
      var offsetCrvs2 = intCrv.OffsetOnSurface(surface1, -data.A, tol);
      if (offsetCrvs1 == null && offsetCrvs2 == null)
      {
        (offsetCrvs1, offsetCrvs2) = GetEdgeOffsetsByMovePull(surface2, surface1, data.A, intCrv);
      }

      var offsetCrvs3 = intCrv.OffsetOnSurface(surface2, data.B, tol);
      var offsetCrvs4 = intCrv.OffsetOnSurface(surface2, -data.B, tol);

      if (offsetCrvs3 == null && offsetCrvs4 == null)
      {
        (offsetCrvs3, offsetCrvs4) = GetEdgeOffsetsByMovePull(surface1, surface2, data.B, intCrv);
      }
      Curve resultCrv1 = null, resultCrv2 = null;
      // When only one direction produced an offset, that one is taken with no distance test.
      if (offsetCrvs1 == null) resultCrv1 = offsetCrvs2[0];
      else if(offsetCrvs2 == null) resultCrv1 = offsetCrvs1[0];
      else
      {
        resultCrv1 = offsetCrvs1[0].PointAtNormalizedLength(0.5).DistanceTo(dummyMidPt)
                      < offsetCrvs2[0].PointAtNormalizedLength(0.5).DistanceTo(dummyMidPt) ? offsetCrvs1[0] : offsetCrvs2[0];
      }

      if (offsetCrvs3 == null) resultCrv2 = offsetCrvs4[0];
      else if (offsetCrvs4 == null) resultCrv2 = offsetCrvs3[0];
      else
      {
        resultCrv2 = offsetCrvs3[0].PointAtNormalizedLength(0.5).DistanceTo(dummyMidPt)
                      < offsetCrvs4[0].PointAtNormalizedLength(0.5).DistanceTo(dummyMidPt) ? offsetCrvs3[0] : offsetCrvs4[0];
      }

      return (resultCrv1, resultCrv2);
    }

    /// <summary>
    /// Rebuilds offsets when OffsetOnSurface fails. It makes the plane tangent to
    /// surfaceToGetNormal at the intersection midpoint and shifts copies of it ±movement along that
    /// normal. Each copy, as a ±100000 square, cuts surfaceToPull. From each cut it takes the curve
    /// whose midpoint is nearest the intersection midpoint. A side whose cut yields nothing stays
    /// null, because the exception from First() or from a null array is caught.
    /// </summary>
    private static (Curve[] surfaceOffsets, Curve[] surfaceOffsets2) GetEdgeOffsetsByMovePull(Surface surfaceToGetNormal, Surface surfaceToPull,
                                                                                              double movement, Curve intCrv)
    {
      surfaceToGetNormal.ClosestPoint(intCrv.PointAtNormalizedLength(0.5), out var u, out var v);
      var vec = surfaceToGetNormal.NormalAt(u, v);
      var intPln = new Plane(intCrv.PointAtNormalizedLength(0.5), vec);
      var pln1 = new Plane(intPln);
      var pln2 = new Plane(intPln);
      pln1.Translate(intPln.Normal * movement);
      pln2.Translate(-intPln.Normal * movement);
      var fullPln = new Polyline(new[] {
                                        new Point3d(-100000, -100000, 0),
                                        new Point3d(-100000, 100000, 0),
                                        new Point3d(100000, 100000, 0),
                                        new Point3d(100000, -100000, 0),
                                        new Point3d(-100000, -100000, 0),
                                      }).ToNurbsCurve();
      var fullPlnSrf = Brep.CreatePlanarBreps(fullPln, 0.1)[0];
      var fullPlnSrf1 = fullPlnSrf.DuplicateBrep();
      var fullPlnSrf2 = fullPlnSrf.DuplicateBrep();
      fullPlnSrf1.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln1));
      fullPlnSrf2.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln2));
      // Example: movement 100 gives plane copies 100 each way along the normal. Each cut is a
      // curve on surfaceToPull at that height from the other surface's tangent plane.
      Intersection.BrepSurface(fullPlnSrf1, surfaceToPull, 0.1, out var strEdge1, out var _);
      Intersection.BrepSurface(fullPlnSrf2, surfaceToPull, 0.1, out var strEdge2, out var _);
      Curve[] strEdge11 = null;
      Curve[] strEdge22 = null;
      try
      {
        strEdge11 = new[] { strEdge1.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(intCrv.PointAtNormalizedLength(0.5))).First() };
      }
      catch { }
      try
      {
        strEdge22 = new[] { strEdge2.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(intCrv.PointAtNormalizedLength(0.5))).First() };
      }
      catch { }

      var tpl = (strEdge11, strEdge22);
      return tpl;
    }

    /// <summary>
    /// Compares every edge of surface1 with every edge of surface2 by the distance between their
    /// midpoints, and takes the closest pair. Each edge of that pair is offset on its own surface
    /// by ±(Settings.Default.BracketSideLength + 1). Example: a side length of 150 gives 151. The
    /// offset kept is the one nearer a point pushed off by both surfaces' normals.
    /// </summary>
    internal static (Curve, Curve) getNotIntersectingEdgeCrvs(Surface surface1, Surface surface2, Curve[] edges1, Curve[] edges2)
    {
      // The dictionary keys are pairs of distinct Curve references, so no key can repeat.
      var dict = new Dictionary<(Curve, Curve), double>();
      foreach (var edge1 in edges1)
        foreach (var edge2 in edges2)
          dict.Add((edge1, edge2), edge1.PointAtNormalizedLength(0.5).DistanceTo(edge2.PointAtNormalizedLength(0.5)));
      var kvp = dict.OrderBy(r => r.Value).FirstOrDefault();
      var (minEdge1, minEdge2) = kvp.Key;
      var (CtInt1, CtInt2) = getIntCrvMidPts(minEdge1, minEdge2);
      surface1.ClosestPoint(CtInt1, out var srf1U, out var srf1V);
      var srf1Normal = surface1.NormalAt(srf1U, srf1V);
      surface2.ClosestPoint(CtInt2, out var srf2U, out var srf2V);
      var srf2Normal = surface2.NormalAt(srf2U, srf2V);
      var midEdgePt1 = CtInt1 + new Point3d(srf1Normal + srf2Normal);
      var midEdgePt2 = CtInt2 + new Point3d(srf1Normal + srf2Normal);
      var offsets1 = minEdge1.OffsetOnSurface(surface1,
                                                  TalnoLor.Properties.Settings.Default.BracketSideLength + 1, 0.1);
      var offsets2 = minEdge1.OffsetOnSurface(surface1,
                                                  -(TalnoLor.Properties.Settings.Default.BracketSideLength + 1), 0.1);
      var offsets3 = minEdge2.OffsetOnSurface(surface2,
                                                      TalnoLor.Properties.Settings.Default.BracketSideLength + 1, 0.1);
      var offsets4 = minEdge2.OffsetOnSurface(surface2,
                                                     -(TalnoLor.Properties.Settings.Default.BracketSideLength + 1), 0.1);

      Curve crv1 = null, crv2 = null;
      if (offsets1 == null) crv1 = offsets2[0];
      else if (offsets2 == null) crv1 = offsets1[0];
      else
      {
        crv1 = offsets1[0].PointAtNormalizedLength(0.5).DistanceTo(midEdgePt1)
                      < offsets2[0].PointAtNormalizedLength(0.5).DistanceTo(midEdgePt1) ? offsets1[0] : offsets2[0];
      }

      if (offsets3 == null) crv2 = offsets4[0];
      else if (offsets4 == null) crv2 = offsets3[0];
      else
      {
        crv2 = offsets3[0].PointAtNormalizedLength(0.5).DistanceTo(midEdgePt2)
                      < offsets4[0].PointAtNormalizedLength(0.5).DistanceTo(midEdgePt2) ? offsets3[0] : offsets4[0];
      }


      return (crv1, crv2);
    }
    /// <summary>
    /// Returns the midpoint of the shorter curve together with the nearest point on the other
    /// curve, in argument order. On equal lengths, the midpoint is taken on intCrv2.
    /// </summary>
    internal static (Point3d, Point3d) getIntCrvMidPts(Curve intCrv1, Curve intCrv2)
    {
      if (intCrv1.GetLength() < intCrv2.GetLength())
      {
        var c1midPt = intCrv1.PointAtNormalizedLength(0.5);
        intCrv2.ClosestPoint(c1midPt, out var t);
        return (c1midPt, intCrv2.PointAt(t));
      }
      else
      {
        var c2midPt = intCrv2.PointAtNormalizedLength(0.5);
        intCrv1.ClosestPoint(c2midPt, out var t);
        return (intCrv1.PointAt(t), c2midPt);
      }
    }

    /// <summary>
    /// Takes intPt as the start of the intersection curve, and builds lines from intPt to its
    /// nearest points on the two edge curves. For "Support", the short line and intPt move 25 away
    /// from the second edge's point, and the caller's ctRadius grows by 25. Example: intPt (0,0,0)
    /// and pt2 (0,0,-100) give intPt (0,0,25), and a ctRadius of 30 becomes 55.
    /// </summary>
    internal static (Curve shortSrfEdgeCrv, Curve longSrfEdgeCrv, Point3d intPt) getSrfIntEdgesAndIntCrv(Curve intCrv, Curve srf1Edge, Curve srf2Edge, string type, ref double ctRadius)
    {
      Curve shortSrfEdgeCrv = null;
      Curve longSrfEdgeCrv = null;
      var intPt = new Point3d();
      intPt = intCrv.PointAtStart;
      var pt1 = new Point3d();
      var pt2 = new Point3d();
      srf1Edge.ClosestPoint(intPt, out var t1);
      pt1 = srf1Edge.PointAt(t1);
      srf2Edge.ClosestPoint(intPt, out var t2);
      pt2 = srf2Edge.PointAt(t2);
      shortSrfEdgeCrv = new Line(intPt, pt1).ToNurbsCurve();
      if (type == "Support")
      {
        var supportMoveVec = (intPt - pt2) * (25 / (intPt - pt2).Length);
        shortSrfEdgeCrv.Translate(supportMoveVec);
        intPt.Transform(Transform.Translation(supportMoveVec));
        ctRadius = ctRadius + 25;
      }
      // The long line is built after the move, so it starts at the shifted intPt.
      longSrfEdgeCrv = new Line(intPt, pt2).ToNurbsCurve();
      return (shortSrfEdgeCrv, longSrfEdgeCrv, intPt);
    }

    /// <summary>
    /// For "Normal", moves brep so that intPt lands on the point of intCrv nearest placementPoint.
    /// Example: intCrv along Z from the origin, intPt at its start and placement (5,0,300) give a
    /// move of +300 in Z. For "Support", it moves brep by bracketThickness along the direction from
    /// the lowered placement point to intPt. Any other type returns brep unmoved.
    /// </summary>
    internal static Brep alignWrtType(string type, Brep brep, Curve intCrv, Point3d placementPoint, double bracketThickness, RhinoDoc doc, Point3d intPt)
    {
      switch (type)
      {
        case "Normal":
          {
            intCrv.ClosestPoint(placementPoint, out var param);
            brep.Transform(Transform.Translation(intCrv.PointAt(param) - intPt));
            break;
          }
        case "Support":
          {
            // Point3d is a struct, so lowering Z by 25 here does not change the caller's point.
            placementPoint.Z = placementPoint.Z - 25;
            brep.Transform(Transform.Translation(-(placementPoint - intPt) * (bracketThickness / (placementPoint - intPt).Length)));
            break;
          }
      }

      return brep;
    }

    /// <summary>
    /// Uses the smaller of H1 and H2 to set A and B. cutLen is 15 and cutoutR is 25 in every band.
    /// Example: H1 = 130 and H2 = 200 give 130, so A = 180 and B = 25. Above 180 nothing is
    /// assigned and the fields keep their earlier values. A null materialName becomes an empty
    /// string.
    /// </summary>
    internal static void getTypeParams(ref csBottomSupportFormData data)
    {
      if (data.materialName == null) data.materialName = "";
      var length = new[] { data.H1, data.H2 }.Min();
      if (length <= 60)
      {
        data.A = 125;
        data.B = 15;
        data.cutLen = 15;
        data.cutoutR = 25;
      }
      else if (length <= 120)
      {
        data.A = 150;
        data.B = 20;
        data.cutLen = 15;
        data.cutoutR = 25;
      }
      else if (length <= 140)
      {
        data.A = 180;
        data.B = 25;
        data.cutLen = 15;
        data.cutoutR = 25;
      }
      else if (length <= 160)
      {
        data.A = 210;
        data.B = 30;
        data.cutLen = 15;
        data.cutoutR = 25;
      }
      else if (length <= 180)
      {
        data.A = 240;
        data.B = 35;
        data.cutLen = 15;
        data.cutoutR = 25;
      }
    }

    /// <summary>
    /// Moves the planar face by thickness along its normal, in the direction that takes the
    /// centroid away from (centroid X, 0.5, centroid Z). Since that point differs from the centroid
    /// only in Y, the test compares sides of y = 0.5. Example: a centroid at Y = 1000 with normal
    /// (0,1,0) moves +thickness.
    /// </summary>
    internal static Brep alignBottomSupportT2BracketBrep(Brep bracketBrep, double thickness)
    {
      var mastOrt = Settings.Default.mastori;
      var ct = AreaMassProperties.Compute(bracketBrep).Centroid;
      var refPt = new Point3d(ct.X, 0.5, ct.Z);
      var cpCt1 = new Point3d(ct);
      var cpCt2 = new Point3d(ct);
      bracketBrep.Faces[0].ClosestPoint(ct, out var u, out var v);
      var ctVec = bracketBrep.Faces[0].NormalAt(u, v);
      cpCt1.Transform(Transform.Translation(ctVec));
      cpCt2.Transform(Transform.Translation(-ctVec));
      Vector3d ctMoveVec;
      if (cpCt1.DistanceTo(refPt) < cpCt2.DistanceTo(refPt)) ctMoveVec = -ctVec;
      else ctMoveVec = +ctVec;
      bracketBrep.Translate(ctMoveVec * thickness);
      return bracketBrep;
    }

    /// <summary>
    /// Builds the T2 plane on the second surface. Of surface3's two longest edges it takes the one
    /// nearer surface2's centroid, and moves the selection point onto that edge. It then cuts
    /// surface2 with the plane normal to surface3 there. The origin is where surface3 lies along
    /// that section line, extended 300 at both ends. Y points from the origin to the section point
    /// nearest surface2's centroid. X is Y turned ±90 degrees about surface3's normal, whichever is
    /// angle-nearer the edge point by the selection.
    /// </summary>
    internal static Plane getBottomSupportT2Plane(Surface surface2, Surface surface3, Point3d srf2SelPt, Point3d srf3SelPt)
    {
      var doc = RhinoDoc.ActiveDoc;
      var br3Edges = surface3.ToBrep().DuplicateEdgeCurves();
      var srf2Center = AreaMassProperties.Compute(surface2).Centroid;
      surface2.ClosestPoint(srf2Center, out var u, out var v);
      // The two longest edges are taken first, and the one whose midpoint is nearer surface2's
      // centroid is chosen from them.
      var br3Edge = br3Edges.Select(r => (r.DuplicateCurve(), r.PointAtNormalizedLength(0.5).DistanceTo(srf2Center))).OrderByDescending(r => r.Item1.GetLength()).Take(2).OrderBy(r => r.Item2).First().Item1;
      srf3SelPt = getSrf3SelectionPt(surface3, srf3SelPt, srf2SelPt, br3Edge);
      var srf2SectionCrv = getSrf2SectionCrv(surface2, surface3, srf3SelPt);
      srf2SectionCrv.ClosestPoint(srf2Center, out var t);
      surface3.ClosestPoint(srf2SectionCrv.PointAt(t), out var u1, out var v1);
      // The linear extension lets the closest-point search go past the section's ends when
      // surface3 lies beyond them.
      var extendedCrv = srf2SectionCrv.Extend(CurveEnd.Both, 300, CurveExtensionStyle.Line);
      extendedCrv.ClosestPoint(surface3.PointAt(u1, v1), out var t1);
      var refPt = extendedCrv.PointAt(t1);
      var vec1 = srf2SectionCrv.PointAt(t) - refPt;
      br3Edge.ClosestPoint(srf3SelPt, out var t2);
      var refVec = br3Edge.PointAt(t2) - refPt;
      var vec2 = new Vector3d(vec1);
      var vec3 = new Vector3d(vec1);
      var drVec = surface3.NormalAt(u1, v1);
      vec2.Rotate(Math.PI / 2, drVec);
      vec3.Rotate(-Math.PI / 2, drVec);
      if (Math.Abs(Vector3d.VectorAngle(refVec, vec2)) < Math.Abs(Vector3d.VectorAngle(refVec, vec3))) refVec = vec2;
      else refVec = vec3;
      // Plane(origin, x, y) builds an orthonormal frame from the two vectors, with Y lying along
      // vec1.
      var result = new Plane(refPt, refVec, vec1);
      return result;
    }

    /// <summary>
    /// Projects srf2SelPt onto surface3 and intersects srf3Edge with a sphere of radius 40 around
    /// that point, retrying with radius 200 if there are no hits. It returns the hit nearest the
    /// original srf3SelPt. No hit at 200 makes First() throw.
    /// </summary>
    private static Point3d getSrf3SelectionPt(Surface surface3, Point3d srf3SelPt, Point3d srf2SelPt, Curve srf3Edge)
    {
      surface3.ClosestPoint(srf2SelPt, out var u, out var v);
      var sph = new Sphere(surface3.PointAt(u, v), 40);
      Intersection.CurveBrep(srf3Edge, sph.ToBrep(), 0.1, out var _, out var intPts);
      if (intPts.Count() == 0)
      {
        sph = new Sphere(surface3.PointAt(u, v), 200);
        Intersection.CurveBrep(srf3Edge, sph.ToBrep(), 0.1, out _, out intPts);
      }
      return intPts.OrderBy(r => r.DistanceTo(srf3SelPt)).First();
    }

    /// <summary>
    /// Cuts surface2, which must be a BrepFace, with a ±100000 square lying in the plane through
    /// srf3SelPt normal to surface3. It returns the cut curve whose midpoint is nearest srf3SelPt,
    /// or null if there are none.
    /// </summary>
    private static Curve getSrf2SectionCrv(Surface surface2, Surface surface3, Point3d srf3SelPt)
    {
      surface3.ClosestPoint(srf3SelPt, out var u, out var v);
      var normVec = surface3.NormalAt(u, v);
      var plane = new Plane(srf3SelPt, normVec);
      var fullPln = Brep.CreatePlanarBreps(new Polyline(new List<Point3d>
                                                          {
                                                            new Point3d(-100000, -100000, 0),
                                                            new Point3d(100000, -100000, 0),
                                                            new Point3d(100000, 100000, 0),
                                                            new Point3d(-100000, 100000, 0),
                                                            new Point3d(-100000, -100000, 0),
                                                          }).ToNurbsCurve(), 0.1)[0];
      fullPln.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
      Intersection.BrepBrep(fullPln, (surface2 as BrepFace).DuplicateFace(true), 0.1, out var crvs, out _);
      return crvs.OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(srf3SelPt)).FirstOrDefault();
    }

    /// <summary>
    /// Same A/B table as getTypeParams, returned as a tuple instead of being written into data.
    /// Lengths above 180 are logged and fall back to (240, 35). Because the lower bounds are
    /// integers, a value between bands, such as 60.5, also reaches the fallback.
    /// </summary>
    internal static (double, double) getABValues(csBottomSupportFormData data)
    {
      var length = new[] { data.H1, data.H2 }.Min();
      if (length <= 60) return (125, 15);
      else if (61 <= length && length <= 120) return (150, 20);
      else if (121 <= length && length <= 140) return (180, 25);
      else if (141 <= length && length <= 160) return (210, 30);
      else if (161 <= length && length <= 180) return (240, 35);
      else
      {
        csLogger.log("'A' value for H='" + length + "' is not defined! Returning '240' !");
        return (240, 35);
      }
    }
  }
}
