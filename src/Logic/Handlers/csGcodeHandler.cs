/*
 * Writes one numeric-code machine file per plate group for the selected plate objects.
 * ExportGCodeFiles gathers each group's curves into three lists and shifts them so the plate's
 * minimum point sits at the origin. It then hands them to createGCodeFile, which places a marker
 * section and two cutting sections between fixed start and stop codes. Each curve is written as a
 * move to its start point, followed by one record per segment, with coordinates scaled by 10 and
 * rounded to integers.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    class csGcodeHandler
    {
        internal static bool ExportGCodeFiles(ObjRef[] plateRefs, string gcodeFilePath)
        {
            List<string> platesGroups = csSheetHandler.getPlateGroups(plateRefs);
            foreach (var plateGroup in platesGroups)
            {
                // A failure in any group shows a message and returns false at once. Files already
                // written for earlier groups stay on disk, and later groups are not attempted.
                try
                {
                    List<ObjRef> grObjRefs = csSheetHandler.getGroupObjRefs(plateRefs, plateGroup);
                    var crvType = csSheetHandler.getCrvsByType(grObjRefs);
                    // nsGetPart2Ds colours each curve by its kind: markers aqua, cutouts yellow, outlines lime
                    List<Curve> markerCrvs = crvType.pltCrvs;
                    List<Curve> cutoutCrvs = crvType.markerCrvs;
                    List<Curve> boundingCrvs = crvType.txtMarkerCrvs;
                    var plateObjRef = csSheetHandler.getPlateRef(grObjRefs, plateGroup);
                    Point3d plateMinPt = csSheetHandler.getPlateMinPt(plateObjRef.Curve());
                    // Negating the minimum point gives the shift to the origin; a minimum at (100,
                    // 50) yields (-100, -50, 0).
                    Vector3d toOriginVec = -new Vector3d(plateMinPt);
                    moveCrvsToOrigin(ref markerCrvs, ref cutoutCrvs, ref boundingCrvs, toOriginVec);
                    createGCodeFile(markerCrvs, cutoutCrvs, boundingCrvs, gcodeFilePath, plateGroup);
                }
                catch
                {
                    csLogger.showMB($"FAILED TO CREATE G-CODE FILE FOR PLATE '{plateGroup}'!");
                    return false;
                }
            }
            return true;
        }

        private static void createGCodeFile(List<Curve> markerCrvs, List<Curve> cutoutCrvs, List<Curve> boundingCrvs,
            string gcodeFilePath, string group)
        {
            // The name is the folder, "G-Code_", the group and ".mpg". An existing file with that
            // name is deleted first.
            string filePath = gcodeFilePath + "\\G-Code_" + group + ".mpg";
            if (File.Exists(filePath))
                File.Delete(filePath);

            using (StreamWriter sw = File.CreateText(filePath))
            {
                // The section order is fixed: start codes, marker curves, the code 12 line, cutout
                // curves, bounding curves, then the stop code.
                setMachine("start", sw);
                setMarkerCodes(sw, markerCrvs);
                setMachine("unknown12", sw);
                setCuttingCodes(sw, cutoutCrvs);
                setCuttingCodes(sw, boundingCrvs);
                setMachine("stop", sw);
            }
        }

        private static void setCuttingCodes(StreamWriter sw, List<Curve> cutCrvs)
        {
            foreach (var cutCrv in cutCrvs)
            {
                // Each cut is a fixed sequence: code 5, the start point, codes 6, 29 and 7, the
                // segment records, then codes 8 and 38.
                sw.WriteLine(5);
                // Coordinates are multiplied by 10 and rounded by Convert.ToInt32, which rounds
                // halves to even. X = 12.34 becomes 123, and X = 0.25 gives 2.5, which becomes 2.
                sw.WriteLine("+" + Convert.ToInt32(cutCrv.PointAtStart.X * 10).ToString() + "+" + Convert.ToInt32(cutCrv.PointAtStart.Y * 10).ToString());
                sw.WriteLine(6);
                sw.WriteLine(29);
                sw.WriteLine(7);
                Curve[] segCrvs = cutCrv.DuplicateSegments();
                // When DuplicateSegments returns no pieces, the whole curve is written as one
                // segment.
                if (segCrvs.Count() == 0) segCrvs = new[] { cutCrv };
                foreach (var segCrv in segCrvs)
                {
                    Arc arc;
                    // The result of TryGetArc is not used; the branch follows arc.IsValid. A valid
                    // arc within 0.1 tolerance writes its end point plus its centre, and anything
                    // else writes only the end point.
                    segCrv.TryGetArc(out arc, 0.1);
                    if (arc.IsValid)
                    {
                        sw.WriteLine(
                            "+" + Convert.ToInt32(segCrv.PointAtEnd.X * 10).ToString() + "+" +
                            Convert.ToInt32(segCrv.PointAtEnd.Y * 10).ToString() + "+" +
                            Convert.ToInt32(arc.Center.X * 10).ToString() + "+" +
                            Convert.ToInt32(arc.Center.Y * 10).ToString()
                            );
                    }
                    else
                    {
                        sw.WriteLine
                            (
                            "+" + Convert.ToInt32(segCrv.PointAtEnd.X * 10).ToString() + "+" +
                            Convert.ToInt32(segCrv.PointAtEnd.Y * 10).ToString()
                            );
                    }
                }
                sw.WriteLine(8);
                sw.WriteLine(38);
            }
        }

        private static void setMarkerCodes(StreamWriter sw, List<Curve> markerCrvs)
        {
            foreach (var markerCrv in markerCrvs)
            {
                // Markers use the same move and segment records as cuts, but they are opened with
                // code 110 after the start point and closed with code 111.
                sw.WriteLine(5);
                sw.WriteLine("+" + Convert.ToInt32(markerCrv.PointAtStart.X * 10).ToString() + "+" + Convert.ToInt32(markerCrv.PointAtStart.Y * 10).ToString());
                sw.WriteLine(6);
                sw.WriteLine(110);
                Curve[] segCrvs = markerCrv.DuplicateSegments();
                if (segCrvs.Count() == 0) segCrvs = new[] { markerCrv };
                foreach (var segCrv in segCrvs)
                {
                    Arc arc;
                    segCrv.TryGetArc(out arc, 0.1);
                    if (arc.IsValid)
                    {
                        sw.WriteLine(
                            "+" + Convert.ToInt32(segCrv.PointAtEnd.X * 10).ToString() + "+" +
                            Convert.ToInt32(segCrv.PointAtEnd.Y * 10).ToString() + "+" +
                            Convert.ToInt32(arc.Center.X * 10).ToString() + "+" +
                            Convert.ToInt32(arc.Center.Y * 10).ToString()
                            );
                    }
                    else
                    {
                        sw.WriteLine
                            (
                            "+" + Convert.ToInt32(segCrv.PointAtEnd.X * 10).ToString() + "+" +
                            Convert.ToInt32(segCrv.PointAtEnd.Y * 10).ToString()
                            );
                    }
                }
                sw.WriteLine(111);
            }
        }

        /// <summary>
        /// A state other than the three listed writes nothing.
        /// </summary>
        private static void setMachine(string state, StreamWriter sw)
        {
            switch (state)
            {
                case "start":
                    sw.WriteLine(82);
                    sw.WriteLine(114);
                    break;
                case "stop":
                    sw.WriteLine(0);
                    break;
                case "unknown12":
                    sw.WriteLine(12);
                    break;
            }
        }

        private static void moveCrvsToOrigin(ref List<Curve> markerCrvs, ref List<Curve> cutoutCrvs,ref List<Curve> boundingCrvs,
            Vector3d toOriginVec)
        {
            // Translate changes each curve object itself, so the caller's lists hold the shifted
            // geometry afterward.
            foreach (var mCrv in markerCrvs)
                mCrv.Translate(toOriginVec);
            foreach (var cCrv in cutoutCrvs)
                cCrv.Translate(toOriginVec);
            foreach (var bCrv in boundingCrvs)
                bCrv.Translate(toOriginVec);
        }
    }
}
